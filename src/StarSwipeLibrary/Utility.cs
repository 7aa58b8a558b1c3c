using System;
using Microsoft.Xna.Framework;

namespace StarSwipeLibrary
{
    /// <summary>
    /// Collision helpers for transformed sprites.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Returns the axis-aligned rectangle that holds the four corners of the rectangle after
        /// the transform.
        /// </summary>
        public static Rectangle CalculateBoundingRectangle(Rectangle rectangle, Matrix transform)
        {
            Vector2 topLeft = Vector2.Transform(new Vector2(rectangle.Left, rectangle.Top), transform);
            Vector2 topRight = Vector2.Transform(new Vector2(rectangle.Right, rectangle.Top), transform);
            Vector2 bottomLeft = Vector2.Transform(new Vector2(rectangle.Left, rectangle.Bottom), transform);
            Vector2 bottomRight = Vector2.Transform(new Vector2(rectangle.Right, rectangle.Bottom), transform);

            Vector2 min = Vector2.Min(Vector2.Min(topLeft, topRight), Vector2.Min(bottomLeft, bottomRight));
            Vector2 max = Vector2.Max(Vector2.Max(topLeft, topRight), Vector2.Max(bottomLeft, bottomRight));

            return new Rectangle((int)min.X, (int)min.Y, (int)(max.X - min.X), (int)(max.Y - min.Y));
        }

        /// <summary>
        /// True where a pixel of A that is not transparent lands on a pixel of B that is not
        /// transparent. Each transform takes its sprite's pixel coordinates to the world.
        /// </summary>
        public static bool IntersectPixels(Matrix transformA, int widthA, int heightA, Color[] dataA,
            Matrix transformB, int widthB, int heightB, Color[] dataB)
        {
            // Takes a pixel of A into the pixel space of B.
            Matrix aToB = transformA * Matrix.Invert(transformB);

            for (int yA = 0; yA < heightA; yA++)
            {
                for (int xA = 0; xA < widthA; xA++)
                {
                    Vector2 positionInB = Vector2.Transform(new Vector2(xA, yA), aToB);
                    int xB = (int)Math.Round(positionInB.X);
                    int yB = (int)Math.Round(positionInB.Y);

                    if (xB >= 0 && xB < widthB && yB >= 0 && yB < heightB &&
                        dataA[xA + yA * widthA].A != 0 && dataB[xB + yB * widthB].A != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
