using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StarSwipeLibrary;

namespace StarSwipe
{
    /*
        This class handles asteroids, drawing, updating, adding, removing,  returning which asteroids were hit
        in an array, providing it to shots so they can do their calculations with that information. I made it really
        generic to be reused in a lot of different situations. 
    */
    public class AsteroidCollection : GameComponent, IAsteroids
    {
        IPlayerShip playerShip;
        IGemeralds gemeralds;
        IGame game;
        /// <summary>
        /// Shared through the Asteroids property, so callers see and can change this same list.
        /// </summary>
        List<Asteroid> asteroids;
        Random random;

        //a property so that the asteroids would be available anywhere in the game
        public List<Asteroid> Asteroids
        {
            get { return asteroids; }
        }

        /*
            constructor, add ourself as a singleton as a service, create our list and create a new random class
            to determine whats destroyed.
         */
        public AsteroidCollection(Game game)
            : base(game)
        {
            asteroids = new List<Asteroid>();
            game.Services.AddService(typeof(IAsteroids), this);
            random = new Random();
        }

        /*
            grab the game, player and gemmeral objects
         */
        public override void Initialize()
        {
            playerShip = (IPlayerShip)Game.Services.GetService(typeof(IPlayerShip));
            gemeralds = (IGemeralds)Game.Services.GetService(typeof(IGemeralds));
            game = (IGame)Game.Services.GetService(typeof(IGame));
            base.Initialize();
        }

        /*
            go through the asteroids and remove them here by update if they are
            we'll also take care of the score here and I put the creation of the new asteroids here too
         */
        public override void Update(GameTime gameTime)
        {
            if (game.Running == true && game.CurrentRunType == RunTypes.Game)
            {
                for (int i = 0; i < asteroids.Count; i++)
                {
                    short status = asteroids[i].Update(gameTime);

                    // Zero means the asteroid lives on. A positive value scores it, and only
                    // exactly 1 also splits it and drops gems; any nonzero value removes it.
                    if (status != 0)
                    {
                        if (status >= 1)
                        {
                            playerShip.AddScore(asteroids[i].ScoreValue);
                            if (status == 1)
                            {
                                CreateNewAsteroids(asteroids[i]);
                                // Fragments and gems are made before RemoveAt because they read
                                // this asteroid's position.
                                gemeralds.CreateNewGemerals(asteroids[i].GetWorldPosition());
                            }
                        }
                        // Stepping i back keeps the next asteroid from being skipped; fragments
                        // added at the end are updated later in this same loop.
                        asteroids.RemoveAt(i--);
                    }
                }
            }
            base.Update(gameTime);
        }

        /*
            basically copy, spawn and rotate each new asteroid based off the random
         */
        void CreateNewAsteroids(Asteroid ast)
        {
            
            Vector2 vectorChange = new Vector2((float)random.NextDouble(), (float)random.NextDouble());
            vectorChange.Normalize();
            // NextDouble is below 1.0, so this gives 1 to 5 fragments.
            int fragmentCount = (int)Math.Floor(random.NextDouble() * 4.99) + 1;
            for (int i = 0; i < fragmentCount; i++)
            {
                Asteroid newA = new Asteroid();
                // Picks a type index 0..4, so AsteroidTypes needs at least five values.
                int newType = (int)Math.Floor(random.NextDouble() * 4.99);
                newA.Initialize((float)(random.NextDouble() * (float)Math.PI), (AsteroidTypes)newType);
                newA.SetWorldPosition(ast.GetWorldPosition());
                // Fragments fly out evenly spaced: with 4 the headings are 0, 90, 180 and 270
                // degrees from the random start direction.
                Vector2 delta = Vector2.Transform(vectorChange, Matrix.CreateRotationZ((float)Math.PI * 2.0f * ((float)i / (float)fragmentCount)));
                delta.Normalize();
                newA.SetMovementDelta(delta);
                newA.SetSpawned();
                // Shrinks each fragment from its default scale.
                newA.ModifyScale(.25f);
                asteroids.Add(newA);
            }
            
        }

        /*
            draw the asteroids
         */
        public void Draw(GameTime gameTime, SpriteBatch sb)
        {
            if (game.CurrentRunType == RunTypes.Game)
            {
                foreach (Asteroid ast in asteroids)
                {
                    ast.Draw(gameTime, sb);
                }
            }
        }
    }
}
