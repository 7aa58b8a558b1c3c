using System;

namespace StarSwipe
{
    /// <summary>
    /// The main-game screens that UpdateMainGame and DrawMainGame switch on.
    /// </summary>
    public enum MainGameStates
    {
        /// <summary>
        /// This Sets the game to the title screen
        /// </summary>
        TitleScreen = 0,
        /// <summary>
        /// This sets the game to the planet's menu, where
        /// you can shop, trade, or start a mission
        /// </summary>
        PlanetScreen = 1,
        /// <summary>
        /// This sets the game to the mission screen where space
        /// cube is played
        /// </summary>
        MissionScreen = 2,
        SpaceSturgeon
    };
}
