namespace StarSwipe
{
    /// <summary>
    /// this enum is used to hold all the selections in the main menu
    /// </summary>
    public enum MainMenuSelections
    {
        /// <summary>
        /// This is the First Selection, it sets it to the Mission Selection Menu
        /// </summary>
        MissionHub = 0,
        /// <summary>
        /// This is the Second Selection, it sets it to the shop menu
        /// </summary>
        ShopHub,
    }
}
