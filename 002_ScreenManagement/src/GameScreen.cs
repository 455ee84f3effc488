using Microsoft.Xna.Framework;

namespace ScreenManagement
{
    /// <summary>
    /// One layer of the game's screens: a menu, a popup or the board itself.
    /// </summary>
    public abstract class GameScreen
    {
        public ScreenManager ScreenManager { get; internal set; }

        /// <summary>
        /// The player whose input this screen reads; null reads every player.
        /// </summary>
        public PlayerIndex? ControllingPlayer { get; internal set; }

        /// <summary>
        /// A popup lets the screens below it be drawn.
        /// </summary>
        public bool IsPopup { get; protected set; }

        /// <summary>
        /// True while no screen above takes the input.
        /// </summary>
        public bool IsActive { get; private set; }

        public virtual void LoadContent()
        {
        }

        /// <summary>
        /// Called as the screen is removed.
        /// </summary>
        public virtual void UnloadContent()
        {
        }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            IsActive = !otherScreenHasFocus;
        }

        public virtual void HandleInput(GameTime gameTime, InputState input)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        public void ExitScreen()
        {
            ScreenManager.RemoveScreen(this);
        }
    }
}
