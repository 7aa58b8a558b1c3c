/*
 * Implements the player's ship as an XNA game component that registers itself as the IPlayerShip
 * service and fetches the viewport, input, shots, asteroids, gemeralds and game services in
 * Initialize. SetShipColor, Init, SetWeapons and SetTimer configure it, and Update relies on the
 * state they set. In game mode, each Update reads the keyboard to move and fire, clamps the ship
 * into the world, and tests it against asteroids and gemeralds. It then advances shield, weapon
 * power, shot cooldowns and the countdown timer, ending the game when shields drop below zero or
 * time runs out. The Update*PowerAllocation methods turn a split of a 100-unit power grid into
 * recharge rates, engine speed and timer speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using StarSwipeLibrary;

namespace StarSwipe
{
    public class PlayerShip : GameComponent, IPlayerShip
    {
        #region Constants
        /// <summary>
        /// Base speed in world units per second, scaled by enginePower and frame time for steering
        /// and doubled for the knock-back after an asteroid hit.
        /// </summary>
        private const float ShipMoveSpeed = 300f;
        #endregion

        #region Fields
        private InputHandler input;
        private Texture2D shipTexture;

        /// <summary>
        /// Center of the ship in world coordinates; Update clamps it so the shield stays inside a
        /// 2560 by 720 area.
        /// </summary>
        public Vector2 worldPosition;

        /// <summary>
        /// Position saved before this frame's keyboard movement, restored when the ship strikes a
        /// large asteroid so it is pushed back out rather than left overlapping.
        /// </summary>
        public Vector2 oldWorldPosition;
        /// <summary>
        /// Same as worldPosition except X is shifted by the viewport's scroll offset; Draw uses it
        /// as the sprite center.
        /// </summary>
        public Vector2 screenPosition;

        /// <summary>
        /// Shield-sized box centered on worldPosition, the cheap first test against asteroids and
        /// gemeralds before any pixel check.
        /// </summary>
        private Rectangle worldRectangle;
        private Rectangle localRectangle;

        float rotation;

        public ShipTypes shipType;
        public ShotTypes currentShotType;
        public ShipColors shipColor;
        Color color;

        private Rectangle shipOutlineSourceRectangle;
        private Rectangle shipColorSourceRectangle;
        private Rectangle shipShieldSourceRectangle;

        private float outlineScale;
        private float colorScale;
        private float shieldScale;

        int shipDrawHeight;
        int shipDrawWidth;

        int shieldDrawHeight;
        int shieldDrawWidth;

        Vector2 shipOulineCenter;
        Vector2 shipColorCenter;
        Vector2 shipShieldCenter;

        /// <summary>
        /// Holds the pixels of the outline region, not the tinted color layer; Init fills it once
        /// and Update passes it to the per-pixel asteroid test.
        /// </summary>
        private Color[] shipColorData;

        float timerStart;
        float timerCurrent;
        /// <summary>
        /// Multiplier on how fast the countdown runs; UpdateEnginePowerAllocation replaces
        /// timerDecreaseRate, and the default is the baseline it divides.
        /// </summary>
        float timerDecreaseRateDefault = 1f;
        float timerDecreaseRate = 1f;

        /// <summary>
        /// Drops by asteroid damage and refills toward shieldMax each frame; below zero it ends the
        /// game.
        /// </summary>
        float shieldPower;
        float shieldMax;
        /// <summary>
        /// Drains by each shot's power cost and refills at weaponPowerRecharge per second up to
        /// weaponMax; a weapon fires only if enough remains.
        /// </summary>
        float weaponPower;

        float weaponMax;

        /// <summary>
        /// weaponPower as a fraction of weaponMax (0 to 1), exposed through WeaponFloat.
        /// </summary>
        float weaponFloat;
        float weaponPowerRecharge;
        float weaponPowerRechargeDefault;

        private IViewport2D viewport;
        IShots shots;
        IGame game;

        float bulletDelay;
        float missileDelay;
        float laserDelay;
        float shieldDelay;
        /// <summary>
        /// Both arrays have three slots indexed by a shot type's integer value, so all weapons of
        /// one type share a single cooldown.
        /// </summary>
        float[] shotdelay;
        bool[] canShoot;

        private bool showShield;

        /// <summary>
        /// Total power (100) split among shield, weapons and engine; nominalAllocation is one
        /// third, the share that gives a ratio of 1 in the allocation methods.
        /// </summary>
        float powerGrid;
        
        float nominalAllocation;

        float shieldRechargeDefault = 10f;
        float shieldRechargeRate = 10f;
        float shieldPowerAllocation;
        float weaponPowerAllocation;
        float enginePowerAllocation;

        float shieldPowerBoost;
        float weaponPowerBoost;
        float enginePowerBoost;

        /// <summary>
        /// Set only by UpdateEnginePowerAllocation; until that runs it stays 0 and the arrow keys
        /// do not move the ship.
        /// </summary>
        float enginePower;

        /// <summary>
        /// Index of the weapon that fires next; firing steps through weaponTypes in order and wraps
        /// to 0.
        /// </summary>
        int nextWeapon;
        
        Vector2[] weaponLocations;
        ShotTypes[] weaponTypes;

        /// <summary>
        /// Number of mounted weapons of each type, used to shorten that type's cooldown so several
        /// of one kind fire faster together.
        /// </summary>
        float numGuns;
        float numLasers;
        float numMissiles;

        int gemeraldsCollected;
        IAsteroids asteroids;
        IGemeralds gemeralds;

        float shieldStrength;
        float timerFloat;

        long score;
        #endregion

        #region Initialization
        public PlayerShip(Game game)
            : base(game)
        {
            worldPosition = new Vector2();
            oldWorldPosition = worldPosition;
            // Registering in the constructor makes the ship available to other components before
            // any of them run Initialize.
            game.Services.AddService(typeof(IPlayerShip), this);
        }

        /// <summary>
        /// timerStart is kept as the divisor for TimerFloat, so the fraction starts at 1 and falls
        /// toward 0.
        /// </summary>
        public void SetTimer(float time)
        {
            timerCurrent = timerStart = time;
        }

        /// <summary>
        /// Maps the ship color choice to the XNA tint used for the color layer in Draw; a value
        /// outside the five listed leaves the previous tint.
        /// </summary>
        public void SetShipColor(ShipColors cr)
        {
            shipColor = cr;

            if (shipColor == ShipColors.Red)
            {
                color = Color.Red;
            }
            else if (shipColor == ShipColors.Blue)
            {
                color = Color.Blue;
            }
            else if (shipColor == ShipColors.Gold)
            {
                color = Color.Gold;
            }
            else if (shipColor == ShipColors.Green)
            {
                color = Color.Green;
            }
            else if (shipColor == ShipColors.Purple)
            {
                color = Color.Purple;
            }
        }

        public override void Initialize()
        {
            // The input service is registered under IInputHandler but cast to the concrete
            // InputHandler, so the registered object must be that class.
            viewport = (IViewport2D)Game.Services.GetService(typeof(IViewport2D));
            input = (InputHandler)Game.Services.GetService(typeof(IInputHandler));
            shots = (IShots)Game.Services.GetService(typeof(IShots));
            asteroids = (IAsteroids)Game.Services.GetService(typeof(IAsteroids));
            gemeralds = (IGemeralds)Game.Services.GetService(typeof(IGemeralds));
            game = (IGame)Game.Services.GetService(typeof(IGame));
            
            base.Initialize();
        }

        /// <summary>
        /// Loads the texture and sizes for the current shipType and resets power, shields and
        /// counters, so shipType must be set first.
        /// </summary>
        public void Init()
        {
            rotation = 0;

            switch (shipType)
            {
                // Each ship type reads its outline, color and shield sprites from one texture;
                // each center is about half its source rectangle, so sprites rotate and scale
                // about their middle.
                case ShipTypes.Robin:
                    shipTexture = Game.Content.Load<Texture2D>(@"Textures\Ships\Robin");

                    shipOutlineSourceRectangle = new Rectangle(22, 22, 206, 256);
                    shipOulineCenter = new Vector2(103, 128);

                    shipColorSourceRectangle = new Rectangle(247, 47, 206, 256);
                    shipColorCenter = new Vector2(103, 128);

                    shipShieldSourceRectangle = new Rectangle(500, 25, 300, 340);
                    shipShieldCenter = new Vector2(150, 150);

                    // Larger ship types get a larger scale, higher shield and weapon capacity and
                    // faster recharge: Robin 100 shield at 10 per second, Kestrel 250 at 25 per
                    // second.
                    outlineScale = .3f * GlobalDefs.PlayerShipSizeModifier;
                    colorScale = .3f * GlobalDefs.PlayerShipSizeModifier;
                    shieldScale = .3f * GlobalDefs.PlayerShipSizeModifier;

                    shieldRechargeDefault = 10;
                    shieldMax = 100;
                    weaponPowerRechargeDefault = 2;
                    weaponMax = 10;

                    break;

                case ShipTypes.Sparrow:
                    shipTexture = Game.Content.Load<Texture2D>(@"Textures\Ships\Sparrow");

                    shipOutlineSourceRectangle = new Rectangle(47, 25, 231, 378);
                    shipOulineCenter = new Vector2(115, 189);

                    shipColorSourceRectangle = new Rectangle(296, 25, 231, 378);
                    shipColorCenter = new Vector2(115, 189);

                    shipShieldSourceRectangle = new Rectangle(550, 25, 275, 500);
                    shipShieldCenter = new Vector2(137, 250);

                    outlineScale = .4f * GlobalDefs.PlayerShipSizeModifier;
                    colorScale = .4f * GlobalDefs.PlayerShipSizeModifier;
                    shieldScale = .4f * GlobalDefs.PlayerShipSizeModifier;

                    shieldRechargeDefault = 15;
                    shieldMax = 150;

                    weaponPowerRechargeDefault = 3;
                    weaponMax = 15;

                    break;

                case ShipTypes.Hawk:
                    shipTexture = Game.Content.Load<Texture2D>(@"Textures\Ships\Hawk");

                    shipOutlineSourceRectangle = new Rectangle(22, 22, 380, 478);
                    shipOulineCenter = new Vector2(190, 239);

                    shipColorSourceRectangle = new Rectangle(472, 22, 380, 478);
                    shipColorCenter = new Vector2(190, 239);

                    shipShieldSourceRectangle = new Rectangle(25, 525, 255, 320);
                    shipShieldCenter = new Vector2(127, 160);

                    outlineScale = .5f * GlobalDefs.PlayerShipSizeModifier;
                    colorScale = .5f * GlobalDefs.PlayerShipSizeModifier;
                    // Hawk's shield uses scale 1 while its outline uses 0.5, so its shield draws
                    // noticeably larger relative to the hull.
                    shieldScale = 1f * GlobalDefs.PlayerShipSizeModifier;

                    shieldRechargeDefault = 20;
                    shieldMax = 200;

                    weaponPowerRechargeDefault = 4;
                    weaponMax = 20;

                    break;
                case ShipTypes.Kestrel:
                    shipTexture = Game.Content.Load<Texture2D>(@"Textures\Ships\Kestrel");

                    shipOutlineSourceRectangle = new Rectangle(12, 12, 350, 425);
                    shipOulineCenter = new Vector2(175, 212);

                    shipColorSourceRectangle = new Rectangle(372, 12, 350, 425);
                    shipColorCenter = new Vector2(175, 212);

                    shipShieldSourceRectangle = new Rectangle(135, 465, 405, 480);
                    shipShieldCenter = new Vector2(202, 240);

                    outlineScale = .65f * GlobalDefs.PlayerShipSizeModifier;
                    colorScale = .65f * GlobalDefs.PlayerShipSizeModifier;
                    shieldScale = .65f * GlobalDefs.PlayerShipSizeModifier;

                    shieldRechargeDefault = 25;
                    shieldMax = 250;

                    weaponPowerRechargeDefault = 5;
                    weaponMax = 25;

                    break;
            }

            powerGrid = 100;
            // 100 / 3 gives about 33.33 per system, the baseline every allocation ratio is
            // measured against.
            nominalAllocation = powerGrid / 3;

            shieldPowerAllocation = nominalAllocation;
            weaponPowerAllocation = nominalAllocation;
            enginePowerAllocation = nominalAllocation;

            // Copies only the outline rectangle out of the texture, row by row, so the array is
            // exactly Width times Height (206 × 256 for Robin).
            shipColorData = new Color[shipOutlineSourceRectangle.Width * shipOutlineSourceRectangle.Height];
            shipTexture.GetData<Color>(0, shipOutlineSourceRectangle,
                              shipColorData, 0, shipColorData.Length);
            // Robin at a size modifier of 1: outline 0.3 × 256 = 76 high and 0.3 × 206 = 61 wide,
            // shield 0.3 × 340 = 102 by 90; the casts truncate.
            shipDrawHeight = (int)(outlineScale * shipOutlineSourceRectangle.Height);
            shipDrawWidth = (int)(outlineScale * shipOutlineSourceRectangle.Width);

            shieldDrawHeight = (int)(shieldScale * shipShieldSourceRectangle.Height);
            shieldDrawWidth = (int)(shieldScale * shipShieldSourceRectangle.Width);

            

            // Base cooldowns per shot type in seconds; HandleInput divides each by the number of
            // weapons of that type.
            bulletDelay = .1f * GlobalDefs.ShotSpacingModifier;
            laserDelay = .25f * GlobalDefs.ShotSpacingModifier;
            missileDelay = .5f * GlobalDefs.ShotSpacingModifier;

            // Only the size is set here; Update moves X and Y each frame to center the box on the
            // ship.
            worldRectangle = new Rectangle(
                    0, 0,
                    shieldDrawWidth, shieldDrawHeight);

            // Unscaled shield source size, the local box fed with the shield transform to the
            // bounding-rectangle helper.
            localRectangle = new Rectangle(
                0, 0,
                shipShieldSourceRectangle.Width, shipShieldSourceRectangle.Height);

            // Every run starts with full shields and weapon power and the default recharge rates,
            // undoing changes from earlier allocation calls.
            shieldPower = shieldMax;
            shieldStrength = 1f;
            weaponPower = weaponMax;
            weaponFloat = 1;
            weaponPowerRecharge = weaponPowerRechargeDefault;
            shieldRechargeRate = shieldRechargeDefault;

            gemeraldsCollected = 0;
        }

        /// <summary>
        /// Stores the weapon list, resets firing state and gives each weapon a horizontal offset
        /// from the ship center where its shots spawn. HandleInput indexes this list, so it must
        /// hold at least one entry before play.
        /// </summary>
        public void SetWeapons(ShotTypes[] types)
        {
            weaponTypes = types;
            weaponLocations = new Vector2[types.Length];
            nextWeapon = 0;
            
            // All three types start ready with no pending cooldown.
            shotdelay = new float[3];
            
            canShoot = new bool[3];
            canShoot[0] = true;
            canShoot[1] = true;
            canShoot[2] = true;
            shotdelay[0] = 0;
            shotdelay[1] = 0;
            shotdelay[2] = 0;

            //count the number of different weapons for delay calculations
            numGuns = 0;
            numLasers = 0;
            numMissiles = 0;

            for (int i = 0; i < types.Length; i++)
            {
                if (types[i] == ShotTypes.Bullet)
                {
                    numGuns++;
                }
                else if (types[i] == ShotTypes.Laser)
                {
                    numLasers++;
                }
                else if (types[i] == ShotTypes.Missile)
                {
                    numMissiles++;
                }
            }

            //set weapon locations with even weapon spacing.  Split up for odd numbers so gun with odd number of guns

            //is in the middle - only stack weapons once there are odd numbers of guns, ie 2 + 2 + 3
            if (weaponLocations.Length % 2 == 1)
            {
                // Odd counts put one weapon in the center and pairs at ±10 and ±20; beyond five,
                // slots repeat from the start, so seven weapons give 0, -10, 10, -20, 20, 0, -10.
                weaponLocations[0] = Vector2.Zero;
                
                if (weaponLocations.Length > 1)
                {
                    weaponLocations[1] = new Vector2(-10, 0);
                    weaponLocations[2] = new Vector2(10, 0);
                }
                if (weaponLocations.Length > 3)
                {
                    weaponLocations[3] = new Vector2(-20, 0);
                    weaponLocations[4] = new Vector2(20, 0);
                }
                if (weaponLocations.Length > 5)
                {
                    for (int i = 0; i < weaponLocations.Length - 5; i++)
                    {
                        weaponLocations[i + 5] = weaponLocations[i];
                    }
                }
            }
            //for even lengths, firsts one is not in center, but offset - 2 + 2 + 2
            else if (weaponLocations.Length % 2 == 0)
            {
                // Even counts have no center weapon: pairs at ±10 then ±20, and beyond four they
                // repeat, so six weapons give -10, 10, -20, 20, -10, 10.
                if (weaponLocations.Length > 0)
                {
                    weaponLocations[0] = new Vector2(-10, 0);
                    weaponLocations[1] = new Vector2(10, 0);
                }
                if (weaponLocations.Length > 2)
                {
                    weaponLocations[2] = new Vector2(-20, 0);
                    weaponLocations[3] = new Vector2(20, 0);
                }
                if (weaponLocations.Length > 4)
                {
                    for (int i = 0; i < weaponLocations.Length - 4; i++)
                    {
                        weaponLocations[i + 4] = weaponLocations[i];
                    }
                }
            }


        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Does nothing beyond the base update unless the game is in game mode; input is read even
        /// while paused so P can still reach game.Pause, but the rest runs only while the game is
        /// running.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (game.CurrentRunType == RunTypes.Game)
            {
                HandleInput(gameTime);

                if (game.Running)
                {
                    // Clamping to half the shield size keeps the whole shield inside the 2560 by
                    // 720 world; e.g. a 90-wide shield keeps X between 45 and 2515.
                    worldPosition.X = MathHelper.Clamp(worldPosition.X, (shieldDrawWidth / 2), 2560 - shieldDrawWidth / 2);
                    worldPosition.Y = MathHelper.Clamp(worldPosition.Y, (shieldDrawHeight / 2), 720 - shieldDrawHeight / 2);

                    screenPosition = worldPosition;

                    screenPosition.X -= viewport.ScreenOffset;

                    // Integer casts of the center truncate, so the box can sit up to one unit off
                    // the exact position.
                    worldRectangle.X = (int)worldPosition.X - worldRectangle.Width / 2;
                    worldRectangle.Y = (int)worldPosition.Y - worldRectangle.Height / 2;

                    // Each matrix moves a sprite's center to the origin, scales it, then moves it
                    // to the ship's world position, mapping texture pixels into world space.
                    Matrix shieldTransformMatrix = Matrix.CreateTranslation(new Vector3(-shipShieldCenter, 0)) *
                                        Matrix.CreateScale(shieldScale) *
                                        Matrix.CreateTranslation(new Vector3(worldPosition, 0));

                    Utility.CalculateBoundingRectangle(localRectangle, shieldTransformMatrix);

                    Matrix outlineTransformMatrix = Matrix.CreateTranslation(new Vector3(-shipOulineCenter, 0)) *
                        Matrix.CreateScale(outlineScale) *
                        Matrix.CreateTranslation(new Vector3(worldPosition, 0));

                    // Every asteroid whose box overlaps the ship's box gets an exact pixel test
                    // using the outline pixels against the asteroid's texture and transform.
                    for (int i = 0; i < asteroids.Asteroids.Count; i++)
                    {
                        if (worldRectangle.Intersects(asteroids.Asteroids[i].transformedWorldRectangle))
                        {
                            bool intersects = false;

                            intersects = Utility.IntersectPixels(outlineTransformMatrix,
                                shipOutlineSourceRectangle.Width,
                                shipOutlineSourceRectangle.Height, shipColorData,
                                asteroids.Asteroids[i].TransformMatrix,
                                asteroids.Asteroids[i].TextureRectangle.Width,
                                asteroids.Asteroids[i].TextureRectangle.Height, asteroids.Asteroids[i].Texture);

                            if (intersects)
                            {
                                game.Sound.Play(@"shipHit");

                                // Large asteroids that are not freshly spawned push the ship back:
                                // position resets to before this frame's move, both shield and
                                // asteroid take the asteroid's ShieldDamage, and the shield shows
                                // for one second.
                                if (!(asteroids.Asteroids[i].type == AsteroidTypes.Small) && !asteroids.Asteroids[i].Spawned)
                                {
                                    worldPosition = oldWorldPosition;
                                    showShield = true;
                                    shieldDelay = 1;

                                    shieldPower -= asteroids.Asteroids[i].ShieldDamage;
                                    asteroids.Asteroids[i].Damage(asteroids.Asteroids[i].ShieldDamage);

                                    // Moves the ship directly away from the asteroid's center by
                                    // twice a frame's movement; at 60 frames per second that is
                                    // 1/60 × 300 × 2 = 10 units.
                                    Vector2 delta = Vector2.Subtract(asteroids.Asteroids[i].GetWorldPosition(), worldPosition);
                                    delta.Normalize();
                                    worldPosition -= delta * (float)gameTime.ElapsedGameTime.TotalSeconds * ShipMoveSpeed * 2;
                                }
                                else
                                {
                                    // Small or spawned asteroids do not bounce the ship; they are
                                    // destroyed, still cost ShieldDamage, and show the shield for
                                    // half a second.
                                    showShield = true;
                                    shieldDelay = .5f;
                                    shieldPower -= asteroids.Asteroids[i].ShieldDamage;
                                    asteroids.Asteroids[i].Destroy();
                                }
                            }
                        }
                    }

                    // The break means at most one gemerald is collected per frame; others touching
                    // the ship are picked up on later frames.
                    for (int i = 0; i < gemeralds.Gemeralds.Count; i++)
                    {
                        if (worldRectangle.Intersects(gemeralds.Gemeralds[i].WorldRectangle))
                        {
                            game.Sound.Play(@"coin");
                            gemeraldsCollected += gemeralds.Gemeralds[i].Value;
                            gemeralds.Gemeralds[i].Collected = true;
                            AddScore(gemeralds.Gemeralds[i].ScoreValue);
                            break;
                        }
                    }

                    // The game ends only when shields are strictly negative; exactly 0 survives
                    // and begins recharging this frame.
                    if (shieldPower < 0)
                    {
                        game.EndGame(true);
                    }
                    else
                    {
                        // Recharge scales with frame time: Robin at 10 per second regains 1 point
                        // in 0.1 seconds, never above shieldMax.
                        shieldPower = MathHelper.Clamp(shieldPower + shieldRechargeRate * (float)gameTime.ElapsedGameTime.TotalSeconds, 0, shieldMax);
                        shieldStrength = shieldPower / shieldMax;
                    }
                    
                    // Counts down each type's cooldown and re-enables that type once it reaches
                    // zero or less.
                    for (int weaponCounter = 0; weaponCounter < 3; weaponCounter++)
                    {
                        if (!canShoot[weaponCounter])
                        {
                            shotdelay[weaponCounter] -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                            if (shotdelay[weaponCounter] <= 0)
                            {
                                canShoot[weaponCounter] = true;
                            }
                        }
                    }

                    // The shield stays visible for the delay set by the last hit; a new hit
                    // restarts the countdown.
                    if (showShield)
                    {
                        shieldDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (shieldDelay <= 0)
                        {
                            showShield = false;
                        }
                    }

                    // Refills weapon power like the shield, clamped to 0 to weaponMax, and updates
                    // the fraction shown by WeaponFloat.
                    weaponPower = MathHelper.Clamp(weaponPower + weaponPowerRecharge * (float)gameTime.ElapsedGameTime.TotalSeconds, 0, weaponMax);
                    weaponFloat = weaponPower / weaponMax;

                    // With rate 1 and modifier 1, the timer falls one unit per second; at rate 2 a
                    // 60-unit timer lasts 30 seconds. Reaching zero or less ends the game with
                    // false, unlike the shield loss.
                    timerCurrent -= (float)gameTime.ElapsedGameTime.TotalSeconds * timerDecreaseRate * GlobalDefs.TimerDecreaseModifier;
                    timerFloat = timerCurrent / timerStart;

                    if (timerCurrent <= 0)
                    {
                        game.EndGame(false);
                    }
                }

                base.Update(gameTime);
            }
            else
            {
                base.Update(gameTime);
            }
        }
        

        /// <summary>
        /// Handles the pause key, then, only while running, saves the old position, steers the ship
        /// and fires the next weapon in rotation when Space is held.
        /// </summary>
        private void HandleInput(GameTime gameTime)
        {
            if (input.WasKeyPressed(Keys.P))
            {
                game.Pause();
            }

            if (game.Running)
            {
                // Saved before any movement so a collision later in Update can undo exactly this
                // frame's steering.
                oldWorldPosition = worldPosition;

                //Move Right/Left
                if (input.KeyboardState.IsKeyDown(Keys.Left))
                {
                    // Frame-time scaling keeps speed independent of frame rate: at enginePower 1
                    // and 60 frames per second the ship moves 5 units per frame.
                    worldPosition.X -= (float)gameTime.ElapsedGameTime.TotalSeconds * ShipMoveSpeed * enginePower;
                }

                if (input.KeyboardState.IsKeyDown(Keys.Right))
                {
                    worldPosition.X += (float)gameTime.ElapsedGameTime.TotalSeconds * ShipMoveSpeed * enginePower;
                }
            
                //Move Up/Down - move up a bit slower
                if (input.KeyboardState.IsKeyDown(Keys.Up))
                {
                    // Vertical speed is asymmetric: up uses 0.75 and down 1.25 of the base, so
                    // 3.75 and 6.25 units per frame under the same conditions.
                    worldPosition.Y -= (float)(gameTime.ElapsedGameTime.TotalSeconds * ShipMoveSpeed * enginePower * .75);
                }

                if (input.KeyboardState.IsKeyDown(Keys.Down))
                {
                    worldPosition.Y += (float)(gameTime.ElapsedGameTime.TotalSeconds * ShipMoveSpeed * enginePower * 1.25);
                }

                //if we can currently shoot the next gun in the list
                if (canShoot[(int)weaponTypes[nextWeapon]])
                {
                    //if spacebar is pressed
                    if(input.KeyboardState.IsKeyDown(Keys.Space))
                    {
                        // Firing waits for the next weapon's type to be off cooldown and for
                        // enough weapon power; the cost is taken here, so without power nothing
                        // fires and nextWeapon does not advance.
                        bool canFire = false;
                        //check to see if we have the power to fire the gun
                        switch (weaponTypes[nextWeapon])
                        {
                            case ShotTypes.Bullet:
                                if (weaponPower >= GlobalDefs.bulletPowerCost)
                                {
                                    weaponPower -= GlobalDefs.bulletPowerCost;
                                    canFire = true;
                                }
                                break;
                            
                            case ShotTypes.Laser:
                                if (weaponPower >= GlobalDefs.laserPowerCost)
                                {
                                    weaponPower -= GlobalDefs.laserPowerCost;
                                    canFire = true;
                                }
                                break;
                            
                            case ShotTypes.Missile:
                                if (weaponPower >= GlobalDefs.misilePowerCost)
                                {
                                    weaponPower -= GlobalDefs.misilePowerCost;
                                    canFire = true;
                                }
                                break;
                            
                            default:
                                break;
                        }

                        //fired
                        if (canFire == true)
                        {
                            // The shots service reads CurrentShotType during Shoot, so it is set
                            // first; the shot spawns at the ship center plus this weapon's offset.
                            shots.CurrentShotType = (int)weaponTypes[nextWeapon];
                            shots.Shoot(worldPosition + weaponLocations[nextWeapon]);

                            canShoot[(int)weaponTypes[nextWeapon]] = false;

                            switch (shots.CurrentShotType)
                            {
                                case (int)ShotTypes.Bullet:
                                    // Cooldown is divided by the count of that type: with a shot
                                    // spacing modifier of 1 and two guns, 0.1 / 2 = 0.05 seconds.
                                    shotdelay[(int)weaponTypes[nextWeapon]] = bulletDelay / (numGuns > 0 ? numGuns : 1);
                                    break;
                                
                                case (int)ShotTypes.Laser:
                                    shotdelay[(int)weaponTypes[nextWeapon]] = laserDelay / (numLasers > 0 ? numLasers : 1);
                                    break;
                                
                                case (int)ShotTypes.Missile:
                                    shotdelay[(int)weaponTypes[nextWeapon]] = missileDelay / (numMissiles > 0 ? numMissiles : 1);
                                    break;
                                
                                default:
                                    break;
                            }

                            // Advancing only after a shot keeps the rotation order fixed; a weapon
                            // blocked by cooldown or power holds up all firing until it can shoot.
                            nextWeapon++;
                            if (nextWeapon >= weaponLocations.Length)
                            {
                                nextWeapon = 0;
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Recharge scales with the shield's share of the grid relative to a third: allocation 50
        /// with no boost gives 50 / 33.33 = 1.5, so Robin recharges at 15 per second.
        /// </summary>
        public void UpdateShieldPowerAllocation(float newAllocation, float newShieldBoost)
        {
            shieldPowerBoost = newShieldBoost;
            shieldPowerAllocation = newAllocation;

            float ratio = (shieldPowerAllocation + shieldPowerBoost) / nominalAllocation;

            shieldRechargeRate = shieldRechargeDefault * ratio;
        }

        /// <summary>
        /// Same scaling for weapon power: Robin at allocation 50 refills 2 × 1.5 = 3 units per
        /// second.
        /// </summary>
        public void UpdateWeaponPowerAllocation(float newAllocation, float newWeaponBoost)
        {
            weaponPowerBoost = newWeaponBoost;
            weaponPowerAllocation = newAllocation;

            float ratio = (weaponPowerAllocation + weaponPowerBoost) / nominalAllocation;

            weaponPowerRecharge = weaponPowerRechargeDefault * ratio;
        }

        public void UpdateEnginePowerAllocation(float newAllocation, float newEnginePowerBoost)
        {
            enginePowerAllocation = newAllocation;
            enginePowerBoost = newEnginePowerBoost;

            // Inverse ratio (nominal over actual), used only to set the timer speed below; at
            // allocation 50 it is about 0.667.
            float ratio = nominalAllocation / (enginePowerAllocation + enginePowerBoost);
            
            // Speed rises half as fast as the allocation: at the nominal share enginePower is 1,
            // at 50 it is 0.5 + 1.5 / 2 = 1.25, and at 0 it is 0.5.
            enginePower = .5f + (enginePowerAllocation + enginePowerBoost) / nominalAllocation / 2;

            // More engine power makes the timer run faster: at allocation 50, (0.667 + 1) / 2 =
            // 0.833 gives rate 1.2. At 0 the ratio is infinite, so the rate clamps to 0.5.
            timerDecreaseRate = MathHelper.Clamp(timerDecreaseRateDefault / ((ratio + 1) / 2), .5f, 2f);
        }
        
        /// <summary>
        /// Draws only in game mode; outline and color layers share one destination so the tint sits
        /// over the outline.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (game.CurrentRunType == RunTypes.Game)
            {
                // The destination is centered on screenPosition because the origin is the sprite's
                // center in source pixels; the outline draws untinted at layer depth 0.5, the
                // color layer with the ship tint at 0.6.
                spriteBatch.Draw(shipTexture, new Rectangle((int)screenPosition.X, (int)screenPosition.Y, shipDrawWidth, shipDrawHeight),
                    shipOutlineSourceRectangle, Color.White, rotation, shipOulineCenter, SpriteEffects.None, .5f);
                spriteBatch.Draw(shipTexture, new Rectangle((int)screenPosition.X, (int)screenPosition.Y, shipDrawWidth, shipDrawHeight),
                    shipColorSourceRectangle, color, rotation, shipColorCenter, SpriteEffects.None, .6f);

                if (showShield)
                {
                    // The shield uses its own size and center so it surrounds the hull; it appears
                    // only while showShield is set after a hit.
                    spriteBatch.Draw(shipTexture, new Rectangle((int)screenPosition.X, (int)screenPosition.Y, shieldDrawWidth, shieldDrawHeight),
                        shipShieldSourceRectangle, Color.White, rotation, shipShieldCenter, SpriteEffects.None, .4f);
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the world position, not the scrolled screen position.
        /// </summary>
        public Vector2 Location
        {
            get { return worldPosition; }
        }

        /// <summary>
        /// Shield power as a fraction of shieldMax, from 0 to 1; it stays unchanged on the frame
        /// the shield goes negative.
        /// </summary>
        public float ShieldStrength
        {
            get { return shieldStrength; }
        }

        /// <summary>
        /// Remaining time as a fraction of the value given to SetTimer.
        /// </summary>
        public float TimerFloat
        {
            get { return timerFloat; }
        }

        public float WeaponFloat
        {
            get { return weaponFloat; }
        }

        /// <summary>
        /// Collecting gemeralds adds their score value through AddScore; the setter replaces the
        /// total directly.
        /// </summary>
        public long Score
        {
            get { return score; }
            set { score = value; }
        }

        public void AddScore(int toAdd)
        {
            score += toAdd;
        }

        public void AddScore(long toAdd)
        {
            score += toAdd;
        }

        /// <summary>
        /// Fixed at 100 by Init; the three allocations are meant to be compared against it.
        /// </summary>
        public float PowerGrid
        {
            get { return powerGrid; }
        }

        public float EnginePowerAllocation
        {
            get { return enginePowerAllocation; }
        }

        public float EnginePowerBoost
        {
            get { return enginePowerBoost; }
        }

        public float ShieldPowerAllocation
        {
            get { return shieldPowerAllocation; }
        }

        public float ShieldPowerBoost
        {
            get { return shieldPowerBoost; }
        }

        public float WeaponPowerAllocation
        {
            get { return weaponPowerAllocation; }
        }

        public float WeaponPowerBoost
        {
            get { return weaponPowerBoost; }
        }

        /// <summary>
        /// Sum of the Value of every gemerald picked up since the last Init.
        /// </summary>
        public int GemeraldsCollected
        {
            get { return gemeraldsCollected; }
        }
    }
}
