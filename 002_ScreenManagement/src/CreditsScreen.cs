/*
 * Shows a credits screen: a tinted gradient backdrop with centred white text lines, each with a
 * black drop shadow. LoadContent must run before Draw, because Draw uses the font and texture it
 * loads. HandleInput watches for a back command from the controlling player. It then sets a flag
 * that stops all further drawing and asks the screen to exit.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using HexTileBoard;

namespace ScreenManagement
{
    class CreditsScreen : MenuScreen
    {
        /// <summary>
        /// Created only when still null, so a later LoadContent call reuses the same manager.
        /// </summary>
        private ContentManager content;
        private SpriteFont spriteFont;
        private Texture2D gradient;

        /// <summary>
        /// Only Update touches this running total of elapsed seconds.
        /// </summary>
        private double timeSinceIncrement;

        /// <summary>
        /// Set by HandleInput; once true, Draw renders nothing, not even the base menu.
        /// </summary>
        private bool exiting = false;
        private int yRoot = 92;

        public CreditsScreen()
            : base("Credits")
        {
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            spriteFont = content.Load<SpriteFont>("Fonts/gameFontSmall");
            gradient = content.Load<Texture2D>("Textures/Screens/Gradient");
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Seconds are added only while the total is at or below 0.03, so it stops growing
            // after the first frame that passes that mark, e.g. 0.016 + 0.016 = 0.032.
            if(timeSinceIncrement <= 30.0f/1000.0f)
            { 
                timeSinceIncrement += gameTime.ElapsedGameTime.TotalSeconds;
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            if (!exiting)
            {
                // Holds the full viewport width. Each line is centred at middle / 2 minus half its
                // measured width, e.g. width 1280 and text 300 wide gives x = 640 - 150 = 490.
                int middle = ScreenManager.GraphicsDevice.Viewport.Width;
                SpriteBatch sb = ScreenManager.SpriteBatch;
                sb.Begin();
                // Stretches the gradient over a fixed 1280x720 area whatever the viewport size,
                // tinted to 0.7 on every channel.
                sb.Draw(gradient, new Rectangle(0, 0, 1280, 720), new Color(0.7f, 0.7f, 0.7f, 0.7f));

                // The black pass is offset 2 pixels right and down (y 202 against 200), forming
                // the shadow.
                sb.DrawString(spriteFont, "Development/Graphics/Sound Effects: ",
                    new Vector2(((middle / 2) - (spriteFont.MeasureString("Development/Graphics/Sound Effects: ").X / 2)) + 2, 202),
                    Color.Black);
                sb.DrawString(spriteFont, "Alex Morgan",
                    new Vector2(middle / 2 - spriteFont.MeasureString("Alex Morgan").X / 2 + 2, 202 + spriteFont.LineSpacing),
                    Color.Black);
                // Rows sit at LineSpacing multiples 0, 1, 3, 4 and 5, leaving row 2 blank between
                // the two credit groups.
                sb.DrawString(spriteFont, "Music Composer: ",
                    new Vector2(middle / 2 - spriteFont.MeasureString("Music Composer: ").X / 2 + 2, 202 + spriteFont.LineSpacing * 3),
                    Color.Black);
                sb.DrawString(spriteFont, "Sam Rivers/samrivers.example",
                    new Vector2(middle / 2 - spriteFont.MeasureString("Sam Rivers/samrivers.example").X / 2 + 2, 202 + spriteFont.LineSpacing * 4),
                    Color.Black);
                sb.DrawString(spriteFont, "\"TheComingNight - NightFall\"",
                    new Vector2(middle / 2 - spriteFont.MeasureString("\"TheComingNight - NightFall\"").X / 2 + 2, 202+ spriteFont.LineSpacing * 5),
                    Color.Black);

                // The white pass must come after the black one in the same batch so the text sits
                // on top of its shadow.
                sb.DrawString(spriteFont, "Development/Graphics/Sound Effects: ",
                    new Vector2(middle / 2 - spriteFont.MeasureString("Development/Graphics/Sound Effects: ").X / 2, 200),
                    Color.White);
                sb.DrawString(spriteFont, "Alex Morgan",
                    new Vector2(middle / 2 - spriteFont.MeasureString("Alex Morgan").X / 2, 200 + spriteFont.LineSpacing),
                    Color.White);
                sb.DrawString(spriteFont, "Music Composer: ",
                    new Vector2(middle / 2 - spriteFont.MeasureString("Music Composer: ").X / 2, 200 + spriteFont.LineSpacing * 3),
                    Color.White);
                sb.DrawString(spriteFont, "Sam Rivers/samrivers.example",
                    new Vector2(middle / 2 - spriteFont.MeasureString("Sam Rivers/samrivers.example").X / 2, 200 + spriteFont.LineSpacing * 4),
                    Color.White);
                sb.DrawString(spriteFont, "\"TheComingNight - NightFall\"",
                    new Vector2(middle / 2 - spriteFont.MeasureString("\"TheComingNight - NightFall\"").X / 2, 200 + spriteFont.LineSpacing * 5),
                    Color.White);

                ScreenManager.SpriteBatch.End();
                // The base menu is drawn after this batch ends, so it sits over the credits.
                base.Draw(gameTime);
            }
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            // Read input from keyboard and gamepad
            if (input.CurrentKeyboardStates[(int)ControllingPlayer].IsKeyDown(Keys.Back) ||
                input.CurrentGamePadStates[(int)ControllingPlayer].IsButtonDown(Buttons.B) ||
                input.CurrentGamePadStates[(int)ControllingPlayer].IsButtonDown(Buttons.Back))
            {
                // The flag is set before ExitScreen so Draw shows nothing from now on.
                exiting = true;
                ExitScreen();
            }
            // Base input handling still runs in the same call after an exit request.
            base.HandleInput(gameTime, input);
        }

    }
}
