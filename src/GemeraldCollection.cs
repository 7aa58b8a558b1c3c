using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StarSwipeLibrary;

namespace StarSwipe
{
    /*
        This class handles the gemeralds for the game, so addinga new gemerald, removing one, updating the position
        and displaying them
    */
    public class GemeraldCollection : GameComponent, IGemeralds
    {
        /// <summary>
        /// Shared by every gemerald burst so each burst gets a different scatter direction and type
        /// mix.
        /// </summary>
        System.Random random;
        IGame game;
        List<Gemerald> gemeralds;

        /*
            our constructor, creates the random number, gemeraldlist and adds us to the gameworld
        */
        public GemeraldCollection(Game game)
            : base(game)
        {
            random = new Random();
            gemeralds = new List<Gemerald>();
            game.Services.AddService(typeof(IGemeralds), this);
        }

        //a property so we can get the gemeralds in the class
        public List<Gemerald> Gemeralds
        {
            get { return gemeralds; }
        }

        /*
           get our game object from the service
         */
        public override void Initialize()
        {
            game = (IGame)Game.Services.GetService(typeof(IGame));
            base.Initialize();
        }

        /*
            update each gemerald, remove if update returns true
         */
        public override void Update(GameTime gameTime)
        {
            // Gemeralds freeze while the game is paused or off the game screen, but Draw below
            // still shows them in game mode.
            if (game.Running == true && game.CurrentRunType == RunTypes.Game)
            {
                for (int i = 0; i < gemeralds.Count; i++)
                {
                    if (gemeralds[i].Update(gameTime) == true)
                    {
                        // The post-decrement steps i back so the element that shifted into slot i
                        // is not skipped.
                        gemeralds.RemoveAt(i--);
                    }
                }
            }
            base.Update(gameTime);
        }

        /*
            draw each gemerald
         */
        public void Draw(GameTime gameTime, SpriteBatch sb)
        {
            if (game.CurrentRunType == RunTypes.Game)
            {
                foreach (Gemerald g in gemeralds)
                {
                    g.Draw(sb);
                }
            }
        }

        /*
            create new Gemerals from the location param, pick a randomnumber of gemerals, create them,
            set the position and launch them in a new direction and add them to the gemeralds list
         */
        public void CreateNewGemerals(Vector2 location)
        {
            //origin vector
            Vector2 vectorChange = new Vector2((float)random.NextDouble(), (float)random.NextDouble());
            vectorChange.Normalize();
            // NextDouble is below 1.0, so the product stays under 2.99 and the floor is 0..2,
            // giving 1 to 3 gemeralds per burst.
            int gemeraldCount = (int)Math.Floor(random.NextDouble() * 2.99) + 1;
            for (int i = 0; i < gemeraldCount; i++)
            {
                //random double to determin which gemerald
                double chance = random.NextDouble();
                GemeraldTypes type;
                //determine which gemerald based on the gemerald amount setting and probability
                switch ((GemeraldAmounts)game.DataDictionary[TData.CurrentGemeralds])
                {
                    case GemeraldAmounts.Three:
                        if (chance < GlobalDefs.PinkGemFloatWealthy)
                        {
                            type = GemeraldTypes.Pink;
                        }
                        else if (chance < GlobalDefs.BlueGemFloatWealthy)
                        {
                            type = GemeraldTypes.Blue;
                        }
                        else
                        {
                            type = GemeraldTypes.Gold;
                        }
                        break;
                    case GemeraldAmounts.Two:
                        if (chance < GlobalDefs.PinkGemFloatNormal)
                        {
                            type = GemeraldTypes.Pink;
                        }
                        else if (chance < GlobalDefs.BlueGemFloatNormal)
                        {
                            type = GemeraldTypes.Blue;
                        }
                        else
                        {
                            type = GemeraldTypes.Gold;
                        }
                        break;
                    case GemeraldAmounts.One:
                        if (chance < GlobalDefs.PinkGemFloatCheap)
                        {
                            type = GemeraldTypes.Pink;
                        }
                        else if (chance < GlobalDefs.BlueGemFloatCheap)
                        {
                            type = GemeraldTypes.Blue;
                        }
                        else
                        {
                            type = GemeraldTypes.Gold;
                        }
                        break;
                    case GemeraldAmounts.Four:
                        if (chance < GlobalDefs.PinkGemFloatExtreme)
                        {
                            type = GemeraldTypes.Pink;
                        }
                        else if (chance < GlobalDefs.BlueGemFloatExtreme)
                        {
                            type = GemeraldTypes.Blue;
                        }
                        else
                        {
                            type = GemeraldTypes.Gold;
                        }
                        break;
                    // An unrecognised setting gives only pink gems.
                    default:
                        type = GemeraldTypes.Pink;
                        break;
                }
                //create a new gemeral with the decided type
                Gemerald newG = new Gemerald(type);
                //set its world position
                Vector2 delta = Vector2.Transform(vectorChange, Matrix.CreateRotationZ((float)Math.PI * 2.0f * ((float)i / (float)gemeraldCount)));
                delta.Normalize();
                // Each gem is placed 25 world units from the break point.
                delta *= 25;
                newG.worldPosition = location + delta;
                //add it
                gemeralds.Add(newG);
            }
        }



    }
}
