namespace StarSwipe
{
    /// <summary>
    /// The planets that can be docked at. The values index the planet screen's per-planet arrays,
    /// and a new game docks at Earth.
    /// </summary>
    public enum Planets
    {
        Earth = 0,
        BlueRing,
        BlueRingRight,
        BlueGreenRing,
        Green,
        Red,
        YellowGas,
        YellowRing,
    }
}
