namespace StarSwipeLibrary
{
    /// <summary>
    /// The mode the game updates and draws in. MainGame is first, so a new game opens on the
    /// menus; Game is the run through the asteroid field.
    /// </summary>
    public enum RunTypes
    {
        MainGame = 0,
        Game,
    }
}
