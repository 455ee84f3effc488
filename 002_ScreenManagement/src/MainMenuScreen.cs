/*
 * Builds a four-entry main menu. The first three entries push a new screen for the player who
 * pressed select, while Exit and cancel both open a confirmation box that exits the game on
 * accept.
 */
using Microsoft.Xna.Framework;

namespace ScreenManagement
{
    /// <summary>
    /// Opens the options, how-to-play and credits screens, controlled by the player who chose
    /// them, and asks before exiting the game.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        public MainMenuScreen()
            : base("Main Menu")
        {
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry howToPlayMenuEntry = new MenuEntry("How To Play");
            MenuEntry creditsMenuEntry = new MenuEntry("Credits");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            // These handlers read ScreenManager when the entry is chosen, not now: it is set only
            // when AddScreen takes this screen, which happens after the constructor.
            optionsMenuEntry.Selected += (sender, e) => ScreenManager.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
            howToPlayMenuEntry.Selected += (sender, e) => ScreenManager.AddScreen(new HowToPlayScreen(), e.PlayerIndex);
            creditsMenuEntry.Selected += (sender, e) => ScreenManager.AddScreen(new CreditsScreen(), e.PlayerIndex);
            // Subscribes MenuScreen's event-shaped OnCancel, which forwards to the override below,
            // so choosing Exit behaves like pressing cancel.
            exitMenuEntry.Selected += OnCancel;

            // Add order sets the indices: SelectedEntry starts at 0 on Options, and Down steps
            // through How To Play, Credits and Exit.
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(howToPlayMenuEntry);
            MenuEntries.Add(creditsMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen("Are you sure you want to exit the game?");
            confirmExitMessageBox.Accepted += (sender, e) => ScreenManager.Game.Exit();
            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }
    }
}
