using Microsoft.Xna.Framework;

namespace StarSwipeLibrary
{
    /// <summary>
    /// Fires shots of the current type.
    /// </summary>
    public interface IShots
    {
        int CurrentShotType { get; set; }

        void Shoot(Vector2 location);
    }
}
