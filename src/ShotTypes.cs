namespace StarSwipe
{
    /// <summary>
    /// The weapon a shot is fired from. The values index the per-type cool-down arrays of
    /// PlayerShip, so they start at 0 and follow in order.
    /// </summary>
    public enum ShotTypes
    {
        Bullet = 0,
        Laser = 1,
        Missile = 2,
    }
}
