/*
 * Title screen with a single unlabelled menu entry, shown as a controller Start-button icon.
 * Selecting it opens MainMenuScreen for the player who selected it and removes this screen, while
 * cancelling asks for confirmation before exiting the game.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace ScreenManagement
{
    class StartScreen : MenuScreen
    {
      private Texture2D startButton;

      public StartScreen() : base("")
      {
        MenuEntry startButton = new MenuEntry("");
        startButton.Selected += startButtonSelected;
        MenuEntries.Add(startButton);
      }

      public override void LoadContent()
      {
        ContentManager content = this.ScreenManager.Game.Content;
        // Loaded through the game's shared content manager, so it is not released along with this
        // screen.
        startButton = content.Load<Texture2D>("Textures/Icons/xboxControllerStart");
        base.LoadContent();
      }

      public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
      {
        Boolean active = IsActive;
        base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
      }

     public override void Draw(GameTime gameTime)
     {
       ScreenManager.SpriteBatch.Begin();
       // Centred horizontally, with its centre two-thirds of the way down; integer maths gives 720
       // / 3 * 2 = 480 on a 720-pixel-high viewport.
       ScreenManager.SpriteBatch.Draw(startButton, new Vector2(
        ScreenManager.GraphicsDevice.Viewport.Width / 2 - startButton.Width / 2,
        ScreenManager.GraphicsDevice.Viewport.Height / 3 * 2 - startButton.Height / 2),
        Color.White);
       ScreenManager.SpriteBatch.End();
       base.Draw(gameTime);
     }

      protected override void OnCancel(PlayerIndex playerIndex)
      {
        var confirmExitMessageBox = new MessageBoxScreen("Are you sure you want to exit the game?");
        confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;
        ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
      }

      void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
      {
        ScreenManager.Game.Exit();
      }
      void startButtonSelected(object sender, PlayerIndexEventArgs e)
      {
        // The new menu is bound to the player who pressed, and this screen leaves the stack
        // beneath it.
        ScreenManager.AddScreen(new MainMenuScreen(), e.PlayerIndex);
        ScreenManager.RemoveScreen(this);
      }
    }
}
