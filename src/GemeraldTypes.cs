namespace StarSwipe
{
    /// <summary>
    /// This enum is used to set each gemeral type
    /// </summary>
    public enum GemeraldTypes
    { 
        /// <summary>
        /// This gemeral gives value of 10
        /// </summary>
        Pink = 0,
        /// <summary>
        /// This gemeral gives value of 25
        /// </summary>
        Blue,
        /// <summary>
        /// This gemeral gives value of 100
        /// </summary>
        Gold,
    }
}
