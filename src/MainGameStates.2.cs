using System;

namespace StarSwipe
{
    /// <summary>
    /// This Enum is used to set the various stages of gameplay that exist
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
    }
}
