namespace StarSwipe
{
    /// <summary>
    /// How rich in gemeralds a mission is, from One to Four. A richer mission draws more blue and
    /// gold gemeralds.
    /// </summary>
    public enum GemeraldAmounts
    {
        One = 1,
        Two,
        Three,
        Four,
    }
}
