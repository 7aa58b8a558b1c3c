/*
 * Three difficulty levels, valued zero to two in the listed order.
 */
namespace StarSwipe
{
    public enum Difficulty
    {
        Easy,
        Medium,
        Hard,
    }
}
