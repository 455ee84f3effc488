/*
 * Swaps one set of screens for another in two steps. Load tells every current screen to exit and
 * then pushes a loading screen. That screen's Draw notes when it is the only screen left, and its
 * next Update removes it and adds the waiting screens under the same controlling player. Because
 * Draw sets the flag and Update reads it, at least one frame is drawn first, showing "Loading..."
 * when the load is slow.
 */
using Microsoft.Xna.Framework;

namespace ScreenManagement
{
    /// <summary>
    /// Stands between two sets of screens: every screen is exited, "Loading..." is shown when the
    /// load is slow, then the next screens are added.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        private bool loadingIsSlow;
        /// <summary>
        /// Set by Draw and read by the following Update; it is true only when the manager holds
        /// exactly one screen, this one.
        /// </summary>
        private bool otherScreensAreGone;
        private GameScreen[] screensToLoad;

        private LoadingScreen(bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;
        }

        public static void Load(ScreenManager screenManager, bool loadingIsSlow, PlayerIndex? controllingPlayer, params GameScreen[] screensToLoad)
        {
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            screenManager.AddScreen(new LoadingScreen(loadingIsSlow, screensToLoad), controllingPlayer);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Loads once "Loading..." has been drawn.
            if (otherScreensAreGone)
            {
                // Removed before the new screens are added, so it is unloaded once and not updated
                // again; an empty screensToLoad leaves the stack empty.
                ScreenManager.RemoveScreen(this);
                foreach (GameScreen screen in screensToLoad)
                    ScreenManager.AddScreen(screen, ControllingPlayer);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            otherScreensAreGone = ScreenManager.GetScreens().Length == 1;

            if (loadingIsSlow)
            {
                const string message = "Loading...";
                Vector2 textSize = ScreenManager.Font.MeasureString(message);
                Vector2 textPosition = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height) / 2 - textSize / 2;

                ScreenManager.SpriteBatch.Begin();
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, message, textPosition, Color.White);
                ScreenManager.SpriteBatch.End();
            }
        }
    }
}
