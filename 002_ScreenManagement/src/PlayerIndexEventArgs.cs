using System;
using Microsoft.Xna.Framework;

namespace ScreenManagement
{
    /// <summary>
    /// Carries the player who selected a menu entry or answered a message box.
    /// </summary>
    public class PlayerIndexEventArgs : EventArgs
    {
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; private set; }
    }
}
