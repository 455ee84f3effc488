/*
 * Drives the menus end to end inside Run: it feeds keyboard and gamepad input through the base
 * test's Press, Hold, Frame and SetGamePad helpers. After each input it checks which screen is on
 * top of the screen manager, which player controls it, private fields read by name through Field,
 * and pixels in the back buffer. The tests cover the start screen, the exit question, main menu
 * navigation, the paged how-to-play screen and the credits screen.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ScreenManagement;
using Xunit;

namespace Tests
{
    public class MenuScreenTests : GameTest
    {
        public MenuScreenTests(GameFixture fixture) : base(fixture) { }

        [Fact]
        public void StartScreenShowsTheIconAndOpensTheMainMenuForThePlayerWhoPressed()
        {
            Run(() =>
            {
                // The test expects the start screen on top before any input, and every test here
                // navigates from that state.
                Assert.IsType<StartScreen>(Top);
                // The placeholder icon is drawn centred at two thirds of the height.
                Assert.Equal(new Color(208, 208, 208), Pixel(640, 480));

                // Player two presses, so the check below shows the menu takes the pressing player
                // as its controller rather than player one.
                Press(PlayerIndex.Two, Buttons.A);

                // Single() also proves the start screen removed itself instead of staying beneath
                // the main menu.
                Assert.IsType<MainMenuScreen>(Manager.GetScreens().Single());
                Assert.Equal(PlayerIndex.Two, Top.ControllingPlayer);
            });
        }

        [Fact]
        public void CancelAsksBeforeExitingAndCancellingTheQuestionStays()
        {
            Run(() =>
            {
                bool exiting = false;
                // Cancelling the Exiting event lets the test see the exit request while the game
                // keeps running.
                Game.Exiting += (sender, e) => { exiting = true; e.Cancel = true; };

                Press(Keys.Escape);
                Assert.IsType<MessageBoxScreen>(Top);
                // Escape on the message box cancels it and returns to the start screen.
                Press(Keys.Escape);
                Assert.IsType<StartScreen>(Top);
                // One frame is run so an exit request raised by the cancel would already have
                // fired before the check.
                Game.RunOneFrame();
                Assert.False(exiting);

                Press(Keys.Escape);
                // Escape asks the question again and Enter accepts it; the exit is only seen after
                // the following frame.
                Press(Keys.Enter);
                Game.RunOneFrame();
                Assert.True(exiting);
            });
        }

        [Fact]
        public void MainMenuOpensEachScreenForThePlayerWhoChoseItAndAsksBeforeExit()
        {
            Run(() =>
            {
                // Start leaves the start screen for player three, and A then picks the first
                // entry, Options.
                Press(PlayerIndex.Three, Buttons.Start);
                Press(PlayerIndex.Three, Buttons.A);
                Assert.IsType<OptionsMenuScreen>(Top);
                Assert.Equal(PlayerIndex.Three, Top.ControllingPlayer);
                // B backs out of Options and the selection stays on that entry, so a single
                // DPadDown reaches How To Play.
                Press(PlayerIndex.Three, Buttons.B);

                Press(PlayerIndex.Three, Buttons.DPadDown);
                Press(PlayerIndex.Three, Buttons.A);
                Assert.IsType<HowToPlayScreen>(Top);
                Press(PlayerIndex.Three, Buttons.Back);

                // A keyboard press with no player index still moves this menu, which player three
                // opened; Down goes from How To Play to Credits.
                Press(Keys.Down);
                Press(Keys.Enter);
                Assert.IsType<CreditsScreen>(Top);
                Press(Keys.Back);
                Assert.IsType<MainMenuScreen>(Top);

                // Up past the first entry wraps to Exit.
                Press(Keys.Up);
                // From Credits the three presses go to How To Play, then Options, then wrap round,
                // so Exit is the last of four entries.
                Press(Keys.Up);
                Press(Keys.Up);
                Press(Keys.Enter);
                Assert.IsType<MessageBoxScreen>(Top);
                // The message box is pushed over the main menu, which stays underneath at index
                // zero.
                Assert.IsType<MainMenuScreen>(Manager.GetScreens()[0]);
            });
        }

        [Fact]
        public void HowToPlayTurnsItsSixPagesWithWrapNoFasterThanEveryThreeTenthsOfASecond()
        {
            Run(() =>
            {
                // Enter leaves the start screen, then Down and Enter open How To Play, the second
                // entry.
                Press(Keys.Enter);
                Press(Keys.Down);
                Press(Keys.Enter);
                GameScreen howToPlay = Top;

                // A quarter of a second held turns one page only.
                Frame(0.5);
                Hold(0.25, PlayerIndex.One, Keys.Right);
                // Pages count from 1: page 1 plus one Right gives 2.
                Assert.Equal(2, Field<int>(howToPlay, "currentPage"));
                Frame(0.5);
                Hold(0.25, PlayerIndex.One, Buttons.DPadLeft);
                Assert.Equal(1, Field<int>(howToPlay, "currentPage"));
                Frame(0.5);
                Hold(0.25, PlayerIndex.One, Keys.Left);
                // Left from page 1 wraps round to page 6, the last page.
                Assert.Equal(6, Field<int>(howToPlay, "currentPage"));
                Frame(0.5);
                // A left thumbstick pushed fully right with no buttons also turns the page, so
                // page 6 wraps round to 1.
                SetGamePad(PlayerIndex.One, new GamePadState(Vector2.UnitX, Vector2.Zero, 0, 0, (Buttons)0));
                Frame();
                Assert.Equal(1, Field<int>(howToPlay, "currentPage"));
                // The pad is set back to neutral so the stick is not still pushed during the steps
                // that follow.
                SetGamePad(PlayerIndex.One, new GamePadState());

                Press(Keys.Back);
                Assert.IsType<MainMenuScreen>(Top);
            });
        }

        [Fact]
        public void CreditsShowTheirTextAndGoBack()
        {
            Run(() =>
            {
                Press(Keys.Enter);
                Press(Keys.Down);
                Press(Keys.Down);
                Press(Keys.Enter);
                Assert.IsType<CreditsScreen>(Top);

                // A full-width band of 160 rows starting at y 200 is read back, and the credits
                // text is expected to leave at least one pure white pixel there.
                Color[] band = new Color[1280 * 160];
                Game.GraphicsDevice.GetBackBufferData(new Rectangle(0, 200, 1280, 160), band, 0, band.Length);
                Assert.Contains(band, pixel => pixel == Color.White);

                // Gamepad B backs out as well as the Back key used in the other tests.
                Press(PlayerIndex.One, Buttons.B);
                Assert.IsType<MainMenuScreen>(Top);
            });
        }
    }
}
