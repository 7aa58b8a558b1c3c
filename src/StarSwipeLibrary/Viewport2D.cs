using Microsoft.Xna.Framework;

namespace StarSwipeLibrary
{
    /// <summary>
    /// Scrolls the 1280 wide screen over the 2560 wide world so that the player's ship stays in
    /// the middle. Registered as the IViewport2D service.
    /// </summary>
    public class Viewport2D : GameComponent, IViewport2D
    {
        const float WorldWidth = 2560.0f;
        const float ScreenWidth = 1280.0f;

        IPlayerShip playerShip;
        float screenOffset;

        public Viewport2D(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(IViewport2D), this);
        }

        public float ScreenOffset
        {
            get { return screenOffset; }
        }

        public override void Initialize()
        {
            playerShip = (IPlayerShip)Game.Services.GetService(typeof(IPlayerShip));
            base.Initialize();
        }

        /// <summary>
        /// Centres the view on the ship, kept inside the world.
        /// </summary>
        public void Reset()
        {
            screenOffset = MathHelper.Clamp(playerShip.Location.X - ScreenWidth / 2,
                0, WorldWidth - ScreenWidth);
        }

        public override void Update(GameTime gameTime)
        {
            Reset();
            base.Update(gameTime);
        }
    }
}
