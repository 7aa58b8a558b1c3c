using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace StarSwipe
{
    /// <summary>
    /// Gives access to the live gemerald list and lets new gemeralds be spawned at a given
    /// position.
    /// </summary>
    public interface IGemeralds
    {
        /// <summary>
        /// This is the list for IGemeralds
        /// </summary>
        List<Gemerald> Gemeralds {get;}

        /// <summary>
        /// This function creates a new gemeral at the location given in the vector 2
        /// </summary>
        /// <param name="location">
        /// This is the location of the new gemeral
        /// </param>
        void CreateNewGemerals(Vector2 location);
    }
}
