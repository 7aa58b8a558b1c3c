/*
 * Names six asteroid kinds, valued zero to five in declaration order.
 */
namespace StarSwipe
{
    public enum AsteroidTypes
    {
        One = 0,
        Two,
        Three,
        Four,
        Five,
        Small,
    }
}
