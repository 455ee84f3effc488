using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ScreenManagement
{
    /// <summary>
    /// Keeps the stack of screens: updates them all, gives the input to the topmost one and
    /// draws those that no full screen covers, bottom up.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        private List<GameScreen> screens = new List<GameScreen>();
        private bool isContentLoaded;

        public ScreenManager(Game game)
            : base(game)
        {
            Input = new InputState();
        }

        public SpriteBatch SpriteBatch { get; private set; }

        /// <summary>
        /// The font the menus, message boxes and loading screen write with.
        /// </summary>
        public SpriteFont Font { get; private set; }

        public InputState Input { get; set; }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            Font = Game.Content.Load<SpriteFont>("Fonts/gameFontSmall");
            isContentLoaded = true;
            foreach (GameScreen screen in screens)
                screen.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            Input.Update();

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;
            GameScreen[] screensToUpdate = screens.ToArray();
            for (int i = screensToUpdate.Length - 1; i >= 0; i--)
            {
                GameScreen screen = screensToUpdate[i];
                // A screen that an earlier one removed this frame is passed over.
                if (!screens.Contains(screen))
                    continue;

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
                if (!otherScreenHasFocus)
                {
                    screen.HandleInput(gameTime, Input);
                    otherScreenHasFocus = true;
                }
                if (!screen.IsPopup)
                    coveredByOtherScreen = true;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GameScreen[] screensToDraw = screens.ToArray();
            int bottom = System.Array.FindLastIndex(screensToDraw, screen => !screen.IsPopup);
            for (int i = System.Math.Max(bottom, 0); i < screensToDraw.Length; i++)
                screensToDraw[i].Draw(gameTime);
        }

        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            if (isContentLoaded)
                screen.LoadContent();
            screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            // A screen exited twice in one frame is unloaded once.
            if (screens.Remove(screen) && isContentLoaded)
                screen.UnloadContent();
        }

        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }
    }
}
