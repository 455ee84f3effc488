/*
 * Starts the game: a 1280x720 window whose screen manager, added as a component, opens on the
 * start screen, and a Main that runs it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ScreenManagement
{
    /// <summary>
    /// The game: a 1280x720 window whose screen manager opens on the start screen.
    /// </summary>
    public class HexTileGame : Game
    {
        private GraphicsDeviceManager graphics;

        public HexTileGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";

            ScreenManager screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            // A null controlling player lets any player's input drive the start screen.
            screenManager.AddScreen(new StartScreen(), null);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Clears to black before the components, the screen manager among them, draw.
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }

    static class Program
    {
        static void Main()
        {
            using (HexTileGame game = new HexTileGame())
                game.Run();
        }
    }
}
