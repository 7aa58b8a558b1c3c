/*
 * Checks the title screen through GameDriver: it starts with music and a frame counter, Up and
 * Down move a single highlight round five entries, Enter opens and closes the instructions and
 * credits, the F, M and S keys toggle full screen, music and sound, and Enter on Exit stops all
 * sound and raises the platform's exit flag. Highlighted reads the five highlight flags by name
 * and returns those set, so each check can require exactly one.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using StarSwipeLibrary;
using Xunit;

namespace StarSwipe.Tests
{
    public class TitleScreenTests
    {
        static string[] Highlighted(GameDriver d)
        {
            List<string> on = new List<string>();
            foreach (string flag in new[] { "newHighlighted", "continueHighlighted", "instructionsHighlighted", "creditsHighlighted", "exitHighlighted" })
            {
                if (d.Get<bool>("titleScreen." + flag))
                {
                    on.Add(flag);
                }
            }
            return on.ToArray();
        }

        static SoundEffectInstance Music(GameDriver d)
        {
            return d.Get<SoundEffectInstance>("sound.music");
        }

        [Fact]
        public void StartOpensTheTitleScreenWithMusicAndFrameCounter()
        {
            using (GameDriver d = new GameDriver())
            {
                // Music plays track 0 at start; after 70 ticks the back buffer is 1280 by 720, and
                // the frame counter, held among the game components, reports a rate above zero.
                Assert.Equal(SoundState.Playing, Music(d).State);
                Assert.Equal(0, d.Get<int>("sound.currentTrack"));
                d.Tick(70);
                Assert.Equal(1280, d.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, d.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.Equal(RunTypes.MainGame, d.Game.CurrentRunType);
                Assert.Equal(MainGameStates.TitleScreen, d.Get<MainGameStates>("mainGameState"));
                Assert.Equal(new[] { "newHighlighted" }, Highlighted(d));
                Assert.Contains(d.Get<FramerateCounter>("frameCounter"), d.Game.Components);
                Assert.True(d.Get<int>("frameCounter.frameRate") > 0);
                // Each placeholder track lasts two seconds; the next one follows it.
                int frames = 0;
                // Capped at 300 ticks; music must still be set once the track has changed.
                while (d.Get<int>("sound.currentTrack") == 0 && frames++ < 300)
                {
                    d.Tick();
                }
                Assert.NotEqual(0, d.Get<int>("sound.currentTrack"));
                Assert.NotNull(Music(d));
            }
        }

        [Fact]
        public void UpAndDownMoveTheHighlightAndWrap()
        {
            using (GameDriver d = new GameDriver())
            {
                // Down from New steps through Continue, Instructions, Credits and Exit, then wraps
                // back to New; Up from New wraps to Exit.
                string[] order = { "continueHighlighted", "instructionsHighlighted", "creditsHighlighted", "exitHighlighted", "newHighlighted" };
                foreach (string flag in order)
                {
                    d.Press(Keys.Down);
                    Assert.Equal(new[] { flag }, Highlighted(d));
                }
                d.Press(Keys.Up);
                Assert.Equal(new[] { "exitHighlighted" }, Highlighted(d));
                d.Press(Keys.Up);
                Assert.Equal(new[] { "creditsHighlighted" }, Highlighted(d));
            }
        }

        [Fact]
        public void EnterShowsInstructionsAndCreditsAndEnterReturns()
        {
            using (GameDriver d = new GameDriver())
            {
                // Two Downs from New reach Instructions; Enter opens them, and Enter again closes
                // them, with the highlight back on New.
                d.Press(Keys.Down, Keys.Down, Keys.Enter);
                Assert.True(d.Get<bool>("titleScreen.showInstructions"));
                d.Press(Keys.Enter);
                Assert.False(d.Get<bool>("titleScreen.showInstructions"));
                Assert.Equal(new[] { "newHighlighted" }, Highlighted(d));

                // From New, two Ups reach Credits by wrapping through Exit.
                d.Press(Keys.Up, Keys.Up, Keys.Enter);
                Assert.True(d.Get<bool>("titleScreen.showCredits"));
                d.Press(Keys.Enter);
                Assert.False(d.Get<bool>("titleScreen.showCredits"));
                Assert.Equal(MainGameStates.TitleScreen, d.Get<MainGameStates>("mainGameState"));
            }
        }

        [Fact]
        public void FullScreenMusicAndSoundKeysToggle()
        {
            using (GameDriver d = new GameDriver())
            {
                d.Press(Keys.F);
                Assert.True(d.Get<GraphicsDeviceManager>("graphics").IsFullScreen);
                d.Press(Keys.F);
                Assert.False(d.Get<GraphicsDeviceManager>("graphics").IsFullScreen);

                // With playlist 2 started, M clears the music, and a second M starts it again from
                // track 0; S likewise flips the Default volume between 0 and 1.
                d.Game.Sound.StartPlayList(2);
                d.Press(Keys.M);
                Assert.Null(Music(d));
                d.Press(Keys.M);
                Assert.Equal(SoundState.Playing, Music(d).State);
                Assert.Equal(0, d.Get<int>("sound.currentTrack"));

                d.Press(Keys.S);
                Assert.Equal(0.0f, d.Get<Dictionary<string, float>>("sound.volumes")["Default"]);
                d.Press(Keys.S);
                Assert.Equal(1.0f, d.Get<Dictionary<string, float>>("sound.volumes")["Default"]);
            }
        }

        [Fact]
        public void EnterOnExitStopsAllSoundAndEndsTheGame()
        {
            using (GameDriver d = new GameDriver())
            {
                // A coin cue plays first so the check shows Exit clears playing cues as well as
                // music; Up from New wraps to Exit.
                d.Game.Sound.Play("coin");
                d.Press(Keys.Up, Keys.Enter);
                Assert.Null(Music(d));
                Assert.Empty(d.Get<List<SoundEffectInstance>>("sound.playingCues"));
                Assert.True(d.Get<int>("Platform._isExiting") > 0);
            }
        }
    }
}
