using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ScreenManagement
{
    /// <summary>
    /// The keyboard and the four gamepads, as they are this frame and as they were the frame
    /// before. The one keyboard is read into every player's slot.
    /// </summary>
    public class InputState
    {
        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];

        public readonly KeyboardState[] LastKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];

        /// <summary>
        /// Reads the devices; called once a frame by the screen manager.
        /// </summary>
        public virtual void Update()
        {
            KeyboardState keyboard = Keyboard.GetState();
            for (int i = 0; i < MaxInputs; i++)
            {
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                CurrentKeyboardStates[i] = keyboard;
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        public bool IsNewKeyPress(Keys key, PlayerIndex playerIndex)
        {
            int i = (int)playerIndex;
            return CurrentKeyboardStates[i].IsKeyDown(key) && LastKeyboardStates[i].IsKeyUp(key);
        }

        public bool IsNewButtonPress(Buttons button, PlayerIndex playerIndex)
        {
            int i = (int)playerIndex;
            return CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button);
        }

        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewPress(controllingPlayer, out playerIndex, new[] { Keys.Enter, Keys.Space }, Buttons.A, Buttons.Start);
        }

        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewPress(controllingPlayer, out playerIndex, new[] { Keys.Escape }, Buttons.B, Buttons.Back);
        }

        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(controllingPlayer, out playerIndex, new[] { Keys.Up }, Buttons.DPadUp, Buttons.LeftThumbstickUp);
        }

        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewPress(controllingPlayer, out playerIndex, new[] { Keys.Down }, Buttons.DPadDown, Buttons.LeftThumbstickDown);
        }

        /// <summary>
        /// A new press of any of the keys or buttons by the controlling player, or by any player
        /// when there is none; playerIndex tells who pressed.
        /// </summary>
        private bool IsNewPress(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex, Keys[] keys, params Buttons[] buttons)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                playerIndex = (PlayerIndex)i;
                if (controllingPlayer.HasValue && controllingPlayer.Value != playerIndex)
                    continue;

                foreach (Keys key in keys)
                    if (IsNewKeyPress(key, playerIndex))
                        return true;
                foreach (Buttons button in buttons)
                    if (IsNewButtonPress(button, playerIndex))
                        return true;
            }
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }
    }
}
