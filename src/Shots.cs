using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StarSwipeLibrary;

namespace StarSwipe
{
    /*
        this game component handles the shots in the game, it handles updating, 
        drawing, and creation, it will also update collisions from the method on the IAsteroids object
        its a singleton, there can only be one
    */
    public class Shots : GameComponent, IShots
    {
        /// <summary>
        /// Created in Initialize(Texture2D, IViewport2D), not the constructor, so Shoot, Update,
        /// Draw and Clear all need that call first.
        /// </summary>
        List<Shot> shots;

        //current type of weapon the player has selected, used to determine the properties of the new shots
        public ShotTypes CurrentType = ShotTypes.Bullet;

        //a property so we can access the shots and cast to the proper enum
        public int CurrentShotType
        {
            get { return (int)CurrentType; }
            set { CurrentType = (ShotTypes)value; }
        }

        IAsteroids asteroids;
        IPlayerShip playerShip;
        IGame game;

        //basic constructor to add ourself as a singleton to the game with a service
        public Shots(Game game)
            : base(game)
        {
            // Adding a second IShots service throws, so only one Shots component can be built per
            // game.
            game.Services.AddService(typeof(IShots), this);
        }

        /*
            once were initialized we get the asteroid object, player object and game from the services.
         */
        public override void Initialize()
        {
            asteroids = (IAsteroids)Game.Services.GetService(typeof(IAsteroids));
            playerShip = (IPlayerShip)Game.Services.GetService(typeof(IPlayerShip));
            game = (IGame)Game.Services.GetService(typeof(IGame));
            base.Initialize();
        }
        /*
            initialize the shot with the required objects and create the shots list
         */
        public void Initialize(Texture2D tex, IViewport2D viewport)
        {
            Shot.Initialize(tex, viewport);
            shots = new List<Shot>();
        }

        /*
            add a new shot of the current type to the shots list and play the sound for it
         */
        public void Shoot(Vector2 location)
        {
            // The shot takes the weapon type current when fired.
            Shot shot = new Shot(CurrentType);
            shot.SetWorldPosition(location);
            shots.Add(shot);
            switch (CurrentType)
            {
                case ShotTypes.Bullet:
                    game.Sound.Play("gunShot");
                    break;
                case ShotTypes.Laser:
                    game.Sound.Play("laserShot");
                    break;
                case ShotTypes.Missile:
                    game.Sound.Play("missileShot");
                    break;
            }
        }

        /*
            update, play hit sounds, remove shots that missed, add score, etc
         */
        public override void Update(GameTime gameTime)
        {
            if (game.CurrentRunType == RunTypes.Game && game.Running == true)
            {
                for (int i = 0; i < shots.Count; i++)
                {

                    // 1 means the shot hit on this frame, 0 means it flies on, and below zero means
                    // it is finished and is removed.
                    short status = shots[i].Update(gameTime, asteroids);

                    if (status > 0)
                    {
                        //asteroid hit
                        if (status == 1)
                        {
                            // The hit sound follows the weapon the shot was fired with.
                            switch (shots[i].Type)
                            {
                                case ShotTypes.Bullet:
                                    game.Sound.Play("gunHit");
                                    break;
                                case ShotTypes.Laser:
                                    // Lasers reuse the gun hit sound.
                                    game.Sound.Play("gunHit");
                                    break;
                                case ShotTypes.Missile:
                                    game.Sound.Play("missileHit");
                                    break;
                            }
                            playerShip.AddScore(shots[i].ScoreValue);
                        }
                    }
                    //no hit, just missed, were going to remove it
                    else if (status < 0)
                    {
                        // Stepping i back keeps the shot that moved into slot i from being
                        // skipped.
                        shots.RemoveAt(i--);
                    }
                   
                }
            }
            base.Update(gameTime);
        }

        /*
            draw all the shots in the shots list
         */
        public void Draw(SpriteBatch sb)
        {
            if (game.CurrentRunType == RunTypes.Game)
            {
                foreach (Shot shot in shots)
                {
                    shot.Draw(sb);
                }
            }
        }

        /*
            clear the shots list
         */
        public void Clear()
        {
            shots.Clear();
        }
    }
}
