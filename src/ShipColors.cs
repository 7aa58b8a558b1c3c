namespace StarSwipe
{
    /// <summary>
    /// Ship tints, in the order of the shop's colour squares. orange is the colour a new game
    /// starts with.
    /// </summary>
    public enum ShipColors
    {
        Red,
        Blue,
        Green,
        Gold,
        Purple,
        orange,
    }
}
