namespace StarSwipeLibrary
{
    /// <summary>
    /// The keys of the game's data dictionary, the player's progress shared by the game, the
    /// title screen, the planet screen and the HUD.
    /// </summary>
    public enum TData
    {
        /// <summary>
        /// The difficulty chosen on the title screen; sets speed and scoring.
        /// </summary>
        Difficulty,
        /// <summary>
        /// The mission's difficulty; picks the asteroid formations.
        /// </summary>
        CurrentDifficulty,
        /// <summary>
        /// The mission's gemerald richness.
        /// </summary>
        CurrentGemeralds,
        /// <summary>
        /// The mission's pay, as a long.
        /// </summary>
        GemeraldPrice,
        /// <summary>
        /// The seconds a run lasts, as a float.
        /// </summary>
        RoundTimeRemaining,
        /// <summary>
        /// The planet the mission flies to, as an int.
        /// </summary>
        CurrentPlanet,
        Cash,
        CurrentShip,
        CurrentWeapons,
        ShipColor,
        HasRobin,
        HasSparrow,
        HasHawk,
        HasKestrel,
        GunCount,
        LaserCount,
        MissleCount,
        CargoCapacity,
        ArmorMax,
        FuelMax,
        /// <summary>
        /// The shop's upgrades, as floats, handed to the ship as power boosts.
        /// </summary>
        EngineStrengthMax,
        WeaponStrengthMax,
        ShieldStrengthMax,
        enginePower,
        weaponPower,
        shieldPower,
        score,
        jumpCost,
        levelCost,
        music,
        sound,
        nebula,
        jumpsPurchased,
        shipLevel,
        weaponLevel,
        engineLevel,
    }
}
