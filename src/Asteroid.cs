using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;

namespace StarSwipe
{
    /// <summary>
    /// This is the class for setting and displaying asteroid 
    /// components. 
    /// </summary>
    public class Asteroid
    {
        #region Members

        private static Texture2D asteroidsTexture; 
        private static Texture2D whiteTexture;
        private Vector2 worldPosition; 
        private Vector2 screenPosition; 
        private float rotation; 
        private float rotationDelta = 0.1f; 
        private float depth; 

        // Rectangles and transform data for the asteroid.
        private Rectangle localRectangle; 
        private Vector2 localOrigin;
        public Rectangle transformedWorldRectangle;
        private Vector3 origin; 
        private float scale; 
        private float asteroidScoreModifier = 1.0f;
        private Matrix transformMatrix;
        private Vector2 movementDelta; 
        private float life; 
        private bool visible = true;

        // Asteroid health bar fields.
        private static Rectangle healthSource; 
        private static Vector2 healthOrigin;
        private Vector2 healthScale; 
        private bool showHealth; 

        // Fields to describe each specific asteroid type.
        private static Rectangle smallRectangle;
        private static Rectangle oneRectangle;
        private static Rectangle twoRectangle;
        private static Rectangle threeRectangle;
        private static Rectangle fourRectangle;
        private static Rectangle fiveRectangle;
        private static Vector2 smallOrigin;
        private static Vector2 oneOrigin;
        private static Vector2 twoOrigin; 
        private static Vector2 threeOrigin;
        private static Vector2 fourOrigin;
        private static Vector2 fiveOrigin; 
        private static float smallScale;
        private static float oneScale; 
        private static float twoScale; 
        private static float threeScale;
        private static float fourScale; 
        private static float fiveScale; 
        private static Color[] smallColorData; 
        private static Color[] oneColorData; 
        private static Color[] twoColorData; 
        private static Color[] threeColorData; 
        private static Color[] fourColorData;
        private static Color[] fiveColorData;

        private static Random random;

        // Maximum life for the different asteroid types. 
        private static float lifeMax;

        /// <summary>
        /// The type of asteroid. Small, One, Two., etc.
        /// </summary>
        public AsteroidTypes type; 

        private static StarSwipeLibrary.IViewport2D viewport;
        private bool destroyed;
        private bool spawned;

        #endregion

        #region Fields

        /// <summary>
        /// Gets the matrix for the transformation.
        /// </summary>
        public Matrix TransformMatrix
        {
            get { return transformMatrix; }
        }

        /// <summary>
        /// Gets the value of the score based on the type of asteroid 
        /// the asteroid is.
        /// </summary>
        public int ScoreValue
        {
            get
            {
                // Small asteroids ignore asteroidScoreModifier. Larger ones score 100, scaled by
                // both the global and the per-asteroid modifier. The result is truncated to an
                // integer, so 100 with a global modifier of 1.5 and an asteroid modifier of 1
                // gives 150.
                if (type == AsteroidTypes.Small)
                {
                    return (int)(25 * GlobalDefs.ScoreModifier);
                }
                else
                {
                    return (int)(100 * GlobalDefs.ScoreModifier * asteroidScoreModifier);
                }
            }
        }

        public Rectangle TextureRectangle
        {
            get
            {
                switch (type)
                {
                    case AsteroidTypes.Small:
                        return smallRectangle;
                    case AsteroidTypes.One:
                        return oneRectangle;
                    case AsteroidTypes.Two:
                        return twoRectangle;
                    case AsteroidTypes.Three:
                        return threeRectangle;
                    case AsteroidTypes.Four:
                        return fourRectangle;
                    case AsteroidTypes.Five:
                        return fiveRectangle;
                    default:
                        // An unknown type yields an empty rectangle, and the Texture property
                        // returns an empty array for the same case, rather than throwing.
                        return new Rectangle();
                }
            }  
        }

