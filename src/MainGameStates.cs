namespace StarSwipe
{
    /// <summary>
    /// The main-game screens that UpdateMainGame and DrawMainGame switch on.
    /// </summary>
    public enum MainGameStates
    {
        TitleScreen,
        PlanetScreen,
        SpaceSturgeon
    };
}
