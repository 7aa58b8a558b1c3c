/*
 * Runs the whole game. The constructor fills a TData-keyed dictionary that carries settings and
 * progress between runs, registers the game as the IGame service and adds the gameplay components.
 * Update and Draw branch on the run type: MainGame drives the title and planet screens, and Game
 * drives a run in which a distance countdown spawns random 3 by 18 formations of asteroids and
 * gemeralds at negative world y. InitNewGame copies dictionary values onto the ship and the global
 * modifiers before a run. EndGame writes the ship's power split and earnings back and selects the
 * planet screen, and EndRun then leaves the run. ShowMenuScreen saves the run type and screen so
 * that Continue on the title screen can restore them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using StarSwipeLibrary;

namespace StarSwipe
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class StarSwipe : Microsoft.Xna.Framework.Game, IGame
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        InputHandler input;

        PlayerShip playerShip;
        Shots shots;

        SpriteFont font;

        Background background;

        FramerateCounter frameCounter;

        AsteroidCollection asteroids;
        /// <summary>
        /// These are the formation tables for each difficulty. LoadAsteroidBlocks refills them on
        /// every InitNewGame, and CreateNewAsteroids reads one of them, chosen by
        /// CurrentDifficulty.
        /// </summary>
        AsteroidBlock[] asteroidBlocksEasy;
        AsteroidBlock[] asteroidBlocksMedium;
        AsteroidBlock[] asteroidBlocksHard;
        /// <summary>
        /// This is the distance left until the next formation spawns. It counts down at
        /// VerticalMoveSpeed per second, and after each spawn it is set to between 0.5 and 1.5
        /// times AsteroidBlockSpacing.
        /// </summary>
        float distanceTraveled = GlobalDefs.AsteroidBlockSpacing;
        System.Random random = new System.Random();

        GemeraldCollection gemeralds;
        /// <summary>
        /// Both are filled by EndGame. gemeraldsCollcted is zero after a failed run and is used to
        /// pay 10 per gemerald.
        /// </summary>
        long score = 0;
        long gemeraldsCollcted = 0;

        Viewport2D viewport;

        HUD hud;

        private RunTypes currentRunType;
        #region IGame Members

        public RunTypes CurrentRunType
        {
            get { return currentRunType; }
            set { currentRunType = value; }
        }

        /// <summary>
        /// This is cleared by EndGame and toggled by Pause. UpdateStarSwipe advances spawning and
        /// scrolling only while it is true.
        /// </summary>
        bool running = true;

        /// <summary>
        /// Set by EndGame and cleared by InitNewGame. When this is true and running is false,
        /// UpdateStarSwipe listens for Q and Escape.
        /// </summary>
        public bool Ended
        {
            get;
            set;
        }

        public bool Failed
        {
            get;
            set;
        }

        SoundManager sound;
        public SoundManager Sound
        {
            get
            {
                return sound;
            }
        }
        #endregion

        /// <summary>
        /// ShowMenuScreen saves these, together with prevMainGameState, so the title screen's
        /// Continue can return to them.
        /// </summary>
        private RunTypes previousRunType;

        MainGameStates mainGameState;
        MainGameStates prevMainGameState;
        TitleScreen titleScreen;
        PlanetScreen planetScreen;

        /// <summary>
        /// Values are stored boxed, and readers unbox them to one exact type: long for score, Cash
        /// and GemeraldPrice, float for the power values, and int for CurrentPlanet. Storing
        /// another numeric type under a key makes the later cast throw InvalidCastException.
        /// </summary>
        private Dictionary<TData, object> dataDictionary;
        /// <summary>
        /// These track the state of the StopMusic and StopSounds toggles.
        /// </summary>
        bool musicPlaying = true;
        bool soundsOn = true;

        public Dictionary<TData, object> DataDictionary
        {
            get { return dataDictionary; }
        }

        /// <summary>
        /// Add throws on a key that is already present, so each key appears once here. ResetGame
        /// writes through the indexer, which adds missing keys and overwrites existing ones, so it
        /// can run both here and on every new game.
        /// </summary>
        public StarSwipe()
        {
            dataDictionary = new Dictionary<TData, object>();
            dataDictionary.Add(TData.Difficulty, Difficulty.Medium);
            dataDictionary.Add(TData.CurrentDifficulty, Difficulty.Medium);
            dataDictionary.Add(TData.CurrentGemeralds, GemeraldAmounts.Four);
            dataDictionary.Add(TData.GemeraldPrice, 10000L);
            dataDictionary.Add(TData.RoundTimeRemaining, 30.0f);
            dataDictionary.Add(TData.CurrentWeapons, new ShotTypes[] { ShotTypes.Bullet });
            dataDictionary.Add(TData.CurrentShip, ShipTypes.Robin);
            dataDictionary.Add(TData.jumpCost, 10);
            dataDictionary.Add(TData.levelCost, 10);
            dataDictionary.Add(TData.score, 0L);
            dataDictionary.Add(TData.weaponPower, 33.33f);
            dataDictionary.Add(TData.WeaponStrengthMax, 0.0f);
            dataDictionary.Add(TData.enginePower, 33.33f);
            dataDictionary.Add(TData.EngineStrengthMax, 0.0f);
            dataDictionary.Add(TData.shieldPower, 33.33f);
            dataDictionary.Add(TData.ShieldStrengthMax, 0.0f);
            dataDictionary.Add(TData.ShipColor, ShipColors.orange);
            dataDictionary.Add(TData.music, true);
            dataDictionary.Add(TData.sound, false);
            dataDictionary.Add(TData.nebula, false);
            dataDictionary.Add(TData.jumpsPurchased, false);
            dataDictionary.Add(TData.Cash, 0L);
            dataDictionary.Add(TData.shipLevel, 1);
            dataDictionary.Add(TData.weaponLevel, 0);
            dataDictionary.Add(TData.engineLevel, 0);
            // The starting ship's entries are seeded in one place, ResetGame.
            ResetGame();
            // The preferred back-buffer size and the full-screen flag must be set before the
            // graphics device is created when the game starts running.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.IsFullScreen = GlobalDefs.FullScreen;

            // The IGame service is registered before any component is constructed, so it is
            // already available when they are created.
            Services.AddService(typeof(IGame), this);

            input = new InputHandler(this);
            Components.Add(input);

            playerShip = new PlayerShip(this);
            Components.Add(playerShip);

            shots = new Shots(this);
            Components.Add(shots);

            frameCounter = new FramerateCounter(this);
            Components.Add(frameCounter);

            viewport = new Viewport2D(this);
            Components.Add(viewport);

            asteroids = new AsteroidCollection(this);
            Components.Add(asteroids);

            gemeralds = new GemeraldCollection(this);
            Components.Add(gemeralds);

            hud = new HUD(this);
            Components.Add(hud);

            // The background and the planet screen are not components. UpdateStarSwipe and
            // UpdateMainGame drive them by hand.
            background = new Background();

            planetScreen = new PlanetScreen();

            sound = new SoundManager(this, "StarSwipeSoundSmall");
        }

        /// <summary>
        /// Copies the stored ship, colour, score, weapons, round time and power split onto the
        /// ship, and sets the global speed and modifiers from Difficulty.
        /// </summary>
        public void SetGameConditions()
        {
            playerShip.shipType = (ShipTypes)dataDictionary[TData.CurrentShip];
            playerShip.worldPosition = new Vector2(1280.0f, 600.0f);
            playerShip.SetShipColor((ShipColors)dataDictionary[TData.ShipColor]);
            playerShip.Init();
            playerShip.Score = (long)dataDictionary[TData.score];
            playerShip.SetWeapons((ShotTypes[])dataDictionary[TData.CurrentWeapons]);
            // Any other Difficulty value leaves the modifiers at whatever they were before. At
            // Hard, for example, the countdown shrinks by 300 per second, so formations arrive
            // about 1.2 times as often as at Medium's 250.
            switch ((Difficulty)dataDictionary[TData.Difficulty])
            {
                case Difficulty.Easy:
                    GlobalDefs.VerticalMoveSpeed = 200.0f;
                    GlobalDefs.ScoreModifier = 0.8f;
                    GlobalDefs.AsteroidShieldDamageModifier = 0.75f;
                    GlobalDefs.AsteroidSpeedModifier = 0.8f;
                    break;
                case Difficulty.Medium:
                    GlobalDefs.VerticalMoveSpeed = 250.0f;
                    GlobalDefs.ScoreModifier = 1.0f;
                    GlobalDefs.AsteroidShieldDamageModifier = 1.0f;
                    GlobalDefs.AsteroidSpeedModifier = 1.0f;
                    break;
                case Difficulty.Hard:
                    GlobalDefs.VerticalMoveSpeed = 300.0f;
                    GlobalDefs.ScoreModifier = 1.25f;
                    GlobalDefs.AsteroidShieldDamageModifier = 1.25f;
                    GlobalDefs.AsteroidSpeedModifier = 1.25f;
                    break;
                default:
                    break;
            }
            // The power allocations start at 33.33 each with maximums of 0 after ResetGame, and
            // EndGame saves them back, so the split carries from one run to the next.
            playerShip.SetTimer((float)dataDictionary[TData.RoundTimeRemaining]);
            playerShip.UpdateEnginePowerAllocation((float)dataDictionary[TData.enginePower],
                (float)dataDictionary[TData.EngineStrengthMax]);
            playerShip.UpdateShieldPowerAllocation((float)dataDictionary[TData.shieldPower],
                (float)dataDictionary[TData.ShieldStrengthMax]);
            playerShip.UpdateWeaponPowerAllocation((float)dataDictionary[TData.weaponPower],
                (float)dataDictionary[TData.WeaponStrengthMax]);
        }

        /// <summary>
        /// Only the success path pays the GemeraldPrice bonus and counts gemeralds. For example,
        /// with Cash 0, a price of 10000 and 7 gemeralds, Cash becomes 10000 + 70 = 10070. A failed
        /// run leaves Cash unchanged.
        /// </summary>
        public void EndGame(bool failed)
        {
            Failed = failed;

            running = false;
            Ended = true;
            score = playerShip.Score;
            if (!Failed)
            {
                gemeraldsCollcted = playerShip.GemeraldsCollected;
                dataDictionary[TData.Cash] = (long)dataDictionary[TData.Cash] +
                    (long)dataDictionary[TData.GemeraldPrice];
            }
            else
            {
                gemeraldsCollcted = 0;
            }

            // The power split is saved whether the run failed or not.
            dataDictionary[TData.enginePower] = playerShip.EnginePowerAllocation;
            dataDictionary[TData.shieldPower] = playerShip.ShieldPowerAllocation;
            dataDictionary[TData.weaponPower] = playerShip.WeaponPowerAllocation;
            dataDictionary[TData.Cash] = (long)dataDictionary[TData.Cash] + gemeraldsCollcted * 10L;

            // Reads TData.CurrentPlanet, which the constructor does not add. The key must already
            // exist by the time this runs, or the lookup throws.
            planetScreen.SetPlanet((int)dataDictionary[TData.CurrentPlanet]);
            // Only the screen changes here. The run type stays Game until EndRun or ShowMenuScreen
            // sets MainGame, and the planet screen appears only then.
            mainGameState = MainGameStates.PlanetScreen;
        }


        public bool Running
        {
            get { return running; }
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The playlist starts before base.Initialize initializes the components.
            string[] playlist = new string[] { "one", "two", "three", "four", "five" };
            sound.StartPlayList(playlist);
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            font = Content.Load<SpriteFont>(@"Fonts\Swfit_sl");
            frameCounter.Load(font);
            // fontHeight is the height of the digit "0" in this font.
            GlobalDefs.fontHeight = font.MeasureString("0").Y;

            shots.Initialize(Content.Load<Texture2D>(@"Textures\Shots"), viewport);

            background.Load(Content.Load<Texture2D>(@"Textures\Starfield"), viewport);

            // Asteroid and Gemerald are loaded through static Load calls, once for the whole game
            // rather than per instance.
            Asteroid.Load(viewport, Content.Load<Texture2D>(@"Textures\Asteroids"),
                Content.Load<Texture2D>(@"Textures\white"));
            Gemerald.Load(Content.Load<Texture2D>(@"Textures\Gemeralds"), viewport);

            hud.Load(Content.Load<Texture2D>(@"Textures\white"),
                Content.Load<Texture2D>(@"Menus\PauseMenuHighlights"),
                font,
                Content.Load<Texture2D>(@"Menus\PauseMenu"));

            // The title screen is created here, not in the constructor, so it is null until
            // LoadContent has run. UpdateMainGame and DrawMainGame use it in the TitleScreen
            // state.
            titleScreen = new TitleScreen();
            titleScreen.Load(Content.Load<Texture2D>(@"Textures\Title Screen"),
                Content.Load<Texture2D>(@"Textures\Title Screen Highlight"),
                Content.Load<Texture2D>(@"Textures\instructions"),
                Content.Load<Texture2D>(@"Textures\credits"),
                Content.Load<Texture2D>(@"Menus\BlankSmallMenu"),
                Content.Load<Texture2D>(@"Textures\white"),
                input,
                this,
                font);

            planetScreen.Load(Content, input, this, dataDictionary, font);
        }

        /// <summary>
        /// Starts a run. Ship and modifiers are set first, then the asteroids, gemeralds and shots
        /// left from the last run are cleared and the formation tables are reloaded.
        /// </summary>
        public void InitNewGame()
        {
            SetGameConditions();
            viewport.Reset();
            asteroids.Asteroids.Clear();
            gemeralds.Gemeralds.Clear();
            shots.Clear();
            // The ContentManager caches loaded assets, so later games parse the same cached data
            // again rather than reading the file.
            LoadAsteroidBlocks();

            background.ResetBackground();

            // Restoring the full spacing delays the first formation by AsteroidBlockSpacing
            // divided by VerticalMoveSpeed seconds.
            distanceTraveled = GlobalDefs.AsteroidBlockSpacing;

            currentRunType = RunTypes.Game;
            running = true;
            Ended = false;
            // SuppressDraw skips drawing until the next Update, so a frame with a half-set state
            // is not drawn.
            SuppressDraw();
        }
        /// <summary>
        /// Restores the starting profile for a new game. Difficulty, CurrentDifficulty,
        /// CurrentGemeralds, GemeraldPrice, RoundTimeRemaining and CurrentPlanet are not touched,
        /// so they keep their values across new games.
        /// </summary>
        private void ResetGame()
        {
            dataDictionary[TData.music] = true;
            dataDictionary[TData.sound] = false;
            dataDictionary[TData.nebula] = false;
            dataDictionary[TData.jumpsPurchased] = false;
            dataDictionary[TData.score] = 0L;
            dataDictionary[TData.Cash] = 0L;
            dataDictionary[TData.CurrentWeapons] = new ShotTypes[] { ShotTypes.Bullet };
            dataDictionary[TData.CurrentShip] = ShipTypes.Robin;
            dataDictionary[TData.jumpCost] = 10;
            dataDictionary[TData.levelCost] = 10;
            dataDictionary[TData.weaponPower] = 33.33f;
            dataDictionary[TData.WeaponStrengthMax] = 0.0f;
            dataDictionary[TData.enginePower] = 33.33f;
            dataDictionary[TData.EngineStrengthMax] = 0.0f;
            dataDictionary[TData.shieldPower] = 33.33f;
            dataDictionary[TData.ShieldStrengthMax] = 0.0f;
            dataDictionary[TData.ShipColor] = ShipColors.orange;
            dataDictionary[TData.shipLevel] = 1;
            dataDictionary[TData.weaponLevel] = 0;
            dataDictionary[TData.engineLevel] = 0;
            // The Robin is the starting ship: owned, armed with one gun, and with its cargo, armour
            // and fuel of 10. Counts and maximums are boxed as int.
            dataDictionary[TData.HasRobin] = true;
            dataDictionary[TData.HasSparrow] = false;
            dataDictionary[TData.HasHawk] = false;
            dataDictionary[TData.HasKestrel] = false;
            dataDictionary[TData.GunCount] = 1;
            dataDictionary[TData.LaserCount] = 0;
            dataDictionary[TData.MissleCount] = 0;
            dataDictionary[TData.CargoCapacity] = 10;
            dataDictionary[TData.ArmorMax] = 10;
            dataDictionary[TData.FuelMax] = 10;
        }

        #region Sound and Display Control

        public void ChangeFullscreen()
        {
            graphics.ToggleFullScreen();
        }

        /// <summary>
        /// Despite its name, this toggles the music: it stops a playing list and restarts one when
        /// music is stopped.
        /// </summary>
        public void StopMusic()
        {
            if (musicPlaying)
            {
                musicPlaying = false;
                sound.StopPlayList(); // stops the current playlist

            }
            else
            {
                musicPlaying = true;
                sound.StartPlayList(0);//start a playlist again
            }
        }

        /// <summary>
        /// Toggles the "Default" volume between 0 and 1. The dictionary's sound entry is not
        /// changed.
        /// </summary>
        public void StopSounds()
        {
            if (soundsOn)//if true toggle
            {
                soundsOn = false;
                sound.SetVolume("Default", 0.0f);//set the volume to 0
            }
            else
            {
                soundsOn = true;
                sound.SetVolume("Default", 1.0f); // set the volume back to 1
            }
        }
        #endregion

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Run types other than MainGame and Game update nothing here, but the sound manager
            // and the components still update every frame.
            switch (currentRunType)
            {
                case RunTypes.MainGame:
                    UpdateMainGame(gameTime);
                    break;
                case RunTypes.Game:
                    UpdateStarSwipe(gameTime);
                    break;
                default:
                    break;
            }
            sound.Update(gameTime);
            //End of all the games!
            base.Update(gameTime);
        }

        /// <summary>
        /// Spawns formations by distance rather than time. At 250 per second and 1/60 s per frame,
        /// the countdown drops by about 4.17 each frame.
        /// </summary>
        private void UpdateStarSwipe(GameTime gameTime)
        {
            if (running)
            {
                distanceTraveled -= (float)gameTime.ElapsedGameTime.TotalSeconds *
                    GlobalDefs.VerticalMoveSpeed;

                if (distanceTraveled <= 0.0f)
                {
                    // NextDouble is in [0, 1), so the next gap is at least 0.5 and under 1.5 times
                    // the spacing. Any overshoot below zero is discarded.
                    distanceTraveled = GlobalDefs.AsteroidBlockSpacing *
                        (float)(random.NextDouble() + 0.5);
                    CreateNewAsteroids();
                }

                background.Update(gameTime);
            }
            else if (Ended)
            {
                // Q leaves the run through EndRun, which shows the planet screen EndGame selected.
                // Escape opens the title screen, whose Continue returns here.
                if (input.WasKeyPressed(Keys.Q))
                {
                    EndRun();
                }
                else if (input.WasKeyPressed(Keys.Escape))
                {
                    ShowMenuScreen();
                    return;
                }
            }
        }

        /// <summary>
        /// MissionScreen, SpaceSturgeon and any other screen do nothing here.
        /// </summary>
        private void UpdateMainGame(GameTime gameTime)
        {
            switch (mainGameState)
            {
                case MainGameStates.TitleScreen:
                    titleScreen.Update(gameTime);
                    if (titleScreen.selectionMade == true)
                    {
                        // The flag is cleared at once so each choice is handled on one frame only.
                        // A selection with none of the three highlights set is dropped.
                        titleScreen.selectionMade = false;
                        if (titleScreen.newHighlighted)
                        {
                            // A new game resets the profile and starts at planet 0. The run type
                            // is already MainGame here, so the planet screen shows on the next
                            // frame.
                            ResetGame();
                            planetScreen.SetPlanet(0);
                            mainGameState = MainGameStates.PlanetScreen;
                        }
                        else if (titleScreen.continueHighlighted)
                        {
                            // This restores what ShowMenuScreen saved. If it never ran, both
                            // fields hold their enum zero values.
                            currentRunType = previousRunType;
                            mainGameState = prevMainGameState;
                        }
                        else if (titleScreen.exitHighlighted)
                        {
                            sound.StopAll();
                            Exit();
                        }
                    }
                    break;
                case MainGameStates.PlanetScreen:
                    planetScreen.Update(gameTime);
                    break;
                default:
                    break;
            } // switch (state)
        }

        /// <summary>
        /// Toggles the game state from running to paused.
        /// </summary>
        public void Pause()
        {
            // The flip happens even after EndGame, because it only inverts the flag.
            running = !running;
        }

        #region Update Helpers

        /// <summary>
        /// Loads the data for all the asteroid blocks from a data file
        /// </summary>
        private void LoadAsteroidBlocks()
        {
            // Each content file is a list of newline-separated rows, and every three rows form one
            // block. The block count is the row count divided by 3. The first 18 characters of each
            // row fill indicators[row * 18 + column]. A row shorter than 18 characters, or a row
            // count that is not a multiple of 3, throws.
            AsteroidBlockData data = Content.Load<AsteroidBlockData>(@"Xml\AsteroidBlocksEasy");
            // Rows are split on '\n' only. Any trailing '\r' falls beyond column 18 and is never
            // read. For example, file row 4, column 5 lands in block 1 at index 1 * 18 + 5 = 23.
            string[] rows = data.indicators.Split("\n".ToCharArray());

            // The indicators array holds 54 = 3 * 18 cells, exactly one block.
            asteroidBlocksEasy = new AsteroidBlock[rows.Length / 3];

            int blockNo = 0;
            int i = 0;
            while (i < rows.Length)
            {
                asteroidBlocksEasy[blockNo] = new AsteroidBlock();

                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 18; k++)
                    {
                        asteroidBlocksEasy[blockNo].indicators[j * 18 + k] = rows[i][k];
                    }   
                    i++;
                }
                blockNo++;
            }

//*******************************************************************************

            data = Content.Load<AsteroidBlockData>(@"Xml\AsteroidBlocksMedium");
            // This is the same parse as the easy table, applied to the medium file.
            rows = data.indicators.Split("\n".ToCharArray());

            asteroidBlocksMedium = new AsteroidBlock[rows.Length / 3];

            blockNo = 0;
            i = 0;
            while (i < rows.Length)
            {
                asteroidBlocksMedium[blockNo] = new AsteroidBlock();

                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 18; k++)
                    {
                        asteroidBlocksMedium[blockNo].indicators[j * 18 + k] = rows[i][k];
                    }
                    i++;
                }
                blockNo++;
            }

//*******************************************************************************

            data = Content.Load<AsteroidBlockData>(@"Xml\AsteroidBlocksHard");
            // This is the same parse again, applied to the hard file.
            rows = data.indicators.Split("\n".ToCharArray());

            asteroidBlocksHard = new AsteroidBlock[rows.Length / 3];

            blockNo = 0;
            i = 0;
            while (i < rows.Length)
            {
                asteroidBlocksHard[blockNo] = new AsteroidBlock();

                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 18; k++)
                    {
                        asteroidBlocksHard[blockNo].indicators[j * 18 + k] = rows[i][k];
                    }
                    i++;
                }
                blockNo++;
            }
        }

        /// <summary>
        /// Checks to see if it is time to generate a new asteroid block and does so if necessary
        /// </summary>
        protected void CreateNewAsteroids()
        {
            // Spawns one randomly chosen formation. The cell code 'A' gives an asteroid, '1' a
            // gemerald and 'M' a cluster of three aimed at the ship. Any other character leaves
            // its cell empty.
            AsteroidBlock[] asteroidBlocks;
            // Formations are chosen by CurrentDifficulty, while speed and scoring come from
            // difficulty, so the two settings can differ.
            switch ((Difficulty)dataDictionary[TData.CurrentDifficulty])
            {
                case Difficulty.Easy:
                    asteroidBlocks = asteroidBlocksEasy;
                    break;
                case Difficulty.Hard:
                    asteroidBlocks = asteroidBlocksHard;
                    break;
                case Difficulty.Medium:
                default:
                    asteroidBlocks = asteroidBlocksMedium;
                    break;
            }

            int blockIndex;
            // The result lies in 0 to Length - 1. For example, with 12 blocks and r = 0.99, the
            // index is 11. An empty table makes the indexing below throw.
            blockIndex = (int)Math.Floor(random.NextDouble() * asteroidBlocks.Length);

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 18; j++)
                {
                    if (asteroidBlocks[blockIndex].indicators[(i * 18) + j] == 'A')
                    {
                        Asteroid asteroid = new Asteroid();
                        // floor of r times 4.99 gives 0 to 4, so the cast picks one of the first
                        // five AsteroidTypes values. The start angle is in [0, π).
                        int asteroidType = (int)Math.Floor(random.NextDouble() * (5 - 0.01));
                        asteroid.Initialize(
                            (float)(random.NextDouble() * MathHelper.Pi),
                            (AsteroidTypes)asteroidType);
                        // A cell at row i, column j spawns at x = 128 * (j + 1), from 128 to 2304,
                        // and y = -90 * (i + 1), at -90, -180 or -270.
                        asteroid.SetWorldPosition(
                            new Vector2(128 * (j + 1),
                                -90 * (i + 1)));
                        asteroids.Asteroids.Add(asteroid);
                    }
                    else if (asteroidBlocks[blockIndex].indicators[(i * 18) + j] == '1')
                    {
                        double randValue = random.NextDouble();
                        GemeraldTypes type = GemeraldTypes.Pink;

                        // The thresholds are cumulative bounds: below the pink bound gives Pink,
                        // below the blue bound gives Blue, and anything else gives Gold.
                        // CurrentGemeralds picks which pair of bounds applies, and any unlisted
                        // amount gives Pink.
                        switch ((GemeraldAmounts)dataDictionary[TData.CurrentGemeralds])
                        {
                            case GemeraldAmounts.One:
                                if (randValue < GlobalDefs.PinkGemFloatCheap)
                                {
                                    type = GemeraldTypes.Pink;
                                }
                                else if (randValue < GlobalDefs.BlueGemFloatCheap)
                                {
                                    type = GemeraldTypes.Blue;
                                }
                                else
                                {
                                    type = GemeraldTypes.Gold;
                                }
                                break;
                            case GemeraldAmounts.Two:
                                if (randValue < GlobalDefs.PinkGemFloatNormal)
                                {
                                    type = GemeraldTypes.Pink;
                                }
                                else if (randValue < GlobalDefs.BlueGemFloatNormal)
                                {
                                    type = GemeraldTypes.Blue;
                                }
                                else
                                {
                                    type = GemeraldTypes.Gold;
                                }
                                break;
                            case GemeraldAmounts.Three:
                                if (randValue < GlobalDefs.PinkGemFloatWealthy)
                                {
                                    type = GemeraldTypes.Pink;
                                }
                                else if (randValue < GlobalDefs.BlueGemFloatWealthy)
                                {
                                    type = GemeraldTypes.Blue;
                                }
                                else
                                {
                                    type = GemeraldTypes.Gold;
                                }
                                break;
                            case GemeraldAmounts.Four:
                                if (randValue < GlobalDefs.PinkGemFloatExtreme)
                                {
                                    type = GemeraldTypes.Pink;
                                }
                                else if (randValue < GlobalDefs.BlueGemFloatExtreme)
                                {
                                    type = GemeraldTypes.Blue;
                                }
                                else
                                {
                                    type = GemeraldTypes.Gold;
                                }
                                break;
                            default:
                                type = GemeraldTypes.Pink;
                                break;
                        }

                        Gemerald gemerald = new Gemerald(type);
                        gemerald.worldPosition = new Vector2(128 * (j + 1),
                                -90 * (i + 1));
                        gemeralds.Gemeralds.Add(gemerald);
                    }
                    else if (asteroidBlocks[blockIndex].indicators[(i * 18) + j] == 'M')
                    {
                        Asteroid asteroid;
                        // The aim is tilted by a random angle of 30 * (r - 0.5) degrees, which
                        // lies in [-15, 15).
                        Matrix rot = Matrix.CreateRotationZ(
                            MathHelper.ToRadians(
                            30.0f * ((float)random.NextDouble() - 0.5f)));
                        asteroid = new Asteroid();
                        asteroid.Initialize((float)random.NextDouble(), AsteroidTypes.Small);
                        asteroid.SetWorldPosition(
                            new Vector2(128 * (j + 1) - 15,
                                -90 * (i + 1)));
                        // The direction runs from the first asteroid toward the ship's position at
                        // spawn time. It is rotated, then normalized to unit length.
                        Vector2 movement = Vector2.Subtract(playerShip.worldPosition,
                            asteroid.GetWorldPosition());
                        movement = Vector2.Transform(movement, rot);
                        movement.Normalize();
                        asteroid.SetMovementDelta(movement);
                        asteroids.Asteroids.Add(asteroid);

                        asteroid = new Asteroid();
                        asteroid.Initialize((float)random.NextDouble(), AsteroidTypes.Small);
                        asteroid.SetWorldPosition(
                            new Vector2(128 * (j + 1),
                                -90 * (i + 1) - 15));
                        // All three share one movement vector, so they travel in parallel. They
                        // sit 15 left of, 15 above and 15 right of the cell centre.
                        asteroid.SetMovementDelta(movement);
                        asteroids.Asteroids.Add(asteroid);

                        asteroid = new Asteroid();
                        asteroid.Initialize((float)random.NextDouble(), AsteroidTypes.Small);
                        asteroid.SetWorldPosition(
                            new Vector2(128 * (j + 1) + 15,
                                -90 * (i + 1)));
                        asteroid.SetMovementDelta(movement);
                        asteroids.Asteroids.Add(asteroid);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // DrawMainGame clears again to black, so this colour shows only during a run or in
            // other run types.
            GraphicsDevice.Clear(Color.CornflowerBlue);

            switch (currentRunType)
            {
                case RunTypes.MainGame:
                    DrawMainGame(gameTime);
                    break;
                case RunTypes.Game:
                    DrawStarSwipe(gameTime);
                    break;
                default:
                    break;
            }

            base.Draw(gameTime);
        }

        #region Draw Helpers
        private void DrawStarSwipe(GameTime gameTime)
        {
            // rendering starts here:
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            background.Draw(spriteBatch);

            playerShip.Draw(gameTime, spriteBatch);

            asteroids.Draw(gameTime, spriteBatch);

            gemeralds.Draw(gameTime, spriteBatch);

            shots.Draw(spriteBatch);

            hud.Draw(spriteBatch);

            spriteBatch.End();
        }

        private void DrawMainGame(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);
            // The default Begin draws in call order without sorting.
            spriteBatch.Begin();

            switch (mainGameState)
            {
                case MainGameStates.TitleScreen:
                    titleScreen.Draw(spriteBatch);
                    break;
                case MainGameStates.PlanetScreen:
                    planetScreen.Draw(spriteBatch);
                    break;
                default:
                    break;
            } // switch(state)
            spriteBatch.End();

            base.Draw(gameTime);
        }
        #endregion

        #region IGame Members

        /// <summary>
        /// Saves the current run type and screen for Continue, then shows the title screen. Calling
        /// it again while in the menu saves the menu itself, so Continue then stays on the title
        /// screen.
        /// </summary>
        public void ShowMenuScreen()
        {
            previousRunType = currentRunType;
            prevMainGameState = mainGameState;
            mainGameState = MainGameStates.TitleScreen;
            currentRunType = RunTypes.MainGame;
        }

        public void Run()
        {
            // base.Run starts the game loop and returns only when the game exits.
            base.Run();
        }

        public void EndRun()
        {
            // The score is stored as a long, which SetGameConditions unboxes for the next run.
            if (dataDictionary.ContainsKey(TData.score))
            {
                dataDictionary[TData.score] = playerShip.Score;
            }
            else
            {
                dataDictionary.Add(TData.score, playerShip.Score);
            }
            // The screen is left as it was, so after EndGame this shows the planet screen.
            currentRunType = RunTypes.MainGame;
            // Forces a full garbage collection while leaving the run.
            GC.Collect();
        }

        #endregion

    }
}
