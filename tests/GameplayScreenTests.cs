/*
 * Drives the game through its menus with scripted keys and pad buttons to start a board. It then
 * checks tile counts and icons, the first-team announcement, camera controls and limits, a fade,
 * the return to the menu and quadtree culling. Each Press holds its input for one frame and
 * releases it on the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HexTileBoard;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ScreenManagement;
using Xunit;

namespace Tests
{
    public class GameplayScreenTests : GameTest
    {
        public GameplayScreenTests(GameFixture fixture) : base(fixture) { }

        /// <summary>
        /// Options, Blue alone Local on pad One, the size stepped left from Large, then Start.
        /// </summary>
        private GameplayScreen StartBoard(int sizeStepsLeft)
        {
            // The first two presses use pad One's A; the rest use the keyboard, which
            // ScriptedInput copies to every player index.
            Press(PlayerIndex.One, Buttons.A);
            Press(PlayerIndex.One, Buttons.A);
            Press(Keys.Down);
            Press(Keys.Enter);
            Press(Keys.Enter);
            Press(Keys.Down);
            Press(Keys.Down);
            Press(Keys.Down);
            for (int i = 0; i < sizeStepsLeft; i++)
                Press(Keys.Left);
            Press(Keys.Down);
            Press(Keys.Enter);
            return Assert.IsType<GameplayScreen>(Top);
        }

        [Fact]
        public void StartLaysABoardThatGrowsWithSizeWithAnIconOverEveryNonDesertTileAndAnnouncesTheFirstTeam()
        {
            Run(() =>
            {
                // Two steps left gives 37 tiles; Large, reached after Restart returns to the start
                // screen, gives 169.
                Assert.Equal(37, StartBoard(2).tiles.Count);

                Restart();
                GameplayScreen gameplay = StartBoard(0);
                Assert.Equal(169, gameplay.tiles.Count);
                Assert.NotEqual(Color.CornflowerBlue, Pixel(640, 360));

                // Read by reflection: each resource's buffer must hold six vertices per tile of
                // that resource, and a null buffer counts as zero.
                Dictionary<HexTileResource, VertexBuffer> icons = Field<Dictionary<HexTileResource, VertexBuffer>>(gameplay.billboard, "vertexBuffers");
                foreach (HexTileResource resource in icons.Keys)
                    Assert.Equal(6 * gameplay.tiles.Count(tile => tile.Resource == resource), icons[resource]?.VertexCount ?? 0);

                Assert.Equal(PlayerColor.Blue, gameplay.firstPlayer);
                DynamicTextLine announcement = Assert.Single(gameplay.textLines);
                Assert.Contains("Blue", announcement.Text);
                Vector2 start = announcement.Position;
                // After four half-second frames (two seconds), the line has risen and is
                // part-faded, with Color's alpha byte equal to the truncated AlphaValue * 255.
                // Three more frames, 3.5 seconds in all, remove it.
                for (int i = 0; i < 4; i++)
                    Frame(0.5);
                Assert.True(announcement.Position.Y < start.Y);
                Assert.InRange(announcement.AlphaValue, 0.01f, 0.99f);
                Assert.Equal((byte)(announcement.AlphaValue * 255), announcement.Color.A);
                for (int i = 0; i < 3; i++)
                    Frame(0.5);
                Assert.Empty(gameplay.textLines);
            });
        }

        [Fact]
        public void EachControlMovesTheCameraWithinItsLimits()
        {
            Run(() =>
            {
                SimpleCamera camera = StartBoard(2).camera;
                Vector3 startPosition = camera.CameraPosition, startTarget = camera.CameraTarget;

                // Holding LeftShoulder for 30 frames orbits the camera: the position moves but its
                // distance to the target holds to two decimals. Holding E for the same time brings
                // X back.
                Hold(0.5, PlayerIndex.One, Buttons.LeftShoulder);
                Assert.NotEqual(startPosition, camera.CameraPosition);
                Assert.Equal(Vector3.Distance(startPosition, startTarget), Vector3.Distance(camera.CameraPosition, startTarget), 2);
                Hold(0.5, PlayerIndex.One, Keys.E);
                Assert.Equal(startPosition.X, camera.CameraPosition.X, 1);

                // Zooming eases toward heights strictly between 150 and 800.
                SetGamePad(PlayerIndex.One, new GamePadState(Vector2.Zero, Vector2.Zero, 0, 1, (Buttons)0));
                // The fourth GamePadState argument is the right trigger, fully pressed; after one
                // frame only the desired height has dropped, and the camera is still easing toward
                // it.
                Frame();
                Assert.True(camera.DesiredPosition.Y < startPosition.Y);
                Assert.True(camera.IsMoving);
                for (int i = 0; i < 300; i++)
                    Frame();
                // After 300 frames the desired height rests within 10 of the lower limit; holding
                // X for five seconds drives it near 800, and five more seconds bring the position
                // onto it exactly.
                Assert.InRange(camera.DesiredPosition.Y, 150, 160);
                SetGamePad(PlayerIndex.One, new GamePadState());
                Hold(5, PlayerIndex.One, Keys.X);
                Assert.InRange(camera.DesiredPosition.Y, 790, 800);
                for (int i = 0; i < 300; i++)
                    Frame();
                Assert.Equal(camera.DesiredPosition, camera.CameraPosition);

                Hold(0.5, PlayerIndex.One, Keys.Up);
                Assert.True(camera.CameraTarget.Z < startTarget.Z);
                // Clicking the left stick returns position and target exactly to where the board
                // started.
                Press(PlayerIndex.One, Buttons.LeftStick);
                Assert.Equal(startPosition, camera.CameraPosition);
                Assert.Equal(startTarget, camera.CameraTarget);

                // The target stops at the edge of the board's sphere.
                SetGamePad(PlayerIndex.One, new GamePadState(new Vector2(1, 0), Vector2.Zero, 0, 0, (Buttons)0));
                // Ten seconds of full right stick push the target along +X until it stops inside
                // the sphere, within 3 of its radius.
                for (int i = 0; i < 600; i++)
                    Frame();
                SetGamePad(PlayerIndex.One, new GamePadState());
                Assert.Equal(ContainmentType.Contains, BoardVariables.boundingSphere.Contains(camera.CameraTarget));
                Assert.InRange(camera.CameraTarget.X, BoardVariables.boundingSphere.Radius - 3, BoardVariables.boundingSphere.Radius);

                // A split-screen camera keeps its narrower view while a zoom eases.
                SimpleCamera half = new SimpleCamera();
                half.Create(startPosition, startTarget, Game.GraphicsDevice.Viewport, SimpleCamera.ViewportLocation.TopHalf);
                // M22 is the projection's vertical scale; one 16 ms update with the zoom still
                // easing must leave it unchanged to three decimals.
                float yScale = half.ProjectionMatrix.M22;
                half.Zoom(100);
                half.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
                Assert.NotEqual(half.DesiredPosition, half.CameraPosition);
                Assert.Equal(yScale, half.ProjectionMatrix.M22, 3);
            });
        }

        [Fact]
        public void AFadeStopsOnItsEndValue()
        {
            Run(() =>
            {
                // 60 updates of 16 ms (960 ms) must leave alpha held at 0.5; the colour alpha is
                // 127 because 0.5 * 255 = 127.5 truncates.
                DynamicTextLine line = new DynamicTextLine("Half", Vector2.Zero, Manager.Font, Color.White, 1f, -0.001f, 0, 0.5f, 5000, DynamicTextLine.OriginType.Mid);
                for (int i = 0; i < 60; i++)
                    line.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
                Assert.Equal(0.5f, line.AlphaValue);
                Assert.Equal(127, line.Color.A);
            });
        }

        [Fact]
        public void BackAsksAndAcceptingReturnsToAMainMenuThatStillOpensEveryScreen()
        {
            Run(() =>
            {
                StartBoard(2);
                // Pad One's Back opens the confirmation box, and Escape cancels it, leaving the
                // board on top.
                Press(PlayerIndex.One, Buttons.Back);
                Assert.IsType<MessageBoxScreen>(Top);
                Press(Keys.Escape);
                Assert.IsType<GameplayScreen>(Top);

                Press(Keys.Escape);
                Press(Keys.Enter);
                // Escape and Enter reopen and accept the box; the extra frame lets the switch to
                // the menu finish before the stack is checked.
                Frame();
                Assert.IsType<MainMenuScreen>(Assert.Single(Manager.GetScreens()));
                foreach (Type screen in new[] { typeof(OptionsMenuScreen), typeof(HowToPlayScreen), typeof(CreditsScreen) })
                {
                    // Enter opens the selected entry, Back leaves it and Down moves on, so the
                    // listed types must follow the main menu's entry order.
                    Press(Keys.Enter);
                    Assert.IsType(screen, Top);
                    Press(Keys.Back);
                    Press(Keys.Down);
                }
            });
        }

        [Fact]
        public void TheQuadtreeGivesBackTheTilesInSightAndKeepsNoneOutsideItsBox()
        {
            Run(() =>
            {
                // The box spans -100 to 100 in X and Z, so a tile at X = 150 lies outside it and
                // is refused.
                Quadtree quadtree = new Quadtree(new BoundingBox(new Vector3(-100, -10, -100), new Vector3(100, 10, 100)), 3);
                TileSimple near = new TileSimple(new Vector3(80, 0, 80), HexTileResource.Clay);
                TileSimple far = new TileSimple(new Vector3(-80, 0, -80), HexTileResource.Wood);
                Assert.True(quadtree.AddTile(near));
                Assert.True(quadtree.AddTile(far));
                Assert.False(quadtree.AddTile(new TileSimple(new Vector3(150, 0, 0), HexTileResource.Iron)));

                // A narrow view down onto the near corner.
                Matrix view = Matrix.CreateLookAt(new Vector3(80, 50, 80), new Vector3(80, 0, 80), Vector3.Forward);
                // A 0.3 radian view looking straight down from 50 above the near tile sees only
                // that tile, so the list must hold it alone.
                Matrix projection = Matrix.CreatePerspectiveFieldOfView(0.3f, 1, 1, 100);
                List<TileSimple> visible = new List<TileSimple>();
                quadtree.GetVisibleTiles(new BoundingFrustum(view * projection), visible);
                Assert.Equal(new[] { near }, visible);
            });
        }
    }
}
