/*
 * Holds one asteroid formation as 54 cell codes, read as three rows of eighteen.
 */
namespace StarSwipe
{
    public class AsteroidBlock
    {
        public char[] indicators;

        public AsteroidBlock()
        {
            indicators = new char[54];
        }
    }
}