        /// <summary>
        /// A getter for the Asteroid specific textrue.
        /// </summary>
        public Color[] Texture
        {
            get
            {
                switch(type)
                {
                    case AsteroidTypes.Small:
                        return smallColorData;

                    case AsteroidTypes.One:
                        return oneColorData;

                    case AsteroidTypes.Two:
                        return twoColorData;

                    case AsteroidTypes.Three:
                        return threeColorData;

                    case AsteroidTypes.Four:
                        return fourColorData;

                    case AsteroidTypes.Five:
                        return fiveColorData;

                    default:
                        return new Color[]{};
                }
            }
        }

        #endregion

        /// <summary>
        /// This method loads the texture and initializes
        /// the data for each asteroid type. 
        /// </summary>
        /// <param name="view">The view of the game.</param>
        /// <param name="tex">The asteroid texture.</param>
        /// <param name="whiteTex">The white texture used for the health bars.</param>
        public static void Load(StarSwipeLibrary.IViewport2D view, Texture2D tex,
            Texture2D whiteTex)
        {
            // All asteroid state set up here is static and shared. Load must run once before any
            // Initialize, Update or Draw, or the random generator, the viewport and the source
            // rectangles are unset.
            viewport = view;
            asteroidsTexture = tex; 
            whiteTexture = whiteTex;
            random = new Random();

            ///For an aseroid of type small. 
            smallRectangle = new Rectangle(497, 22, 156, 156);

            // Each origin is roughly half its rectangle's size, so rotation and scaling happen
            // about the sprite's center. For example, the small sprite is 156 wide, so its origin
            // is 78.
            smallOrigin = new Vector2(78, 78);
            // Per-type scales are multiplied by the global size modifier once, at load time.
            // Changing that modifier later has no effect until Load runs again.
            smallScale = 0.2f * GlobalDefs.AsteroidSizeModifier;
            // The pixel array is sized width times height of the source rectangle, because GetData
            // reads exactly that rectangle. For the small type that is 156 by 156, or 24336
            // colors. These arrays are returned by Texture for per-pixel collision.
            smallColorData = new Color[smallRectangle.Width * smallRectangle.Height];
            asteroidsTexture.GetData<Color>(0, smallRectangle, smallColorData,
                0, smallColorData.Length);

            ///For an aseroid of type one.
            oneRectangle = new Rectangle(22, 22, 456, 456);

            oneOrigin = new Vector2(228, 228);
            oneScale = 1f * GlobalDefs.AsteroidSizeModifier;
            oneColorData = new Color[oneRectangle.Width * oneRectangle.Height];
            asteroidsTexture.GetData<Color>(0, oneRectangle, oneColorData,
                0, oneColorData.Length);

            ///For an aseroid of type two.
            twoRectangle = new Rectangle(672, 22, 306, 331);

            twoOrigin = new Vector2(153, 165);
            twoScale = 1.25f * GlobalDefs.AsteroidSizeModifier;
            twoColorData = new Color[twoRectangle.Width * twoRectangle.Height];
            asteroidsTexture.GetData<Color>(0, twoRectangle, twoColorData,
                0, twoColorData.Length);

            ///For an aseroid of type three.
            threeRectangle = new Rectangle(597, 397, 281, 256);

            threeOrigin = new Vector2(140, 128);
            threeScale = 1.4f * GlobalDefs.AsteroidSizeModifier;
            threeColorData = new Color[threeRectangle.Width * threeRectangle.Height];
            asteroidsTexture.GetData<Color>(0, threeRectangle, threeColorData,
                0, threeColorData.Length);

            ///For an aseroid of type four.
            fourRectangle = new Rectangle(47, 597, 431, 406);

            fourOrigin = new Vector2(215, 203);
            fourScale = 1.2f * GlobalDefs.AsteroidSizeModifier;
            fourColorData = new Color[fourRectangle.Width * fourRectangle.Height];
            asteroidsTexture.GetData<Color>(0, fourRectangle, fourColorData, 
                0, fourColorData.Length);

            ///For an aseroid of type five.
            fiveRectangle = new Rectangle(497, 697, 256, 281);

            fiveOrigin = new Vector2(128, 140);
            fiveScale = 1.4f * GlobalDefs.AsteroidSizeModifier;
            fiveColorData = new Color[fiveRectangle.Width * fiveRectangle.Height];
            asteroidsTexture.GetData<Color>(0, fiveRectangle, fiveColorData,
                0, fiveColorData.Length);

            // Set up the asteroid health bar. 
            healthSource = new Rectangle(250, 0, 20, 20);
            healthOrigin = new Vector2(10, 10);
            lifeMax = 100;
        }

