/*
 * Base for menus. HandleInput moves SelectedEntry through MenuEntries, then either raises the
 * selected entry's Selected through OnSelectEntry or calls the virtual OnCancel. Draw writes a
 * centred title at double size above the entries, spaced one and a half lines apart.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ScreenManagement
{
    /// <summary>
    /// A title over a list of entries: up and down move the selection, select raises the
    /// selected entry's Selected and cancel calls OnCancel.
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
        private List<MenuEntry> menuEntries = new List<MenuEntry>();
        private string menuTitle;

        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;
        }

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        /// <summary>
        /// Starts at 0, the first added entry; the wrapping in HandleInput keeps it in range while
        /// entries exist.
        /// </summary>
        protected int SelectedEntry { get; set; }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;
            // With no entries, moving and selecting are skipped and only cancel works. Moving up
            // adds Count before the modulo because C#'s % keeps the sign: with 4 entries, 0
            // becomes (0 + 4 - 1) % 4 = 3 rather than -1.
            if (menuEntries.Count > 0)
            {
                // Both ends wrap around.
                if (input.IsMenuUp(ControllingPlayer))
                    SelectedEntry = (SelectedEntry + menuEntries.Count - 1) % menuEntries.Count;
                if (input.IsMenuDown(ControllingPlayer))
                    SelectedEntry = (SelectedEntry + 1) % menuEntries.Count;

                if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                {
                    // Returning here means a frame that has both select and cancel only selects.
                    menuEntries[SelectedEntry].OnSelectEntry(playerIndex);
                    return;
                }
            }
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                OnCancel(playerIndex);
        }

        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Lets an entry such as Back cancel the menu.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            float middle = ScreenManager.GraphicsDevice.Viewport.Width / 2;

            spriteBatch.Begin();
            // The origin is half the unscaled text size, so at scale 2 the title stays centred on
            // (middle, 100).
            spriteBatch.DrawString(font, menuTitle, new Vector2(middle, 100), Color.White, 0, font.MeasureString(menuTitle) / 2, 2, SpriteEffects.None, 0);
            Vector2 position = new Vector2(0, 180);
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // The selected entry is marked in yellow.
                string text = menuEntries[i].Text;
                position.X = middle - font.MeasureString(text).X / 2;
                spriteBatch.DrawString(font, text, position, i == SelectedEntry ? Color.Yellow : Color.White);
                position.Y += font.LineSpacing * 1.5f;
            }
            spriteBatch.End();
        }
    }
}
