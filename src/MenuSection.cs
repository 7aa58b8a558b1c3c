namespace StarSwipe
{
    /// <summary>
    /// This enum is used to determine which menu is currently loaded
    /// </summary>
    public enum MenuSection
    {
        /// <summary>
        /// This is used for the starting menu w/the mouse
        /// </summary>
        MainMenu = 0,
        /// <summary>
        /// This is used for the mission board menu with the mouse
        /// </summary>
        CantinaMenu,
        /// <summary>
        /// This is used for the mission menu with the mouse
        /// </summary>
        MisionMenu,
        /// <summary>
        /// This is used for the Trade menu w/the mouse
        /// </summary>
        TradeMenu,
        /// <summary>
        /// This is used for the shop menu w/the mouse
        /// </summary>
        ShopMenu,
    }
}