        /// <summary>
        /// This method initilaizes each type of asteroid.
        /// </summary>
        /// <param name="rot">Rotation of the asteroid.</param>
        /// <param name="type">The type of asteroid has to be set.</param>
        public void Initialize(float rot, AsteroidTypes type)
        {
            this.type = type;
            rotation = rot;

            // The spin direction is chosen with even odds. Clamping the random value to 0.5 to 1
            // keeps the magnitude between 0.1 and 0.2 radians per second, so no asteroid spins too
            // slowly to notice.
            if (random.NextDouble() < .5)
            {
                rotationDelta = MathHelper.Clamp((float)random.NextDouble(), .5f, 1f) * .2f;
            }
            else
            {
                rotationDelta = MathHelper.Clamp((float)random.NextDouble(), .5f, 1f) * -.2f;
            }


            switch (this.type)
            {
                case AsteroidTypes.Small:
                    // The local rectangle starts at 0,0 with the source size. It is the
                    // untransformed box that CalculateBoundingRectangle maps into world space.
                    localRectangle = new Rectangle(0, 0, smallRectangle.Width, smallRectangle.Height);
                    scale = smallScale;
                    life = 10;
              
                    break;

                case AsteroidTypes.One:
                    localRectangle = new Rectangle(
                                              0, 
                                              0, 
                                              oneRectangle.Width, 
                                              oneRectangle.Height);
                    scale = oneScale;  
                    life = 100; 

                    break;

                case AsteroidTypes.Two:
                    localRectangle = new Rectangle(
                                              0,
                                              0,
                                              twoRectangle.Width,
                                              twoRectangle.Height);
                    scale = twoScale;
                    life = 100; 

                    break;

                case AsteroidTypes.Three:
                    localRectangle = new Rectangle(
                                              0,
                                              0,
                                              threeRectangle.Width,
                                              threeRectangle.Height);
                    scale = threeScale;
                    life = 100;

                    break;

                case AsteroidTypes.Four:
                    localRectangle = new Rectangle(
                                              0,
                                              0,
                                              fourRectangle.Width,
                                              fourRectangle.Height);
                    scale = fourScale;
                    life = 100;

                    break;

                case AsteroidTypes.Five:
                    localRectangle = new Rectangle(
                                              0,
                                              0,
                                              fiveRectangle.Width,
                                              fiveRectangle.Height);
                    scale = fiveScale;
                    life = 100;

                    break;

                default: 
                    break;
            }

            // This is only a placeholder until the first Update computes the real bounds.
            transformedWorldRectangle = new Rectangle(0, 0, 10, 10);

            switch (this.type)
            {
                case AsteroidTypes.Small:
                    origin = new Vector3(smallOrigin, 0f);
                    break;

                case AsteroidTypes.One:
                    origin = new Vector3(oneOrigin, 0f);
                    break;

                case AsteroidTypes.Two:
                    origin = new Vector3(twoOrigin, 0f);
                    break;

                case AsteroidTypes.Three:
                    origin = new Vector3(threeOrigin, 0f);
                    break;

                case AsteroidTypes.Four:
                    origin = new Vector3(fourOrigin, 0f);
                    break;

                case AsteroidTypes.Five:
                    origin = new Vector3(fiveOrigin, 0f);
                    break;

                default:
                    origin = Vector3.Zero;
                    break;
            }

            // Built from worldPosition as it stands, so set the position before calling Initialize
            // if the first matrix matters.
            transformMatrix =
                Matrix.CreateTranslation(-origin) *
                Matrix.CreateScale(scale) *
                Matrix.CreateRotationZ(rotation) *
                Matrix.CreateTranslation(new Vector3(worldPosition, 0.0f));

            movementDelta = Vector2.Zero;
            showHealth = false;
            healthScale = new Vector2(2.5f, 0.5f);

            // Depth the asteroids.
            depth = (float)(0.85 + .01 * random.NextDouble());
        }

