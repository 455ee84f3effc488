/*
 * Tests the options menu: the text of its entries as team and board-size values step round, and
 * what starting a game does for different team setups. OpenOptions presses A twice for one player,
 * once to leave the start screen and once to take Options, the first main-menu entry. Select moves
 * down from the current selection and then presses Enter, so its count is relative to where the
 * selection already is. Entries are read by index from the private menuEntries list, with Blue
 * Team at 0, Size at 4 and the start entry at 5.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ScreenManagement;
using Xunit;

namespace Tests
{
    public class OptionsMenuScreenTests : GameTest
    {
        public OptionsMenuScreenTests(GameFixture fixture) : base(fixture) { }

        private GameScreen OpenOptions(PlayerIndex player)
        {
            Press(player, Buttons.A);
            Press(player, Buttons.A);
            return Top;
        }

        /// <summary>
        /// Index 0 is Blue Team and 4 is Size; an index past the list throws.
        /// </summary>
        private static string EntryText(GameScreen options, int entry) => Field<List<MenuEntry>>(options, "menuEntries")[entry].Text;

        private void Select(int downPresses)
        {
            for (int i = 0; i < downPresses; i++)
                Press(Keys.Down);
            Press(Keys.Enter);
        }

        [Fact]
        public void TeamsAndSizeStepRoundBothWaysAndTheEntriesFollow()
        {
            Run(() =>
            {
                GameScreen options = OpenOptions(PlayerIndex.One);
                Assert.IsType<OptionsMenuScreen>(options);
                Assert.Equal("Blue Team: Local", EntryText(options, 0));

                // Enter, Right and RightShoulder step a value forward, and Left and DPadLeft step
                // it back, wrapping round at either end: Local, AI, Closed, then Local again.
                Press(Keys.Enter);
                Assert.Equal("Blue Team: AI", EntryText(options, 0));
                Press(Keys.Right);
                Assert.Equal("Blue Team: Closed", EntryText(options, 0));
                Press(Keys.Right);
                Assert.Equal("Blue Team: Local", EntryText(options, 0));
                Press(PlayerIndex.One, Buttons.DPadLeft);
                Assert.Equal("Blue Team: Closed", EntryText(options, 0));

                // Select(4) goes from Blue Team down to Size and steps it once to Huge; after
                // Enormous the next size wraps round to Tiny.
                Select(4);
                Assert.Equal("Size: Huge", EntryText(options, 4));
                Press(Keys.Right);
                Assert.Equal("Size: Enormous", EntryText(options, 4));
                Press(PlayerIndex.One, Buttons.RightShoulder);
                Assert.Equal("Size: Tiny", EntryText(options, 4));
                Press(Keys.Left);
                Assert.Equal("Size: Enormous", EntryText(options, 4));

                Press(Keys.Back);
                Assert.IsType<MainMenuScreen>(Top);
            });
        }

        [Fact]
        public void AHugeBoardUnderTheTrialAsksForSignInAndStartsNothing()
        {
            Run(() =>
            {
                OpenOptions(PlayerIndex.One);
                // From Size, Select(1) goes down to the start entry with the board set to Huge.
                Select(4);
                Select(1);

                Assert.IsType<MessageBoxScreen>(Top);
                // The message box opens with a sign-in request in place of the board.
                Assert.StartsWith("Please sign in", Field<string>(Top, "message"));
                // Accepting the message brings the options screen back after one frame, and no
                // gameplay screen is started.
                Press(Keys.Enter);
                Frame();
                Assert.IsType<OptionsMenuScreen>(Top);
            });
        }

        [Fact]
        public void OneLocalTeamOrOnlyAITeamsGoThroughTheLoadingScreenToTheBoard()
        {
            Run(() =>
            {
                OpenOptions(PlayerIndex.Four);
                // Entry 1 is stepped twice, once by Select and once by the extra Enter, and
                // Select(4) then starts from entry 5.
                Select(1);
                Press(Keys.Enter);
                Select(4);

                // The loading screen has exited every other screen.
                GameplayScreen gameplay = Assert.IsType<GameplayScreen>(Assert.Single(Manager.GetScreens()));
                // Only the first slot gets a controller, the player who opened the options; the
                // other slots stay null.
                Assert.Equal(new PlayerIndex?[] { PlayerIndex.Four, null, null, null }, gameplay.controllers);

                // OpenOptions is called again after Restart, so Restart is expected to return to
                // the start screen with the default entries.
                Restart();
                OpenOptions(PlayerIndex.One);
                Select(0);
                Select(1);
                Select(4);
                gameplay = Assert.IsType<GameplayScreen>(Assert.Single(Manager.GetScreens()));
                // With Blue stepped to AI and entry 1 stepped once, no slot gets a controller.
                Assert.Equal(new PlayerIndex?[] { null, null, null, null }, gameplay.controllers);
            });
        }

        [Fact]
        public void TwoLocalTeamsArePairedByThePadThatAnswersAndCancelClearsThePairing()
        {
            Run(() =>
            {
                GameScreen options = OpenOptions(PlayerIndex.One);
                // Starting with the default teams asks for a second pad, and the player who chose
                // start is stored as blue first.
                Select(5);
                Assert.IsType<MessageBoxScreen>(Top);
                Assert.Equal(PlayerIndex.One, Field<PlayerIndex?>(options, "blueIndex"));

                // B from a different pad cancels the question, and this also clears the stored
                // blue player.
                Press(PlayerIndex.Three, Buttons.B);
                Assert.Same(options, Top);
                Assert.Null(Field<PlayerIndex?>(options, "blueIndex"));

                // B still held on the frame after it cancels leaves the options screen open.
                Press(Keys.Enter);
                // B is held for two frames: the first cancels the message box, and the second must
                // not count as a new press that backs out of the options.
                Hold(2 / 60.0, PlayerIndex.One, Buttons.B);
                Assert.Same(options, Top);

                Press(Keys.Enter);
                // Player three, answering with A, becomes the controller of the second slot.
                Press(PlayerIndex.Three, Buttons.A);
                GameplayScreen gameplay = Assert.IsType<GameplayScreen>(Assert.Single(Manager.GetScreens()));
                Assert.Equal(new PlayerIndex?[] { PlayerIndex.One, PlayerIndex.Three, null, null }, gameplay.controllers);
                // The test only checks that the first team to move is one of the two local teams.
                Assert.Contains(gameplay.firstPlayer, new[] { HexTileBoard.PlayerColor.Blue, HexTileBoard.PlayerColor.Red });
            });
        }
    }
}
