using System;
using Microsoft.Xna.Framework;

namespace ScreenManagement
{
    /// <summary>
    /// One line of a menu; raises Selected when it is chosen.
    /// </summary>
    public class MenuEntry
    {
        public MenuEntry(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }
    }
}
