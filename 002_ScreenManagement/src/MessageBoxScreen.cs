/*
 * A popup that adds the accept and cancel keys to its message. It raises Accepted or Cancelled
 * with the answering player, then exits, and draws the text centred over a padded gradient. As a
 * popup, it lets ScreenManager keep drawing the screens below it and is not counted as covering
 * them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ScreenManagement
{
    /// <summary>
    /// A popup message that is accepted or cancelled; each event carries the player who answered.
    /// </summary>
    public class MessageBoxScreen : GameScreen
    {
        private string message;
        /// <summary>
        /// Loaded in LoadContent, which AddScreen calls once the manager's content is loaded; Draw
        /// depends on it.
        /// </summary>
        private Texture2D gradient;

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        public MessageBoxScreen(string message)
        {
            this.message = message + "\n\nA button, Space, Enter = ok\nB button, Esc = cancel";
            IsPopup = true;
        }

        public override void LoadContent()
        {
            gradient = ScreenManager.Game.Content.Load<Texture2D>("Textures/Screens/Gradient");
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Select is checked first, so a frame with both answers accepts; the event fires
                // while the box is still on the stack.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (new Vector2(viewport.Width, viewport.Height) - textSize) / 2;
            // Pads 32 pixels left and right and 16 above and below. For example, 400 by 100 text
            // on a 1280 by 720 viewport sits at (440, 310) inside the rectangle (408, 294, 464,
            // 132).
            Rectangle background = new Rectangle((int)textPosition.X - 32, (int)textPosition.Y - 16, (int)textSize.X + 64, (int)textSize.Y + 32);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(gradient, background, Color.White);
            ScreenManager.SpriteBatch.DrawString(font, message, textPosition, Color.White);
            ScreenManager.SpriteBatch.End();
        }
    }
}
