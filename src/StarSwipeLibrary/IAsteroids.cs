/*
 * Exposes a list of Asteroid objects through a getter-only property.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StarSwipe;

namespace StarSwipeLibrary
{
    public interface IAsteroids
    {
        List<Asteroid> Asteroids { get;}
    }

}
