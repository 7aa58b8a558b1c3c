using System;

namespace StarSwipe
{
    /// <summary>
    /// This Enum is used to set the type of ship the player is currently using
    /// </summary>
    public enum ShipTypes
    {
        /// <summary>
        /// This is the normal spacecraft that comes with the player
        /// </summary>
        Robin = 1,
        /// <summary>
        /// This has more life than the robin and uses more fuel
        /// </summary>
        Sparrow,
        /// <summary>
        /// This spacecraft has a little more life than the sparrow
        /// </summary>
        Hawk,
        /// <summary>
        /// This is a powerful spacecraft that is guaranteed to fit into a mission
        /// </summary>
        Kestrel,
    }
}
