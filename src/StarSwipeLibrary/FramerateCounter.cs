using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StarSwipeLibrary
{
    /// <summary>
    /// Counts the frames drawn and shows, in the top left corner, how many there were over the
    /// last second.
    /// </summary>
    public class FramerateCounter : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont font;

        int frameRate;
        int frameCounter;
        TimeSpan elapsedTime = TimeSpan.Zero;
        TimeSpan lastFrameTime = TimeSpan.MinValue;

        public FramerateCounter(Game game)
            : base(game)
        {
        }

        public void Load(SpriteFont f)
        {
            font = f;
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        public override void Update(GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime;

            if (elapsedTime >= TimeSpan.FromSeconds(1))
            {
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // The menus draw the components twice a frame; a frame is counted once.
            if (gameTime.TotalGameTime != lastFrameTime)
            {
                lastFrameTime = gameTime.TotalGameTime;
                frameCounter++;
            }

            spriteBatch.Begin();
            spriteBatch.DrawString(font, "fps: " + frameRate, new Vector2(5, 5), Color.White);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
