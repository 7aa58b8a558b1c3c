using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace StarSwipeLibrary
{
    /// <summary>
    /// Plays the game's sound cues and its music playlist from the WAV files of one folder in the
    /// content. Each cue is named after its file; cues play at the volume of the "Default"
    /// category and the playlist at that of "Music".
    /// </summary>
    public class SoundManager
    {
        Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        Dictionary<string, float> volumes = new Dictionary<string, float>();
        List<SoundEffectInstance> playingCues = new List<SoundEffectInstance>();

        string[] playList;
        int currentTrack;
        SoundEffectInstance music;

        public SoundManager(Game game, string folder)
        {
            string path = Path.Combine(game.Content.RootDirectory, folder);
            foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, path), "*.wav"))
            {
                using (Stream stream = TitleContainer.OpenStream(Path.Combine(path, Path.GetFileName(file))))
                {
                    sounds.Add(Path.GetFileNameWithoutExtension(file), SoundEffect.FromStream(stream));
                }
            }
            volumes.Add("Default", 1.0f);
            volumes.Add("Music", 1.0f);
        }

        /// <summary>
        /// Plays a cue at the volume of the "Default" category.
        /// </summary>
        public void Play(string cue)
        {
            SoundEffectInstance instance = sounds[cue].CreateInstance();
            instance.Volume = volumes["Default"];
            instance.Play();
            playingCues.Add(instance);
        }

        public void SetVolume(string category, float volume)
        {
            volumes[category] = volume;
        }

        /// <summary>
        /// Plays the named tracks in turn, from the first.
        /// </summary>
        public void StartPlayList(string[] names)
        {
            playList = names;
            StartPlayList(0);
        }

        /// <summary>
        /// Starts the playlist again at the given track.
        /// </summary>
        public void StartPlayList(int index)
        {
            StopPlayList();
            currentTrack = index;
            music = sounds[playList[currentTrack]].CreateInstance();
            music.Volume = volumes["Music"];
            music.Play();
        }

        public void StopPlayList()
        {
            if (music != null)
            {
                music.Stop();
                music.Dispose();
                music = null;
            }
        }

        /// <summary>
        /// Starts the next track when one ends, back to the first after the last, and lets go of
        /// the cues that have finished.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (music != null && music.State == SoundState.Stopped)
            {
                StartPlayList((currentTrack + 1) % playList.Length);
            }
            playingCues.RemoveAll(delegate(SoundEffectInstance cue)
            {
                if (cue.State != SoundState.Stopped)
                {
                    return false;
                }
                cue.Dispose();
                return true;
            });
        }

        public void StopAll()
        {
            StopPlayList();
            foreach (SoundEffectInstance cue in playingCues)
            {
                cue.Stop();
                cue.Dispose();
            }
            playingCues.Clear();
        }
    }
}
