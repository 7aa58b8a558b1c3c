using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using StarSwipeLibrary;
using Xunit;

// One game at a time: each test drives its own window and the shared keyboard list.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StarSwipe.Tests
{
    /// <summary>
    /// Starts the real game as Program does and steps it frame by frame, pressing keys through
    /// the keyboard list that MonoGame reads on DesktopGL.
    /// </summary>
    public sealed class GameDriver : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public readonly StarSwipe Game;
        readonly List<Keys> keys = new List<Keys>();

        public GameDriver()
        {
            // Disposing a game shuts the sound down for the process; each game starts it again,
            // once the sounds of the last one are finalized, which would otherwise stop sources
            // of the new one that reuse their numbers.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.OpenALSoundController")
                .GetMethod("EnsureInitialized", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, null);
            Game = new StarSwipe();
            Game.RunOneFrame();
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { keys });
            Tick();
        }

        public void Tick(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                // One update of 1/60 s a frame, however long the last one took to draw.
                Game.ResetElapsedTime();
                Game.Tick();
            }
        }

        /// <summary>
        /// Presses and releases each key in turn: the components see it on the first frame, the
        /// screens on the second.
        /// </summary>
        public void Press(params Keys[] pressed)
        {
            foreach (Keys key in pressed)
            {
                keys.Add(key);
                Tick();
                keys.Remove(key);
                Tick();
            }
        }

        /// <summary>
        /// Holds a key down for a number of frames.
        /// </summary>
        public void Hold(Keys key, int frames)
        {
            keys.Add(key);
            Tick(frames);
            keys.Remove(key);
            Tick();
        }

        public object this[TData key]
        {
            get { return Game.DataDictionary[key]; }
            set { Game.DataDictionary[key] = value; }
        }

        /// <summary>
        /// Reads a field of the game's own objects, public or not, along a dotted path.
        /// </summary>
        public T Get<T>(string path)
        {
            return (T)Walk(Game, path);
        }

        public static object Walk(object target, string path)
        {
            foreach (string name in path.Split('.'))
            {
                Type type = target.GetType();
                FieldInfo field = null;
                while (field == null && type != null)
                {
                    field = type.GetField(name, Any);
                    type = type.BaseType;
                }
                target = field != null ? field.GetValue(target)
                    : target.GetType().GetProperty(name, Any).GetValue(target);
            }
            return target;
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, Any).SetValue(target, value);
        }

        /// <summary>
        /// From the title screen: a new game on Medium, then the first mission on the board,
        /// answered YES, which starts the run.
        /// </summary>
        public void StartMission()
        {
            Press(Keys.Enter, Keys.Enter, Keys.Enter);
            Press(Keys.Enter, Keys.Left, Keys.Enter);
            Tick();
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
