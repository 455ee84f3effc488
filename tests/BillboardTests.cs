/*
 * Checks that an icon added for a clay tile at the origin is drawn above that tile, and still
 * covers the expected point after the camera turns and zooms. It does this by drawing over black
 * and reading back single pixels.
 */
using System.Collections.Generic;
using HexTileBoard;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests
{
    public class BillboardTests : GameTest
    {
        public BillboardTests(GameFixture fixture) : base(fixture) { }

        /// <summary>
        /// The colour an icon pixel is expected to read back as.
        /// </summary>
        private static readonly Color Clay = new Color(181, 86, 47);

        /// <summary>
        /// Clears the screen, draws the icons and reads the pixel where a point at the given
        /// height above the tile at the origin lands.
        /// </summary>
        private Color DrawAndRead(Billboard billboard, SimpleCamera camera, float height)
        {
            Game.GraphicsDevice.Clear(Color.Black);
            billboard.DrawBillboards(camera);
            // Projects with an identity world matrix, so the point is in board space straight
            // above the origin; Pixel takes the screen position truncated to whole pixels.
            Vector3 screen = camera.CustomViewport.Project(new Vector3(0, BoardVariables.billboardElevation + height, 0), camera.ProjectionMatrix, camera.ViewMatrix, Matrix.Identity);
            return Pixel((int)screen.X, (int)screen.Y);
        }

        [Fact]
        public void AnUprightIconStandsOverItsTileFacingTheCameraAsItTurnsAndZooms()
        {
            Run(() =>
            {
                Billboard billboard = new Billboard(Game);
                billboard.AddBillboardItem(HexTileResource.Clay, new List<TileSimple> { new TileSimple(Vector3.Zero, HexTileResource.Clay) });
                SimpleCamera camera = new SimpleCamera();
                camera.Create(new Vector3(0, 60, 60), Vector3.Zero, Game.GraphicsDevice.Viewport, SimpleCamera.ViewportLocation.FullScreen);
                camera.Update(new GameTime());

                // Points 1 and 7 above the icon elevation hit the icon and points at -1 and 9 miss
                // it, which bounds the icon's height from both sides.
                Assert.Equal(Clay, DrawAndRead(billboard, camera, 1));
                Assert.Equal(Clay, DrawAndRead(billboard, camera, 7));
                Assert.Equal(Color.Black, DrawAndRead(billboard, camera, -1));
                Assert.Equal(Color.Black, DrawAndRead(billboard, camera, 9));

                camera.RotateAroundLookatY(2);
                camera.Zoom(-40);
                // 300 updates of 1/60 s give the camera five seconds of game time to settle before
                // the read.
                for (int i = 0; i < 300; i++)
                    camera.Update(new GameTime(default, System.TimeSpan.FromSeconds(1 / 60.0)));
                Assert.Equal(Clay, DrawAndRead(billboard, camera, 4));

                // An empty list leaves the earlier icons in place.
                billboard.AddBillboardItem(HexTileResource.Clay, new List<TileSimple>());
                Assert.Equal(Clay, DrawAndRead(billboard, camera, 4));
            });
        }
    }
}
