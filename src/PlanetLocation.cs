/*
 * Four planet placement values, zero through three, with Any listed last.
 */
namespace StarSwipe
{
    public enum PlanetLocation
    {
        Left = 0,
        Bottom,
        Right,
        Any,
    }
}
