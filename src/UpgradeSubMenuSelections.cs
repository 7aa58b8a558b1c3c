namespace StarSwipe
{
    /// <summary>
    /// This enum is used to set the stats of the players ship and allows 
    /// mission mode to do the code for the particular item the player wants to
    /// add, by dropping a reactor for example
    /// </summary>
    public enum UpgradeSubMenuSelections
    {
        /// <summary>
        /// This lowers the reactor in the ship and allows the player to upgrade
        /// engines, which will use more power
        /// </summary>
        EngineUpgrade,
        /// <summary>
        /// This Upgrades the weapons of the player, which use more power in mission mode
        /// </summary>
        WeaponUpgrade,
        /// <summary>
        /// This Upgrades the shields of the player, they use more power in mission mode,
        /// and the player will be fully healed when purchasing
        /// </summary>
        ShieldUpgrade,
    }

}
