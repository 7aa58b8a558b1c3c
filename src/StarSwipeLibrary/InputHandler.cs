using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace StarSwipeLibrary
{
    /// <summary>
    /// Reads the keyboard once an update and tells which keys went down since the last one.
    /// Registered as the IInputHandler service.
    /// </summary>
    public class InputHandler : GameComponent, IInputHandler
    {
        KeyboardState keyboardState;
        KeyboardState previousKeyboardState;

        public InputHandler(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(IInputHandler), this);
        }

        /// <summary>
        /// The keyboard as read on this update.
        /// </summary>
        public KeyboardState KeyboardState
        {
            get { return keyboardState; }
        }

        /// <summary>
        /// True on the one update in which the key went down.
        /// </summary>
        public bool WasKeyPressed(Keys key)
        {
            return keyboardState.IsKeyDown(key) && previousKeyboardState.IsKeyUp(key);
        }

        public override void Update(GameTime gameTime)
        {
            previousKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();
            base.Update(gameTime);
        }
    }
}
