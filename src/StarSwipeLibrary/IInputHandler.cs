namespace StarSwipeLibrary
{
    /// <summary>
    /// The service type the input handler registers under.
    /// </summary>
    public interface IInputHandler
    {
    }
}
