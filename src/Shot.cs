using System;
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
    /// Represents a shot fired by the player.
    /// </summary>
    public class Shot
    {
        // Shot properties.
        private static Texture2D shotTexture;
        /// <summary>
        /// Source regions within the single shared shot texture. Each shot type uses one region for
        /// flight and one for its explosion, and all are fixed in Initialize.
        /// </summary>
        private static Rectangle laserRectangle, bulletRectangle, missileRectangle;
        private static Rectangle laserExplosionRectangle, bulletExplosionRectangle, missileExplosionRectangle;
        /// <summary>
        /// Origins are the centres of the matching source rectangles, so shots are drawn and
        /// transformed about their middle. For example, the laser region is 40x200 and its origin
        /// is (20, 100).
        /// </summary>
        private static Vector2 laserOrigin, bulletOrigin, missileOrigin;
        private static Vector2 laserExplosionOrigin, bulletExplosionOrigin, missileExplosionOrigin;
        private static float laserScale, bulletScale, missileScale;
        private static float laserExplosionScale, bulletExplosionScale, missileExplosionScale;
        private static float laserSpeed, bulletSpeed, missileSpeed;
        private static float laserDamage, bulletDamage, missileDamage;
        private static IViewport2D viewport;

        /// <summary>
        /// Call this once to load the shot textures and define the properties of the shot types.
        /// </summary>
        public static void Initialize(Texture2D tex, IViewport2D view)
        {
            // Set shot texture reference.
            shotTexture = tex;

            // Update rectangles.
            laserRectangle = new Rectangle(0, 0, 40, 200);
            // The origin must stay the centre of laserRectangle. The pixel-collision transform
            // translates by -laserOrigin, so a mismatch would shift the hit area away from the
            // drawn sprite.
            laserOrigin = new Vector2(20, 100);
            laserExplosionRectangle = new Rectangle(6, 205, 118, 111);
            laserExplosionOrigin = new Vector2(59, 55.5f);

            // Update scales.
            laserScale = 0.4f * GlobalDefs.ShotSizeModifier;
            laserExplosionScale = 1.0f * GlobalDefs.ShotSizeModifier;

            // Update speeds.
            laserSpeed = 300f * GlobalDefs.ShotSpeedModifier;

            // Update damages.
            laserDamage = GlobalDefs.laserDamage;

            // Save the laser's color data.
            laserColorData = new Color[laserRectangle.Width * laserRectangle.Height];
            // The colour data is copied once here for pixel-accurate collision. The array length
            // must equal Width*Height of the source rectangle, or GetData throws. For the laser
            // that is 40*200 = 8000 colours.
            shotTexture.GetData(0, laserRectangle, laserColorData, 0, laserColorData.Length);

            // Update rectangles.
            bulletRectangle = new Rectangle(50, 0, 30, 50);
            bulletOrigin = new Vector2(15, 25);
            bulletExplosionRectangle = new Rectangle(495, 0, 108, 112);
            bulletExplosionOrigin = new Vector2(54, 56);

            // Update scales.
            bulletScale = 0.5f * GlobalDefs.ShotSizeModifier;
            bulletExplosionScale = 0.8f * GlobalDefs.ShotSizeModifier;

            // Update speeds.
            bulletSpeed = 250f * GlobalDefs.ShotSpeedModifier;

            // Update damages.
            bulletDamage = GlobalDefs.bulletDamage;

            // Save the bullet's color data.
            bulletColorData = new Color[bulletRectangle.Width * bulletRectangle.Height];
            shotTexture.GetData(0, bulletRectangle, bulletColorData, 0, bulletColorData.Length);

            // Update rectangles.
            missileRectangle = new Rectangle(139, 19, 62, 191);
            missileOrigin = new Vector2(31, 95);
            missileExplosionRectangle = new Rectangle(241, 0, 210, 213);
            missileExplosionOrigin = new Vector2(105, 106.5f);

            // Update scales.
            missileScale = 0.6f * GlobalDefs.ShotSizeModifier;
            missileExplosionScale = 0.75f * GlobalDefs.ShotSizeModifier;

            // Update speeds.
            missileSpeed = 200f * GlobalDefs.ShotSpeedModifier;

            // Update damages.
            missileDamage = GlobalDefs.missileDamage;

            // Save the missile's color data.
            missileColorData = new Color[missileRectangle.Width * missileRectangle.Height];
            shotTexture.GetData(0, missileRectangle, missileColorData, 0, missileColorData.Length);

            // Save the missile explosion's color data.
            missileExplosionColorData = new Color[missileExplosionRectangle.Width * missileExplosionRectangle.Height];
            // Only the missile explosion gets colour data, because it is the only explosion that
            // is tested against asteroids after it goes off. Laser and bullet explosions are drawn
            // only.
            shotTexture.GetData(0, missileExplosionRectangle, missileExplosionColorData, 0, missileExplosionColorData.Length);

            // Update viewport reference.
            viewport = view;

            // Update score values.
            bulletScore = 2;
            // Base scores are scaled by GlobalDefs.ScoreModifier in ScoreValue and then truncated.
            // For example, a modifier of 1.5 turns a laser's 5 into 7.
            laserScore = 5;
            missileScore = 15;
        }

        /// <summary>
        /// The world position of the shot.
        /// </summary>
        private Vector2 worldPosition;

        /// <summary>
        /// The screen position of the shot.
        /// </summary>
        private Vector2 screenPosition;

        /// <summary>
        /// Defines whether the shot is visible on the screen.
        /// </summary>
        private bool visible = true;

        /// <summary>
        /// Defines the type of shot.
        /// </summary>
        private ShotTypes type;

        /// <summary>
        /// Gets the type of shot.
        /// </summary>
        public ShotTypes Type
        {
            get { return type; }
        }

        /// <summary>
        /// The rectangle used for collision detection between the shot and game objects.
        /// </summary>
        private Rectangle worldRectangle;

        /// <summary>
        /// The local rectangle for each shot, used with Utility.CalculateBoundingRectangle.
        /// </summary>
        private Rectangle localRectangle;

        // Arrays holding the color data.
        private static Color[] bulletColorData, laserColorData, missileColorData, missileExplosionColorData;

        // Temporary vars.
        private float scale;

        /// <summary>
        /// Defines whether a missile has exploded.
        /// </summary>
        private bool exploded;

        /// <summary>
        /// Keeps track of how long an explosion has been displayed on the screen.
        /// </summary>
        private float showExplosionTime;

        // Score value fields.
        private static int bulletScore, laserScore, missileScore;

        /// <summary>
        /// Returns the score value based on the ShotType.
        /// </summary>
        public int ScoreValue
        {
            // The score is truncated toward zero, so a small modifier can turn a bullet's 2 into
            // 0. For example, 2 * 0.4 gives 0.8, which becomes 0.
            get
            {
                switch (type)
                {
                    case ShotTypes.Bullet:
                        return (int)(bulletScore * GlobalDefs.ScoreModifier);
                    case ShotTypes.Laser:
                        return (int)(laserScore * GlobalDefs.ScoreModifier);
                    case ShotTypes.Missile:
                        return (int)(missileScore * GlobalDefs.ScoreModifier);
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Constructor. Sets up information about the shot.
        /// </summary>
        public Shot(ShotTypes t)
        {
            // Save the type.
            this.type = t;

            // Switch on this shot's type.
            switch (this.type)
            {
                // BULLET type.
                case ShotTypes.Bullet:

                    // Set the world rectangle's width and height.
                    worldRectangle = new Rectangle(0, 0, (int)(bulletRectangle.Width * bulletScale),
                        (int)(bulletScale * bulletRectangle.Height));

                    // Set this bullet's local rectangle.
                    localRectangle = new Rectangle(0, 0, bulletRectangle.Width, bulletRectangle.Height);

                    // Save the scale.
                    this.scale = bulletScale;

                    // Done.
                    break;

                // LASER type.
                case ShotTypes.Laser:

                    // Set the world rectangle's width and height.
                    worldRectangle = new Rectangle(0, 0, (int)(laserScale * laserRectangle.Width), (int)(laserScale * laserRectangle.Height));

                    // Set this laser's local rectangle.
                    localRectangle = new Rectangle(0, 0, laserRectangle.Width, laserRectangle.Height);

                    // Save the scale.
                    this.scale = laserScale;

                    // Done.
                    break;

                // MISSILE type.
                case ShotTypes.Missile:

                    // Set the world rectangle's width and height.
                    worldRectangle = new Rectangle(0, 0, (int)(missileScale * missileRectangle.Width),
                        (int)(missileScale * missileRectangle.Height));

                    // Set this missile's local rectangle.
                    localRectangle = new Rectangle(0, 0, missileRectangle.Width, missileRectangle.Height);

                    // Save the scale.
                    this.scale = missileScale;

                    // Done.
                    break;

            } // end switch type.

        } // end constructor.

        /// <summary>
        /// Called when the shot needs to be moved to a new world position.
        /// </summary>
        public void SetWorldPosition(Vector2 pos)
        {
            // The position is the sprite centre. Update subtracts half the world rectangle from it
            // to place the collision box.
            worldPosition = pos;
        }

        /// <summary>
        /// Called to update the shot's position and check for collisions. Returns -1 to remove
        /// the shot, 1 for a first hit that should award points, and 0 to keep the shot.
        /// </summary>
        public Int16 Update(GameTime gameTime, IAsteroids asteroids)
        {
            // Variable that will store the local transform matrix.
            Matrix localTransform;

            // Handle movement and display of exploded shots.
            if (exploded)
            {
                // Move the explosion upwards.
                worldPosition.Y += (float)gameTime.ElapsedGameTime.TotalSeconds * GlobalDefs.VerticalMoveSpeed;

                // Subtract the length of this frame from the displayTime.
                showExplosionTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Make sure it doesn't hang around too long.
                if (showExplosionTime <= 0.0f)
                {
                    // Just return 'removed' status.
                    return -1;
                }
            }
            else // not exploded. Move based on shot type.
            {
                // Shots fly upward, so Y decreases. Speed is in pixels per second and already
                // includes ShotSpeedModifier. For example, a bullet at 250 covers about 4.17
                // pixels in a 1/60 s frame.
                switch (type)
                {
                    case ShotTypes.Missile:
                        worldPosition.Y -= (float)gameTime.ElapsedGameTime.TotalSeconds * missileSpeed;
                        break;
                    case ShotTypes.Laser:
                        worldPosition.Y -= (float)gameTime.ElapsedGameTime.TotalSeconds * laserSpeed;
                        break;
                    case ShotTypes.Bullet:
                        worldPosition.Y -= (float)gameTime.ElapsedGameTime.TotalSeconds * bulletSpeed;
                        break;

                }
                
            }
            
            // Move the shot on the screen.
            screenPosition = worldPosition;
            // ScreenOffset is the horizontal camera scroll. Only X is converted to screen space,
            // and Y is shared between world and screen.
            screenPosition.X -= viewport.ScreenOffset;

            // Check if the shot is visible.
            if (worldPosition.X < (viewport.ScreenOffset - 75) ||
                worldPosition.X > (viewport.ScreenOffset + 1355))
                visible = false;
            else visible = true;

            // Update world rectangle's position.
            worldRectangle.X = (int)worldPosition.X - (worldRectangle.Width / 2);
            // Integer division of the width and height centres the box on worldPosition. For
            // example, a bullet box of 15x25 starts 7 pixels left of centre and 12 pixels above
            // it.
            worldRectangle.Y = (int)worldPosition.Y - (worldRectangle.Height / 2);

            // Switch on the type of shot.
            switch (type)
            {
                // The transform maps texture pixels to the world. It first moves the origin to
                // (0,0), then scales, then moves to worldPosition. This order has to match the
                // sb.Draw call so collision lines up with what is drawn.
                case ShotTypes.Bullet:
                    // Calculate local transform to use for intersections.
                    localTransform = Matrix.CreateTranslation(new Vector3(-bulletOrigin, 0f)) *
                       Matrix.CreateScale(bulletScale) *
                       Matrix.CreateTranslation(new Vector3(worldPosition, 0f));

                    // Update the local rectangle.
                    Utility.CalculateBoundingRectangle(localRectangle, localTransform);
                    // The rectangle returned by CalculateBoundingRectangle is discarded here. The
                    // box used for the broad-phase test is worldRectangle.
                    break;
                case ShotTypes.Laser:
                    // Calculate local transform to use for intersections.
                    localTransform = Matrix.CreateTranslation(new Vector3(-laserOrigin, 0f)) *
                       Matrix.CreateScale(laserScale) *
                       Matrix.CreateTranslation(new Vector3(worldPosition, 0f));

                    // Update the world rectangle.
                    Utility.CalculateBoundingRectangle(localRectangle, localTransform);
                    break;
                case ShotTypes.Missile:
                    // An exploded missile is tested with the explosion region's origin and scale,
                    // so the blast area matches the drawn explosion.
                    if (exploded)
                    {
                        // Calculate local transform to use for intersections.
                        localTransform = Matrix.CreateTranslation(new Vector3(-missileExplosionOrigin, 0f)) *
                           Matrix.CreateScale(missileExplosionScale) *
                           Matrix.CreateTranslation(new Vector3(worldPosition, 0f));

                        // Update the world rectangle, so the broad-phase box covers the blast.
                        worldRectangle = Utility.CalculateBoundingRectangle(localRectangle, localTransform);
                    }
                    else // Not exploded.
                    {
                        // Calculate local transform to use for intersections.
                        localTransform = Matrix.CreateTranslation(new Vector3(-missileOrigin, 0f)) *
                           Matrix.CreateScale(missileScale) *
                           Matrix.CreateTranslation(new Vector3(worldPosition, 0f));

                        // Update the world rectangle.
                        Utility.CalculateBoundingRectangle(localRectangle, localTransform);
                    }
                    break;
                default:
                    // Will never be hit, just to remove a warning.
                    localTransform = Matrix.CreateScale(1.0f);
                    // This assignment only satisfies definite assignment for localTransform, which
                    // is used below in IntersectPixels.
                    break;
            }

            // Loop through the asteroids and check for collisions
            // between the shot and the asteroids.
            if (!exploded || type == ShotTypes.Missile)
            {
                // An exploded missile keeps checking for hits every frame while the explosion is
                // shown, so the blast can damage several small asteroids.
                for (int i = 0; i < asteroids.Asteroids.Count; i++)
                {
                    // First do a quick check to see if the bounding boxes intersect.
                    if (worldRectangle.Intersects(asteroids.Asteroids[i].transformedWorldRectangle))
                    {
                        // Store removal code.
                        Int16 returnValue = 0;

                        // Variable holding result.
                        bool intersects = false;

                        // Switch on the type of shot.
                        switch (type)
                        {
                            // Process the bullet.
                            case ShotTypes.Bullet:
                                // Check for collision between the two.
                                intersects = Utility.IntersectPixels(localTransform, bulletRectangle.Width, bulletRectangle.Height,
                                    bulletColorData, asteroids.Asteroids[i].TransformMatrix, asteroids.Asteroids[i].TextureRectangle.Width,
                                    asteroids.Asteroids[i].TextureRectangle.Height, asteroids.Asteroids[i].Texture);
                                // Each pixel test uses the width and height of the same source
                                // rectangle the colour array was taken from. These must stay
                                // consistent with each other.
                                break;

                            // Process the laser.
                            case ShotTypes.Laser:
                                // Check for collision between the two.
                                intersects = Utility.IntersectPixels(localTransform, laserRectangle.Width, laserRectangle.Height,
                                    laserColorData, asteroids.Asteroids[i].TransformMatrix, asteroids.Asteroids[i].TextureRectangle.Width,
                                    asteroids.Asteroids[i].TextureRectangle.Height, asteroids.Asteroids[i].Texture);
                                break;

                            // Process the Missile.
                            case ShotTypes.Missile:
                                // This path is reached only for a missile that is still flying or
                                // an exploded missile. Exploded bullets and lasers skip the whole
                                // collision loop.
                                if (exploded)
                                {
                                    // Missile explosion.

                                    // Check for collision between the two.
                                    intersects = Utility.IntersectPixels(localTransform, missileExplosionRectangle.Width, missileExplosionRectangle.Height,
                                        missileExplosionColorData, asteroids.Asteroids[i].TransformMatrix, asteroids.Asteroids[i].TextureRectangle.Width,
                                        asteroids.Asteroids[i].TextureRectangle.Height, asteroids.Asteroids[i].Texture);
                                }
                                else
                                {
                                    // Missile shot. Not exploded.
                                    
                                    // Check for collision between the two.
                                    intersects = Utility.IntersectPixels(localTransform, missileRectangle.Width, missileRectangle.Height,
                                        missileColorData, asteroids.Asteroids[i].TransformMatrix, asteroids.Asteroids[i].TextureRectangle.Width,
                                        asteroids.Asteroids[i].TextureRectangle.Height, asteroids.Asteroids[i].Texture);
                                }
                                break;

                        }
                            

                        // If the target and Shot are intersecting...
                        if (intersects == true)
                        {
                            // Switch on the type of shot.
                            switch (type)
                            {
                                // Process the bullet.
                                case ShotTypes.Bullet:
                                    // Reduce asteroid's energy by the damage this bullet causes.
                                    asteroids.Asteroids[i].Damage(bulletDamage * GlobalDefs.ShotDamageModifier);
                                    break;

                                // Process the laser.
                                case ShotTypes.Laser:
                                    // Reduce asteroid's energy by the damage this bullet causes.
                                    asteroids.Asteroids[i].Damage(laserDamage * GlobalDefs.ShotDamageModifier);
                                    break;

                                // Process the Missile.
                                case ShotTypes.Missile:
                                    if (exploded)
                                    {
                                        // A hit by an explosion returns 0, so hits after the first
                                        // award no further points.
                                        returnValue = 0;

                                        // The explosion only affects small asteroids.
                                        if (asteroids.Asteroids[i].type == AsteroidTypes.Small)
                                            asteroids.Asteroids[i].Damage(missileDamage * GlobalDefs.ShotDamageModifier);
                                    }
                                    else
                                        asteroids.Asteroids[i].Damage(missileDamage * GlobalDefs.ShotDamageModifier);
                                    // An unexploded missile damages any asteroid size, while its
                                    // explosion damages only Small asteroids.
                                    break;
                            }

                            // Remove the shot once it hits an asteroid.
                            // Or mark it as exploded if it's a missile.
                            if (!exploded)
                            {
                                // Set return value to 1. Means that the
                                // Shot should be removed from the screen, but  supply
                                // a point value.
                                returnValue = 1;

                                // Set status to exploded.
                                exploded = true;
                                // The explosion stays on screen for half a second before Update
                                // returns -1.
                                showExplosionTime = 0.5f;

                                // Adjust position for exploded shot.
                                worldPosition.Y -= worldRectangle.Height / 3.0f;
                            }

                            // Update missle local rectangle for explosion.
                            if (type == ShotTypes.Missile)
                            {
                                // After a missile explodes, later transforms use the explosion
                                // region's size, so the local rectangle is resized to match it.
                                localRectangle = new Rectangle(0, 0, missileExplosionRectangle.Width, missileExplosionRectangle.Height);
                            }

                            // Return removal code.
                            return returnValue;
                        }
                    }


                } // end for.
            }

            // If we get this far, check whether the shot is still on
            // the screen. if it isn't...
            if (worldPosition.Y < -100f)
            {
                // Return the 'to-be-deleted' signal.
                return -1;
            }

            // If we get this far, just return 'normal' status.
            return 0;

        } // end Update.

        /// <summary>
        /// Called to draw the shot.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            // If the shot is visible.
            if (visible)
            {
                // Check if this is an explosion and display accordingly.
                if (exploded)
                {
                    // Switch on the shot type
                    switch (type)
                    {
                        // Draw the missile explosion.
                        case ShotTypes.Missile:
                            // Explosions use the same layer depth (0.4) as shots in flight, so
                            // they sort with the shots.
                            sb.Draw(shotTexture, screenPosition, missileExplosionRectangle, Color.White,
                                0.0f, missileExplosionOrigin, missileExplosionScale, SpriteEffects.None, 0.4f);
                            break;
                        case ShotTypes.Laser:
                            sb.Draw(shotTexture, screenPosition, laserExplosionRectangle, Color.White,
                                0.0f, laserExplosionOrigin, laserExplosionScale, SpriteEffects.None, 0.4f);
                            break;
                        case ShotTypes.Bullet:
                            sb.Draw(shotTexture, screenPosition, bulletExplosionRectangle, Color.White,
                                0.0f, bulletExplosionOrigin, bulletExplosionScale, SpriteEffects.None, 0.4f);
                            break;

                    } // end switch.
                }
                else // This isn't an explosion. Do a normal draw.
                {
                    switch (type)
                    {
                        // Process the bullet.
                        case ShotTypes.Bullet:

                            // Draw the bullet.
                            sb.Draw(shotTexture, screenPosition, bulletRectangle, Color.White,
                                0.0f, bulletOrigin, bulletScale, SpriteEffects.None, 0.4f);
                            break;

                        // Process the laser.
                        case ShotTypes.Laser:

                            // Draw the laser.
                            sb.Draw(shotTexture, screenPosition, laserRectangle, Color.White,
                                0.0f, laserOrigin, laserScale, SpriteEffects.None, 0.4f);
                            break;

                        // Process the missile.
                        case ShotTypes.Missile:

                            // Draw the missile.
                            sb.Draw(shotTexture, screenPosition, missileRectangle, Color.White,
                                0.0f, missileOrigin, missileScale, SpriteEffects.None, 0.4f);
                            break;
                    }
                }
                
            } // end if visible.

        } // end Draw().

    } // end Shot.

} // end namespace.
