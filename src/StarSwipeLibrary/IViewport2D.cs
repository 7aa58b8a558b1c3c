namespace StarSwipeLibrary
{
    /// <summary>
    /// The horizontal scroll of the screen over the world.
    /// </summary>
    public interface IViewport2D
    {
        /// <summary>
        /// The world x shown at the left edge of the screen.
        /// </summary>
        float ScreenOffset { get; }
    }
}
