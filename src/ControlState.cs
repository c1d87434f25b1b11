using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// One snapshot of the keyboard and the first game pad, taken by getstate.
    /// </summary>
    public class ControlState
    {
        private KeyboardState keys;
        private GamePadState pad;

        public void getstate()
        {
            keys = Keyboard.GetState();
            pad = GamePad.GetState(PlayerIndex.One);
        }

        public bool keypressed(Keys key)
        {
            return keys.IsKeyDown(key);
        }

        public bool keypressed(Buttons button)
        {
            return pad.IsButtonDown(button);
        }
    }
}
