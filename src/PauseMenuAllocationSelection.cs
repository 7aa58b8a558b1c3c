namespace StarSwipe
{
    /// <summary>
    /// This enum is used to set what part of the power bar will be allocating the power
    /// </summary>
    public enum PauseMenuAllocationSelection
    {
        /// <summary>
        /// This tells the power management to give the player that selected it power along the
        /// engines
        /// </summary>
        Engines = 0,

        /// <summary>
        /// This tells the power management to give the player that selected it the
        /// power along the weapons
        /// </summary>
        Weapons = 1,

        /// <summary>
        /// This tells the power management to give the player that selected it the power along the 
        /// shields
        /// </summary>
        Shields = 2,
    }
}
