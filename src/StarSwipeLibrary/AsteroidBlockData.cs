namespace StarSwipeLibrary
{
    /// <summary>
    /// The asteroid formations of one difficulty as read from XML content: rows of cells separated
    /// by newlines, three rows to a formation.
    /// </summary>
    public class AsteroidBlockData
    {
        public string indicators;
    }
}
