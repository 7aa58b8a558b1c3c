namespace StarSwipe
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Disposing the game frees its graphics resources after Run returns.
            using (StarSwipe game = new StarSwipe())
            {
                game.Run();
            }
        }
    }
}
