using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StarSwipeLibrary;

namespace StarSwipe
{
    /// <summary>
    /// Defines an power up gemerald that the player can pick up ... or not.
    /// </summary>
    public class Gemerald
    {
        /// <summary>
        /// Contains the Gemerald's type; Pink, Blue, or Gold.
        /// </summary>
        private GemeraldTypes type;

        // Gemerald properties.
        private static Texture2D GemeraldTexture;
        /// <summary>
        /// Source regions in the gem texture, fixed by Load. Load must run before any Gemerald is
        /// constructed, because the constructor reads these sizes.
        /// </summary>
        private static Rectangle pinkRectangle, blueRectangle, goldRectangle;
        private static Vector2 pinkOrigin, blueOrigin, goldOrigin;
        private static IViewport2D viewport;

        /// <summary>
        /// This Gemerald's world rectangle. Used for collision detection
        /// between the player.
        /// </summary>
        private Rectangle worldRectangle;

        /// <summary>
        /// The world position of the gemerald's centre.
        /// </summary>
        public Vector2 worldPosition;

        /// <summary>
        /// This gemerald's center position on the physical screen.
        /// </summary>
        public Vector2 screenPosition;

        /// <summary>
        /// Set to true if the Gemerald has been picked up by the player.
        /// </summary>
        private bool collected;

        /// <summary>
        /// A world-space box centred on worldPosition. Update refreshes it so player pickups can be
        /// tested against it.
        /// </summary>
        public Rectangle WorldRectangle
        {
            get { return worldRectangle; }
        }

        /// <summary>
        /// This Gemerald's point value. Player score is increased
        /// by this value when it is collected by the player.
        /// </summary>
        public int Value
        {
            // Value uses fixed base numbers scaled by GemValueModifier, while ScoreValue uses
            // Load's scores scaled by ScoreModifier. The two properties are independent.
            get
            {
                // Switch on the type and return the appropriate value.
                switch (type)
                {
                    case GemeraldTypes.Pink:
                        // For example, a GemValueModifier of 1.5 gives 37 for pink, with 37.5
                        // truncated.
                        return (int)(25 * GlobalDefs.GemValueModifier);
                    case GemeraldTypes.Blue:
                        return (int)(75 * GlobalDefs.GemValueModifier);
                    case GemeraldTypes.Gold:
                        return (int)(200 * GlobalDefs.GemValueModifier);
                    default:
                        return 0;
                }
                    
            }
        }

        /// <summary>
        /// Setting this to true makes the next Update return true, which marks the gem for removal.
        /// </summary>
        public bool Collected
        {
            set { collected = value; }
        }

        // Score value fields.
        private static int pinkScore, blueScore, goldScore;

        /// <summary>
        /// Returns the score value based on the GemeraldType.
        /// </summary>
        public int ScoreValue
        {
            get
            {
                switch (type)
                {
                    case GemeraldTypes.Pink:
                        // The result is truncated. For example, a gold score of 1000 with a 0.5
                        // modifier gives 500.
                        return (int)(pinkScore * GlobalDefs.ScoreModifier);
                    case GemeraldTypes.Blue:
                        return (int)(blueScore * GlobalDefs.ScoreModifier);
                    case GemeraldTypes.Gold:
                        return (int)(goldScore * GlobalDefs.ScoreModifier);
                    default:
                        return 0;
                }
            }
        }

        // Scale.
        public float scale = GlobalDefs.GemSizeModifier;

        /// <summary>
        /// Constructor. Initializes Gemerald to specified GemeraldType.
        /// </summary>
        public Gemerald(GemeraldTypes type)
        {
            // Save the type for later.
            this.type = type;

            // Switch on the type and set up its properties accordingly.
            switch (type)
            {
                // scale comes from its field initializer, which runs before this constructor body.
                // So the box is GemSizeModifier times the source size.
                case GemeraldTypes.Pink:
                    // Set the world rectangle's width and height.
                    worldRectangle = new Rectangle(0, 0, (int)(pinkRectangle.Width * scale),
                        (int)(scale * pinkRectangle.Height));

                    break;
                case GemeraldTypes.Blue:
                    // Set the world rectangle's width and height.
                    worldRectangle = new Rectangle(0, 0, (int)(scale * blueRectangle.Width),
                        (int)(scale * blueRectangle.Height));
                    break;
                case GemeraldTypes.Gold:
                    // Set the world rectangle's width and height.
                    worldRectangle = new Rectangle(0, 0, (int)(scale * goldRectangle.Width),
                        (int)(scale * goldRectangle.Height));
                    break;
            }
        } // end Constructor.

        /// <summary>
        /// This static method must be called before using the Gemerald type.
        /// It sets the global template values for Gemerald rendering.
        /// </summary>
        public static void Load(Texture2D tex, IViewport2D view)
        {
            // Set the texture reference.
            GemeraldTexture = tex;

            // Set up the rectangles.
            pinkRectangle = new Rectangle(0, 0, 66, 66);
            // Each origin is the floored centre of its region. For example, a 75-pixel width gives
            // 37.
            blueRectangle = new Rectangle(100, 0, 75, 75);
            goldRectangle = new Rectangle(200, 0, 85, 85);

            // Set up the origin vectors.
            pinkOrigin = new Vector2(33, 33);
            blueOrigin = new Vector2(37, 37);
            goldOrigin = new Vector2(42, 42);

            // Set score values.
            pinkScore = 100; blueScore = 250; goldScore = 1000;

            // Save the viewport reference.
            viewport = view;
        }

        /// <summary>
        /// Updates the state of the current Gemerald. Returns true if the Gemerald
        /// has fallen off screen and should be destroyed.
        /// </summary>
        public bool Update(GameTime gameTime)
        {
            // First check if the Gemerald has been collected.
            if (collected) return true;

            // Update the world position.
            worldPosition.Y += GlobalDefs.VerticalMoveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Calculate screen position.
            screenPosition = worldPosition;
            // Only X scrolls with the viewport, and gems fall in world Y.
            screenPosition.X -= viewport.ScreenOffset;
            
            // Update world rectangle's position.
            worldRectangle.X = (int)worldPosition.X - worldRectangle.Width / 2;
            // The position is the gem's centre, so half the box is taken off on each axis.
            worldRectangle.Y = (int)worldPosition.Y - worldRectangle.Height / 2;

            // Check if the gemerald has fallen off screen.
            if (worldPosition.Y > GlobalDefs.ScreenFallOff)
                return true;

            // If we get this far, return false.
            return false;
        }

        /// <summary>
        /// Called to draw the current state of the Gemerald.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            // Switch on the Gemerald type.
            switch (type)
            {
                case GemeraldTypes.Pink:
                    // Draw the pink gemerald.
                    sb.Draw(GemeraldTexture, screenPosition,
                        pinkRectangle, Color.White, 0f, pinkOrigin, scale,
                        SpriteEffects.None, 0.25f);
                    break;
                case GemeraldTypes.Blue:
                    // Draw the blue gemerald.
                    sb.Draw(GemeraldTexture, screenPosition,
                        blueRectangle, Color.White, 0f, blueOrigin, scale,
                        SpriteEffects.None, 0.25f);
                    break;
                case GemeraldTypes.Gold:
                    // Draw the gold gemerald.
                    sb.Draw(GemeraldTexture, screenPosition,
                        goldRectangle, Color.White, 0f, goldOrigin, scale,
                        SpriteEffects.None, 0.25f);
                    break;
            }
        }

    } // end Gemerald class.

} // end namespace.
