namespace StarSwipe
{
    /// <summary>
    /// These keys determine which box is selected in the shop menu
    /// </summary>
    public enum ShopMenuSelections
    {
        /// <summary>
        /// This is the top selection
        /// </summary>
        Ships = 0,
        /// <summary>
        /// This is the left selection
        /// </summary>
        Weapons,
        /// <summary>
        /// This is the right selection
        /// </summary>
        Upgrades,
        /// <summary>
        /// This is the bottom selection that exits the shop menu
        /// </summary>
        SubMenu,
    }

}
