using System.Collections.Generic;

namespace StarSwipeLibrary
{
    /// <summary>
    /// The game as its components and screens see it: its mode, the state of the run, the shared
    /// data and sound, and the calls that switch between screens.
    /// </summary>
    public interface IGame
    {
        RunTypes CurrentRunType { get; }
        bool Running { get; }
        bool Ended { get; }
        bool Failed { get; }
        Dictionary<TData, object> DataDictionary { get; }
        SoundManager Sound { get; }

        void EndGame(bool failed);
        void InitNewGame();
        void Pause();
        void ShowMenuScreen();
        void ChangeFullscreen();
        void StopMusic();
        void StopSounds();
    }
}
