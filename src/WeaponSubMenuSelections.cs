namespace StarSwipe
{
    /// <summary>
    /// This enum is used to set the stats of the players ship and allow missions 
    /// to do the code for the particular weapon the player wants
    /// </summary>
    public enum WeaponSubMenuSelections
    {
        /// <summary>
        /// When the restart button is clicked, the player will use the 
        /// most basic gun possible
        /// </summary>
        Guns = 0,
        /// <summary>
        /// Buy and Equip entries follow each weapon in order, so the weapon, its buy entry and its
        /// equip entry sit next to each other.
        /// </summary>
        BuyGuns,
        EquipGuns,

        /// <summary>
        /// This uses another power source that recharges slowly
        /// and uses no fuel, which decreases distance.
        /// All lasers use this so that fuel does not need less
        /// management in missions
        /// </summary>
        Lasers,
        BuyLasers,
        EquipLasers,

        /// <summary>
        /// this is used in missions for 
        /// more powerful attacks, but the damage is done in a 3x3 area
        /// </summary>
        Missiles,
        BuyMissiles,
        EquipMissiles,
    }
}
