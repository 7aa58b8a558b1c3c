/*
 * Drives whole runs of the game through GameDriver by pressing and holding keys and ticking
 * frames, then reads game fields by their dotted names to check flight, shooting, collisions, the
 * HUD, the pause menu and how a run ends. Most tests start from InRun, which keeps formations
 * away, so the rocks each test places with AddAsteroid are the only ones present; the first test
 * instead waits for a real formation. Tests change state in place between ticks, by clearing rock
 * lists, swapping weapons or setting fields by name, so each check reads the state left by the
 * steps before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using StarSwipeLibrary;
using Xunit;

namespace StarSwipe.Tests
{
    public class RunTests
    {
        /// <summary>
        /// A run started from the missions board. Unless a test waits for formations, none
        /// arrive, so that the rocks a test lays out are the only ones.
        /// </summary>
        static GameDriver InRun(bool formations = false)
        {
            GameDriver d = new GameDriver();
            d.StartMission();
            if (!formations)
            {
                GameDriver.Set(d.Game, "distanceTraveled", float.MaxValue);
            }
            return d;
        }

        static PlayerShip Ship(GameDriver d)
        {
            return d.Get<PlayerShip>("playerShip");
        }

        static List<Asteroid> Asteroids(GameDriver d)
        {
            return d.Get<AsteroidCollection>("asteroids").Asteroids;
        }

        /// <summary>
        /// Builds a rock of the given type at a world position and appends it straight to the live
        /// list, so it takes part from the next tick; the returned reference lets a test later
        /// check whether that rock is still in the list.
        /// </summary>
        static Asteroid AddAsteroid(GameDriver d, AsteroidTypes type, Vector2 at)
        {
            Asteroid asteroid = new Asteroid();
            asteroid.Initialize(0, type);
            asteroid.SetWorldPosition(at);
            Asteroids(d).Add(asteroid);
            return asteroid;
        }

        /// <summary>
        /// Tests compare this count before and after an event to see that a sound cue started.
        /// </summary>
        static int Cues(GameDriver d)
        {
            return d.Get<List<SoundEffectInstance>>("sound.playingCues").Count;
        }

        static float Life(Asteroid asteroid)
        {
            return (float)GameDriver.Walk(asteroid, "life");
        }

        [Fact]
        public void RunStartsWithTheShipFliesAndFormationsComeDown()
        {
            using (GameDriver d = new GameDriver())
            {
                // The ship colour and weapon list are written into the saved data between menu
                // presses, before the run starts, and the ship checks below show the run copied
                // them.
                d.Press(Keys.Enter, Keys.Enter);
                d[TData.ShipColor] = ShipColors.Purple;
                d[TData.CurrentWeapons] = new[] { ShotTypes.Laser };
                d.Press(Keys.Enter, Keys.Enter, Keys.Left, Keys.Enter);
                d.Tick();

                PlayerShip ship = Ship(d);
                Assert.Equal(RunTypes.Game, d.Game.CurrentRunType);
                Assert.Equal(ShipTypes.Robin, ship.shipType);
                Assert.Equal(ShipColors.Purple, ship.shipColor);
                Assert.Equal(new[] { ShotTypes.Laser }, GameDriver.Walk(ship, "weaponTypes"));
                Assert.Equal(new Vector2(1280, 600), ship.worldPosition);
                // Medium on the title screen.
                Assert.Equal(250.0f, GlobalDefs.VerticalMoveSpeed);

                // Each formation file is read whole, three rows of 18 to a formation.
                foreach (string name in new[] { "Easy", "Medium", "Hard" })
                {
                    // Each row of the XML text ends in a newline; with those removed, joining
                    // every block's 54 indicators must give back the same string, so nothing is
                    // lost or reordered when blocks are cut.
                    string rows = d.Game.Content.Load<AsteroidBlockData>(@"Xml\AsteroidBlocks" + name).indicators;
                    AsteroidBlock[] blocks = d.Get<AsteroidBlock[]>("asteroidBlocks" + name);
                    Assert.Equal(rows.Replace("\n", ""), string.Concat(blocks.Select(b => new string(b.indicators))));
                }

                // The first formation of the mission's difficulty (Easy) comes down.
                Vector2 origin = (Vector2)GameDriver.Walk(d.Get<Background>("background"), "origin");
                int frames = 0;
                // Stops at the first tick with any rock, capped at 200 ticks; frames ends between
                // 2 and 199 only if rocks arrived after at least two ticks and before the cap.
                while (Asteroids(d).Count == 0 && frames++ < 200)
                {
                    d.Tick();
                }
                Assert.InRange(frames, 2, 199);
                Assert.True(((Vector2)GameDriver.Walk(d.Get<Background>("background"), "origin")).Y < origin.Y);
                // Indicator i of a block lies in column i % 18, and column c sits at x = 128 * (c
                // + 1), so an 'A' at index 19 maps to x 256; the sorted x of every 'A' must equal
                // the sorted x of the rocks for some Easy block.
                float[] columns = Asteroids(d).Select(a => a.GetWorldPosition().X).OrderBy(x => x).ToArray();
                Assert.Contains(d.Get<AsteroidBlock[]>("asteroidBlocksEasy"), b =>
                    Enumerable.Range(0, 54).Where(i => b.indicators[i] == 'A')
                        .Select(i => 128.0f * (i % 18 + 1)).OrderBy(x => x).SequenceEqual(columns));
                Asteroid first = Asteroids(d)[0];
                float top = first.GetWorldPosition().Y;
                // Over 12 ticks the rock must fall 45 to 75 units, about 4 to 6 a tick.
                d.Tick(12);
                Assert.InRange(first.GetWorldPosition().Y - top, 45, 75);

                // Thirty ticks of Left move the ship from 1280 to between 1000 and 1250, and the
                // view offset follows so the ship stays 640 from the left edge of a 1280-wide
                // screen.
                d.Hold(Keys.Left, 30);
                Assert.InRange(ship.worldPosition.X, 1000, 1250);
                Assert.Equal(ship.worldPosition.X - 640, d.Get<Viewport2D>("viewport").ScreenOffset, 0);
                float y = ship.worldPosition.Y;
                d.Hold(Keys.Up, 20);
                float up = y - ship.worldPosition.Y;
                y = ship.worldPosition.Y;
                d.Hold(Keys.Down, 20);
                float down = ship.worldPosition.Y - y;
                // Twenty ticks of Up must cover less distance than twenty of Down, by at least one
                // unit.
                Assert.InRange(up, 1, down - 1);

                // Placed 5 units short of x 2560 and y 720, two ticks of Right and Down must not
                // carry the ship past those limits, and the view offset stays at 1280 rather than
                // 2555 - 640 = 1915.
                ship.worldPosition = new Vector2(2555, 715);
                d.Hold(Keys.Right, 2);
                d.Hold(Keys.Down, 2);
                Assert.True(ship.worldPosition.X < 2560 && ship.worldPosition.X > 2500);
                Assert.True(ship.worldPosition.Y < 720 && ship.worldPosition.Y > 650);
                Assert.Equal(1280, d.Get<Viewport2D>("viewport").ScreenOffset);
            }
        }

        [Fact]
        public void SpaceFiresAndShotsBreakAsteroids()
        {
            using (GameDriver d = InRun())
            {
                PlayerShip ship = Ship(d);
                Asteroid rock = AddAsteroid(d, AsteroidTypes.One, new Vector2(1280, 300));
                // Weapon power before firing; the first shot must lower it.
                float power = ship.WeaponFloat;
                List<Shot> shots = d.Get<List<Shot>>("shots.shots");

                d.Hold(Keys.Space, 2);
                Assert.Single(shots);
                Assert.True(ship.WeaponFloat < power);
                Assert.True(Cues(d) > 0);
                // A bullet waits 0.1 s before the next.
                Assert.False(((bool[])GameDriver.Walk(ship, "canShoot"))[(int)ShotTypes.Bullet]);

                // Twelve more ticks of fire give only 2 to 4 shots in all, because of the wait
                // between bullets.
                d.Hold(Keys.Space, 12);
                Assert.InRange(shots.Count, 2, 4);
                d.Tick(10);
                // The rock sits at x 1280, the ship's x, so the shots fly into it; its life drops
                // below 100 and its health shows.
                Assert.True(Life(rock) < 100);
                Assert.True((bool)GameDriver.Walk(rock, "showHealth"));

                long score = ship.Score;
                int frames = 0;
                // Keeps firing in 10-tick bursts until the rock leaves the list, capped at 600
                // bursts.
                while (Asteroids(d).Contains(rock) && frames++ < 600)
                {
                    d.Hold(Keys.Space, 10);
                }
                Assert.DoesNotContain(rock, Asteroids(d));
                Assert.True(ship.Score >= score + 100);
                // Breaking the rock leaves at least one rock marked Spawned.
                Assert.Contains(Asteroids(d), a => a.Spawned);
                // Its gemeralds are falling, or already flown over.
                Assert.True(d.Get<GemeraldCollection>("gemeralds").Gemeralds.Count > 0 || ship.GemeraldsCollected > 0);

                // A missile's blast hurts the small rock just above where it hits the large one (a
                // shot is tested against the rocks in turn and stops at the first it touches).
                Asteroids(d).Clear();
                d.Get<Shots>("shots").Clear();
                ship.SetWeapons(new[] { ShotTypes.Missile });
                Asteroid small = AddAsteroid(d, AsteroidTypes.Small, new Vector2(ship.worldPosition.X + 8, 410));
                Asteroid big = AddAsteroid(d, AsteroidTypes.One, new Vector2(ship.worldPosition.X, 350));
                // One tick of fire, then 40 ticks for the missile to reach the rocks; the large
                // rock ends with life 60, compared after rounding to whole units.
                d.Hold(Keys.Space, 1);
                d.Tick(40);
                Assert.Equal(60, Life(big), 0);
                Assert.DoesNotContain(small, Asteroids(d));

                // The blast, wider than the missile, reaches a small rock beside the one it hits.
                Asteroids(d).Clear();
                Asteroid hit = AddAsteroid(d, AsteroidTypes.Small, new Vector2(ship.worldPosition.X, 410));
                Asteroid beside = AddAsteroid(d, AsteroidTypes.Small, new Vector2(ship.worldPosition.X + 20, 410));
                d.Hold(Keys.Space, 1);
                d.Tick(40);
                Assert.DoesNotContain(hit, Asteroids(d));
                Assert.DoesNotContain(beside, Asteroids(d));

                // Two guns, the first of them fired, then a single laser: the laser fires next.
                ship.SetWeapons(new[] { ShotTypes.Bullet, ShotTypes.Bullet });
                GameDriver.Set(ship, "weaponPower", 10f);
                d.Hold(Keys.Space, 1);
                // After the first of two guns fired, the list shrinks to one laser; the next shot
                // must come from the new list.
                ship.SetWeapons(new[] { ShotTypes.Laser });
                d.Hold(Keys.Space, 1);
                Assert.Equal(ShotTypes.Laser, shots.Last().Type);
            }
        }

        [Fact]
        public void AsteroidsCostShieldAndGemeraldsAreCollected()
        {
            using (GameDriver d = InRun())
            {
                PlayerShip ship = Ship(d);
                d.Tick(3);
                int cues = Cues(d);
                // A large rock placed on the ship leaves the shield between 0.5 and 0.91 within
                // two ticks, shows the shield, plays a cue and pushes the ship off (1280, 600),
                // while the rock itself stays.
                Asteroid big = AddAsteroid(d, AsteroidTypes.One, ship.worldPosition);
                d.Tick(2);
                Assert.InRange(ship.ShieldStrength, 0.5f, 0.91f);
                Assert.True((bool)GameDriver.Walk(ship, "showShield"));
                Assert.True(Cues(d) > cues);
                Assert.NotEqual(new Vector2(1280, 600), ship.worldPosition);
                Assert.Contains(big, Asteroids(d));

                // The list is emptied and 60 ticks pass, so the small rock below meets the ship on
                // its own.
                Asteroids(d).Clear();
                d.Tick(60);
                float shield = ship.ShieldStrength;
                // A small rock is destroyed by contact yet still lowers the shield.
                Asteroid small = AddAsteroid(d, AsteroidTypes.Small, ship.worldPosition);
                d.Tick(3);
                Assert.DoesNotContain(small, Asteroids(d));
                Assert.True(ship.ShieldStrength < shield);

                long score = ship.Score;
                // One blue gemerald on the ship is picked up within three ticks: it counts as 75
                // gemeralds, adds 250 to the score and leaves the falling list.
                Gemerald gem = new Gemerald(GemeraldTypes.Blue);
                gem.worldPosition = ship.worldPosition;
                d.Get<GemeraldCollection>("gemeralds").Gemeralds.Add(gem);
                d.Tick(3);
                Assert.Equal(75, ship.GemeraldsCollected);
                Assert.Equal(score + 250, ship.Score);
                Assert.Empty(d.Get<GemeraldCollection>("gemeralds").Gemeralds);
            }
        }

        [Fact]
        public void HudShowsTheBarsScoreAndGemeralds()
        {
            using (GameDriver d = InRun())
            {
                PlayerShip ship = Ship(d);
                ship.AddScore(12345);
                AddAsteroid(d, AsteroidTypes.One, ship.worldPosition);
                // Thirty ticks of fire with a large rock on the ship lower both shield and weapon
                // power and run the timer down, so every bar is below full when checked.
                d.Hold(Keys.Space, 30);

                HUD hud = d.Get<HUD>("hud");
                // Each bar's source height is the value times 300, cut to an int; a shield of 0.7
                // gives 210.
                Assert.Equal((int)(ship.ShieldStrength * 300), ((Rectangle)GameDriver.Walk(hud, "shieldSource")).Height);
                Assert.True(((Rectangle)GameDriver.Walk(hud, "shieldSource")).Height < 300);
                Assert.Equal((int)(ship.WeaponFloat * 300), ((Rectangle)GameDriver.Walk(hud, "weaponSource")).Height);
                Assert.True(((Rectangle)GameDriver.Walk(hud, "weaponSource")).Height < 300);
                // The timer bar is scaled on X by 35 times the timer value.
                Assert.Equal(35 * ship.TimerFloat, ((Vector2)GameDriver.Walk(hud, "timerScale")).X);
                Assert.True(ship.TimerFloat < 1);
                // The score and the gemerald count stand against the right edge.
                SpriteFont font = (SpriteFont)GameDriver.Walk(hud, "font");
                // X is 1280 minus the text width, so the text ends at the screen's right edge; the
                // gemerald line reads "Gemeralds: 0" as nothing was collected.
                Assert.Equal(1280 - font.MeasureString(ship.Score.ToString()).X, ((Vector2)GameDriver.Walk(hud, "scoreLocation")).X);
                Assert.Equal(1280 - font.MeasureString("Gemeralds: 0").X, ((Vector2)GameDriver.Walk(hud, "gemeraldsCollectedLocation")).X);
            }
        }

        [Fact]
        public void PauseMenuMovesPowerBetweenShieldsWeaponsAndEngines()
        {
            using (GameDriver d = InRun())
            {
                PlayerShip ship = Ship(d);
                HUD hud = d.Get<HUD>("hud");
                float drain = (float)GameDriver.Walk(ship, "timerDecreaseRate");
                float recharge = (float)GameDriver.Walk(ship, "weaponPowerRecharge");

                d.Press(Keys.P);
                Assert.False(d.Game.Running);
                Assert.Equal(PauseMenuAllocationSelection.Shields, GameDriver.Walk(hud, "pauseMenuSelection"));
                // Left from Shields reaches Engines and two Rights reach Weapons, so the order
                // runs Engines, Shields, Weapons.
                d.Press(Keys.Left);
                Assert.Equal(PauseMenuAllocationSelection.Engines, GameDriver.Walk(hud, "pauseMenuSelection"));
                d.Press(Keys.Right, Keys.Right);
                Assert.Equal(PauseMenuAllocationSelection.Weapons, GameDriver.Walk(hud, "pauseMenuSelection"));

                // Sixty ticks of Up move weapons from 33.33 to 40–46 while shields fall to 27–31;
                // the three still sum to 100 within two decimals.
                d.Hold(Keys.Up, 60);
                float weapons = (float)GameDriver.Walk(hud, "weaponAllocation");
                float shields = (float)GameDriver.Walk(hud, "shieldAllocation");
                float engines = (float)GameDriver.Walk(hud, "engineAllocation");
                Assert.InRange(weapons, 40, 46);
                Assert.InRange(shields, 27, 31);
                Assert.Equal(100, weapons + shields + engines, 2);
                // Nothing moves while paused.
                Assert.Equal(33.33f, ship.WeaponPowerAllocation);

                // Right from Weapons wraps round to Engines, which holding Down then lowers.
                d.Press(Keys.Right);
                d.Hold(Keys.Down, 30);
                Assert.True((float)GameDriver.Walk(hud, "engineAllocation") < engines);

                // Unpausing copies the menu's allocations into the ship; more weapon power raises
                // its recharge, and with less engine power the timer drains more slowly.
                d.Press(Keys.P);
                Assert.True(d.Game.Running);
                Assert.Equal((float)GameDriver.Walk(hud, "weaponAllocation"), ship.WeaponPowerAllocation);
                Assert.Equal((float)GameDriver.Walk(hud, "engineAllocation"), ship.EnginePowerAllocation);
                Assert.True((float)GameDriver.Walk(ship, "weaponPowerRecharge") > recharge);
                Assert.True((float)GameDriver.Walk(ship, "timerDecreaseRate") < drain);
            }
        }

        [Fact]
        public void TimeRunningOutPaysTheMissionAndQDocksAtTheDestination()
        {
            using (GameDriver d = InRun())
            {
                PlayerShip ship = Ship(d);
                // A pink gemerald on the ship is collected during the run and counts 25.
                Gemerald gem = new Gemerald(GemeraldTypes.Pink);
                gem.worldPosition = ship.worldPosition;
                d.Get<GemeraldCollection>("gemeralds").Gemeralds.Add(gem);
                // Up raises Shields, the menu's first selection; that raised value is what the end
                // of the run must save.
                d.Press(Keys.P);
                d.Hold(Keys.Up, 30);
                d.Press(Keys.P);
                float shields = ship.ShieldPowerAllocation;
                // With the timer set to 0.2, 30 ticks run it out, and the run ends as a success.
                ship.SetTimer(0.2f);
                d.Tick(30);

                Assert.True(d.Game.Ended);
                Assert.False(d.Game.Failed);
                Assert.False(d.Game.Running);
                Assert.Equal(25, ship.GemeraldsCollected);
                Assert.Equal(10000L + 250, d[TData.Cash]);
                Assert.Equal(shields, d[TData.shieldPower]);

                // Escape leaves for the main menu; Down moves to Continue, and Enter returns to
                // the run, still ended.
                d.Press(Keys.Escape);
                Assert.Equal(RunTypes.MainGame, d.Game.CurrentRunType);
                d.Press(Keys.Down, Keys.Enter);
                Assert.Equal(RunTypes.Game, d.Game.CurrentRunType);
                Assert.True(d.Game.Ended);

                // Q from an ended run opens the planet screen on the saved current planet,
                // offering five different destinations, none of them that planet.
                d.Press(Keys.Q);
                Assert.Equal(RunTypes.MainGame, d.Game.CurrentRunType);
                Assert.Equal(MainGameStates.PlanetScreen, d.Get<MainGameStates>("mainGameState"));
                int destination = (int)d[TData.CurrentPlanet];
                Assert.Equal(destination, d.Get<int>("planetScreen.planetIndex"));
                Planets[] missions = d.Get<Planets[]>("planetScreen.destinationPlanets");
                Assert.Equal(5, missions.Distinct().Count());
                Assert.DoesNotContain((Planets)destination, missions);
            }
        }

        [Fact]
        public void ShieldBelowZeroFailsTheRunWithoutPay()
        {
            using (GameDriver d = InRun())
            {
                PlayerShip ship = Ship(d);
                // With shield power at 5, one small rock's hit ends the run as failed; no cash is
                // paid, and Q still goes to the planet screen.
                GameDriver.Set(ship, "shieldPower", 5.0f);
                AddAsteroid(d, AsteroidTypes.Small, ship.worldPosition);
                d.Tick(3);

                Assert.True(d.Game.Ended);
                Assert.True(d.Game.Failed);
                Assert.Equal(0L, d[TData.Cash]);
                d.Press(Keys.Q);
                Assert.Equal(MainGameStates.PlanetScreen, d.Get<MainGameStates>("mainGameState"));
            }
        }
    }
}