        /// <summary>
        /// Gets the world position of the Asteroid.
        /// </summary>
        /// <returns>The Asteroid's world position.</returns>
        public Vector2 GetWorldPosition()
        {
            return worldPosition;
        }

        /// <summary>
        /// Sets the world position of the Asteroid.
        /// </summary>
        /// <param name="pos">The Asteroid's position.</param>
        public void SetWorldPosition(Vector2 pos)
        {
            worldPosition = pos;
        }

        /// <summary>
        /// Sets the movement delta.
        /// </summary>
        /// <param name="delta">The change in movement.</param>
        public void SetMovementDelta(Vector2 delta)
        {
            movementDelta = delta;
        }

        /// <summary>
        /// Destroys the Asteroid.
        /// </summary>
        public void Destroy()
        {
            destroyed = true;
        }

        /// <summary>
        /// Takes initial damage from being shot. This method
        /// displays a health bar above bigger Asteroids. 
        /// </summary>
        /// <param name="damage">How much damage was given to the asteroid.</param>
        public void Damage(float damage)
        {
            // Only non-small root asteroids show a health bar. Small ones have 10 life and spawned
            // pieces have 25, so a bar scaled against 100 would misrepresent them.
            if (type != AsteroidTypes.Small && !spawned)
            {
                showHealth = true;
            }

            life -= damage;

            // The bar width is the remaining life over lifeMax, which is always 100. For example,
            // 100 life takes 40 damage, leaving 60, so X becomes 0.6. Once life goes negative the
            // scale goes negative too, but the asteroid is destroyed on that same call.
            healthScale.X = life / lifeMax;

            if (life <= 0)
            {
                Destroy();
            }
        }

        /// <summary>
        /// Modifies the current scale of the Asteroid.
        /// </summary>
        /// <param name="scaleModifier">The scale modifier.</param>
        public void ModifyScale(float scaleModifier)
        {
            // The change takes effect from the next Update. It does not affect the matrix or
            // bounds already computed.
            scale *= scaleModifier;
        }

        /// <summary>
        /// Sets that the Asteroid was spawned.
        /// </summary>
        public void SetSpawned()
        {
            // Call after Initialize, which sets life back to the type default. Order matters:
            // calling this first would have its 25 life overwritten.
            spawned = true;
            life = 25;
            showHealth = false;
        }

        public bool Spawned
        {
            get { return spawned; }
        }

        /// <summary>
        /// Gets the amount of shield damage for the Asteroid.
        /// Spawned asteroids do more shield damage than root 
        /// asteroids. 
        /// </summary>
        public float ShieldDamage 
        { 
            get 
            { 
                // A non-small root asteroid and a small root asteroid both deal 10 times the
                // modifier. Only spawned pieces deal 25 times the modifier.
                if (type != AsteroidTypes.Small && !spawned) 
                { 
                    return 10 * GlobalDefs.AsteroidShieldDamageModifier;
                }
                else if (spawned) 
                {
                    return 25 * GlobalDefs.AsteroidShieldDamageModifier;
                }
                else
                {
                    return 10 * GlobalDefs.AsteroidShieldDamageModifier;
                }
            }
        }

