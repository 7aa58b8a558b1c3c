/*
 * Draws a slowly scrolling starfield behind a run. Load keeps the texture and viewport, picks a
 * random 1500 by 4064 slice and then calls ResetBackground. ResetBackground puts the origin near
 * the bottom of the slice and picks a random flip. Update moves the origin every frame, and Draw
 * renders the slice centred at (640, 360). Load must run first, because it creates the random
 * generator that ResetBackground uses and supplies the viewport that Update reads.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StarSwipeLibrary;

namespace StarSwipe
{
    public class Background
    {
        const float VerticalScroll = 8.0f;

        Texture2D backgroundTexture;

        SpriteEffects spriteEffects;

        Rectangle sourceRectangle;
        Vector2 origin;
        Vector2 screenCenter;
        float xCenter;

        IViewport2D viewport;

        Random random;

        public Background()
        {
        }

        public void Load(Texture2D tex = null, IViewport2D view = null)
        {
            if (view != null)
            {
                viewport = view;
            }
            if (tex != null)
            {
                backgroundTexture = tex;
            }
            random = new Random();
            // The 1500-wide slice starts at a random x below 2704.
            int rand = (int)(random.NextDouble() * 2704);
            sourceRectangle = new Rectangle(rand, 0, 1500, 4064);
            ResetBackground();
        }

        public void ResetBackground()
        {
            // The origin is in slice pixels and is drawn at screen centre, so the slice's top edge
            // lands at 360 - 3704 = -3344. The screen therefore shows the slice's lowest rows, and
            // the 750 keeps it centred horizontally.
            origin = new Vector2(750.0f, 3704.0f);
            screenCenter = new Vector2(640.0f, 360.0f);
            xCenter = 750.0f;
            // Half of the calls pick either no flip or keep the previous flip, a quarter pick a
            // horizontal flip, and a quarter pick a flip on both axes.
            if (random.NextDouble() < 0.5)
            {
                if (random.NextDouble() < 0.5)
                {
                    spriteEffects = SpriteEffects.None;
                }
            }
            else
            {
                if (random.NextDouble() < 0.5)
                {
                    spriteEffects = SpriteEffects.FlipHorizontally;
                }
                else
                {
                    spriteEffects = SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically;
                }
            }
        }

        public void Update(GameTime gameTime)
        {
            // Lowering origin.Y shifts the image down the screen, so higher rows come into view.
            // At 8 per second, 2.5 s lowers it by 20.
            origin.Y -= (float)(gameTime.ElapsedGameTime.TotalSeconds * VerticalScroll);
            // This gives a parallax at one tenth of the viewport's offset from 640. For example,
            // an offset of 740 gives 760, and the image moves 10 pixels left.
            origin.X = xCenter + ((viewport.ScreenOffset - 640.0f) / 10.0f);
        }

        public void Draw(SpriteBatch sb)
        {
            // A layer depth of 1.0 keeps the starfield behind other sprites when the batch sorts
            // BackToFront.
            sb.Draw(backgroundTexture, screenCenter, sourceRectangle, Color.White,
                0.0f, origin, 1.0f, spriteEffects, 1.0f);
        }
    }
}