        /// <summary>
        /// Updates the Asteroid. Specifically the Asteroid's
        /// position and transform matrix. 
        /// </summary>
        /// <param name="gameTime"></param>
        /// <returns></returns>
        public short Update(GameTime gameTime)
        {
            // A destroyed asteroid skips movement and reports why it ended. 1 means a non-small
            // root asteroid, the kind that may break into pieces. 2 means a small or spawned one.
            // -1 means it left the play area, and 0 means it is still alive.
            if (destroyed) 
            { 
                // The spawned check comes first. A spawned piece of any type reports 2, so a piece
                // never spawns further pieces through this code.
                if (!spawned && type != AsteroidTypes.Small)
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
            }

            // Modify the rotation. 
            rotation += rotationDelta * (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Move the asteroids vertically.
            worldPosition.Y += GlobalDefs.VerticalMoveSpeed 
                * (float)gameTime.ElapsedGameTime.TotalSeconds;

            //Update Position
            worldPosition += (float)gameTime.ElapsedGameTime.TotalSeconds * movementDelta * 100 
                * GlobalDefs.AsteroidSpeedModifier;

            //Update Screen Position of Asteroid
            screenPosition = worldPosition;
            // Screen position is world position shifted by the viewport's horizontal scroll. Only
            // X is shifted, because the view does not scroll vertically.
            screenPosition.X -= viewport.ScreenOffset;

            // See if asteroid is visible.
            if (worldPosition.X < viewport.ScreenOffset - 175 || 
                worldPosition.X > viewport.ScreenOffset + 1355)
            {
                visible = false;
            }
            else
            {
                visible = true;
            }

            // Origin is subtracted before scaling, as in Initialize and as the sprite is drawn. The
            // bounding rectangle built from this matrix is what collision code sees.
            transformMatrix =
                Matrix.CreateTranslation(-origin) *
                Matrix.CreateScale(scale) *
                Matrix.CreateRotationZ(rotation) *
                Matrix.CreateTranslation(new Vector3(worldPosition, 0.0f));

            // Recomputed every frame after the transform, so the collision rectangle always
            // matches the current rotation, scale and position. Until the first Update it holds
            // the 10 by 10 placeholder set in Initialize.
            transformedWorldRectangle = StarSwipeLibrary.Utility.CalculateBoundingRectangle(
                    localRectangle, transformMatrix);

            if (spawned)
            {
                // Spawned pieces are removed once they leave a fixed band. That band is 0 to 2560
                // horizontally and above -100 vertically, independent of the viewport.
                if (worldPosition.X < 0 || worldPosition.X > 2560 || worldPosition.Y < -100)
                {
                    return -1;
                }
            }

            // Removes asteroids which are off the screen. 
            if (worldPosition.Y > GlobalDefs.ScreenFallOff)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Draws the Asteroid Sprites.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch">The game's spritebatch.</param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (visible)
            {
                switch (type)
                {
                    case AsteroidTypes.Small:
                        spriteBatch.Draw(asteroidsTexture, screenPosition, smallRectangle,
                                         Color.White, rotation, smallOrigin, scale,
                                         SpriteEffects.None, depth);
                        break;

                    case AsteroidTypes.One:
                        spriteBatch.Draw(asteroidsTexture, screenPosition, oneRectangle,
                                         Color.White, rotation, oneOrigin, scale,
                                         SpriteEffects.None, depth);
                        break;

                    case AsteroidTypes.Two:
                        spriteBatch.Draw(asteroidsTexture, screenPosition, twoRectangle,
                                         Color.White, rotation, twoOrigin, scale,
                                         SpriteEffects.None, depth);
                        break;

                    case AsteroidTypes.Three:
                        spriteBatch.Draw(asteroidsTexture, screenPosition, threeRectangle,
                                         Color.White, rotation, threeOrigin, scale,
                                         SpriteEffects.None, depth);
                        break;

                    case AsteroidTypes.Four:
                        spriteBatch.Draw(asteroidsTexture, screenPosition, fourRectangle,
                                         Color.White, rotation, fourOrigin, scale,
                                         SpriteEffects.None, depth);
                        break;

                    case AsteroidTypes.Five:
                        spriteBatch.Draw(asteroidsTexture, screenPosition, fiveRectangle,
                                         Color.White, rotation, fiveOrigin, scale,
                                         SpriteEffects.None, depth);
                        break;

                    default: break;
                 }

                // The bar uses no rotation and sits on the asteroid's center. It is drawn only
                // while the asteroid itself is visible.
                if (showHealth)
                {
                    spriteBatch.Draw(whiteTexture, screenPosition, healthSource, Color.Green,
                                    0, healthOrigin, healthScale,
                                    SpriteEffects.None, .849f);
                }
            }
        }
    }
}
