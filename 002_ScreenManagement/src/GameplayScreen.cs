/*
 * Runs one game on the board. LoadContent lays out or takes the tiles, indexes them in a quadtree,
 * builds the camera and the resource billboards, and picks and announces the first team. Each
 * frame, Update advances the camera and the timed text lines. HandleInput turns keyboard and
 * gamepad input into camera rotation, zoom, panning, reset and a quit prompt. Draw renders the
 * tiles the camera's frustum reaches, then the billboards and the text. The four team arrays are
 * indexed in PlayerColor order.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using HexTileBoard;

namespace ScreenManagement
{
    /// <summary>
    /// The board: its tiles seen through the camera, a resource icon over each tile and the
    /// announcement of who plays first. The Local teams' controllers and the keyboard steer the
    /// camera.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        /// <summary>
        /// Input amounts are multiplied by these and by the frame time; for example, one held key
        /// at 60 frames a second turns 1.5 / 60 = 0.025 radians a frame.
        /// </summary>
        private const float RotateSpeed = 1.5f;     // Radians per second.
        private const float ZoomSpeed = 300.0f;     // Units per second.
        private const float TranslateSpeed = 150.0f; // Units per second.

        /// <summary>
        /// A tile's corners from its centre, drawn a little inside its radius so the tiles stand
        /// apart.
        /// </summary>
        private static readonly Vector3[] HexCorners = Enumerable.Range(0, 6)
            .Select(i => new Vector3((float)System.Math.Cos(MathHelper.ToRadians(30 + 60 * i)), 0, (float)System.Math.Sin(MathHelper.ToRadians(30 + 60 * i))) * BoardVariables.tileRadius * 0.95f)
            .ToArray();

        internal List<TileSimple> tiles;
        private BoardSize boardSize;
        /// <summary>
        /// isAI and controllers both follow PlayerColor order: Blue, Red, Green, Yellow.
        /// </summary>
        private bool[] isAI;
        internal PlayerIndex?[] controllers;

        internal Quadtree quadtree;
        internal SimpleCamera camera;
        internal Billboard billboard;
        private BasicEffect tileEffect;
        /// <summary>
        /// Kept so that a reset returns the camera to where LoadContent placed it.
        /// </summary>
        private Vector3 startPosition, startTarget;
        internal List<DynamicTextLine> textLines = new List<DynamicTextLine>();

        /// <summary>
        /// The team that plays first, picked at random among the playing teams.
        /// </summary>
        internal PlayerColor firstPlayer;

        /// <summary>
        /// A null board means a new one of the given size is laid out.
        /// </summary>
        public GameplayScreen(List<TileSimple> board,
                              bool blueAI, PlayerIndex? blueIndex, bool redAI, PlayerIndex? redIndex,
                              bool greenAI, PlayerIndex? greenIndex, bool yellowAI, PlayerIndex? yellowIndex,
                              BoardSize size)
        {
            this.tiles = board;
            this.boardSize = size;
            this.isAI = new bool[] { blueAI, redAI, greenAI, yellowAI };
            this.controllers = new PlayerIndex?[] { blueIndex, redIndex, greenIndex, yellowIndex };
        }

        public override void LoadContent()
        {
            // A board passed in is used as it is. Only a null board is laid out here, and laying
            // it out also replaces BoardVariables.boundingSphere.
            if (tiles == null)
                tiles = BoardConstructor.ConstructBoard(boardSize);

            // The box spans only the tile centres, all at Y 0. Widening it by one tile radius on
            // every axis takes in the tiles' corners and gives the otherwise flat box some height.
            BoundingBox bounds = BoundingBox.CreateFromPoints(tiles.Select(tile => tile.Position));
            Vector3 margin = new Vector3(BoardVariables.tileRadius);
            quadtree = new Quadtree(new BoundingBox(bounds.Min - margin, bounds.Max + margin), 3);
            foreach (TileSimple tile in tiles)
                quadtree.AddTile(tile);

            // Looks at the centre of the sphere set by the last laid-out board, from 250 units up
            // and 250 units along +Z.
            startTarget = BoardVariables.boundingSphere.Center;
            startPosition = startTarget + new Vector3(0, 250, 250);
            camera = new SimpleCamera();
            camera.Create(startPosition, startTarget, ScreenManager.GraphicsDevice.Viewport, SimpleCamera.ViewportLocation.FullScreen);

            billboard = new Billboard(ScreenManager.Game);
            // Builds one billboard group per resource, holding that resource's tiles; Desert gets
            // none, so its tiles show no icon.
            foreach (HexTileResource resource in InstancedDictionaries.resourceListProvider)
                if (resource != HexTileResource.Desert)
                    billboard.AddBillboardItem(resource, tiles.Where(tile => tile.Resource == resource).ToList());

            tileEffect = new BasicEffect(ScreenManager.GraphicsDevice);
            tileEffect.VertexColorEnabled = true;

            // A team plays if it is AI or has a controller. The cast to PlayerColor relies on the
            // arrays keeping the enum's order.
            List<PlayerColor> playingTeams = new List<PlayerColor>();
            for (int i = 0; i < isAI.Length; i++)
                if (isAI[i] || controllers[i].HasValue)
                    playingTeams.Add((PlayerColor)i);
            // Uses the same random generator as the board layout.
            firstPlayer = playingTeams[BoardConstructor.random.Next(playingTeams.Count)];

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            textLines.Add(new DynamicTextLine(firstPlayer + " team plays first!", new Vector2(viewport.Width / 2, viewport.Height / 3),
                ScreenManager.Font, TeamColor(firstPlayer), 0, 2000, new Vector2(0, -1), 0.02f,
                1f, -0.0005f, 1000, 0f, 3000, DynamicTextLine.OriginType.Mid, Color.Black));
        }

        /// <summary>
        /// Yellow, and any value not listed, falls to the default branch.
        /// </summary>
        private static Color TeamColor(PlayerColor team)
        {
            switch (team)
            {
                case PlayerColor.Blue: return Color.DodgerBlue;
                case PlayerColor.Red: return Color.Red;
                case PlayerColor.Green: return Color.LimeGreen;
                default: return Color.Yellow;
            }
        }

        /// <summary>
        /// Desert, and any value not listed, takes the default colour.
        /// </summary>
        private static Color TileColor(HexTileResource resource)
        {
            switch (resource)
            {
                case HexTileResource.Clay: return new Color(120, 60, 40);
                case HexTileResource.Iron: return new Color(60, 64, 70);
                case HexTileResource.Stone: return new Color(110, 110, 110);
                case HexTileResource.Wheat: return new Color(150, 130, 40);
                case HexTileResource.Wood: return new Color(30, 90, 30);
                default: return new Color(220, 200, 150);
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The camera and the text lines advance even while another screen covers this one.
            camera.Update(gameTime);
            foreach (DynamicTextLine line in textLines)
                line.Update(gameTime);
            // A line is dropped once its LifeExpired passes its LifeLength.
            textLines.RemoveAll(line => line.LifeExpired > line.LifeLength);
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The input state copies the one keyboard into every slot, so slot One stands for the
            // keyboard, whoever controls the screen.
            KeyboardState keyboard = input.CurrentKeyboardStates[(int)PlayerIndex.One];
            float rotate = 0, zoom = 0;
            Vector2 move = Vector2.Zero;
            bool reset = input.IsNewKeyPress(Keys.R, PlayerIndex.One);
            bool quit = input.IsNewKeyPress(Keys.Escape, PlayerIndex.One);

            // Each key adds a whole step of +1 or -1, so opposite keys held together cancel.
            if (keyboard.IsKeyDown(Keys.Q)) rotate += 1;
            if (keyboard.IsKeyDown(Keys.E)) rotate -= 1;
            if (keyboard.IsKeyDown(Keys.Z)) zoom += 1;
            if (keyboard.IsKeyDown(Keys.X)) zoom -= 1;
            if (keyboard.IsKeyDown(Keys.Left)) move.X -= 1;
            if (keyboard.IsKeyDown(Keys.Right)) move.X += 1;
            if (keyboard.IsKeyDown(Keys.Up)) move.Y += 1;
            if (keyboard.IsKeyDown(Keys.Down)) move.Y -= 1;

            // Distinct reads a pad once even when several teams share it, so its input is not
            // counted twice.
            foreach (PlayerIndex pad in controllers.Where(index => index.HasValue).Select(index => index.Value).Distinct())
            {
                GamePadState gamePad = input.CurrentGamePadStates[(int)pad];
                if (gamePad.IsButtonDown(Buttons.LeftShoulder)) rotate += 1;
                if (gamePad.IsButtonDown(Buttons.RightShoulder)) rotate -= 1;
                // The triggers give an analogue zoom from -1 (left fully pressed) to 1 (right
                // fully pressed).
                zoom += gamePad.Triggers.Right - gamePad.Triggers.Left;
                // Keyboard and stick add up, so holding both can give a move longer than 1.
                move += gamePad.ThumbSticks.Left;
                reset |= input.IsNewButtonPress(Buttons.LeftStick, pad);
                quit |= input.IsNewButtonPress(Buttons.Back, pad);
            }

            if (rotate != 0)
                camera.RotateAroundLookatY(rotate * RotateSpeed * elapsed);
            if (zoom != 0)
                camera.Zoom(zoom * ZoomSpeed * elapsed);
            if (move != Vector2.Zero)
            {
                // The stick moves across the board as the camera faces it.
                Vector3 forward = new Vector3(camera.CameraDirection.X, 0, camera.CameraDirection.Z);
                // Forward is the view direction flattened onto the board, and Cross(forward, Up)
                // is its right; for example, forward (0, 0, -1) gives (1, 0, 0).
                forward.Normalize();
                Vector3 right = Vector3.Cross(forward, Vector3.Up);
                camera.Translate((right * move.X + forward * move.Y) * TranslateSpeed * elapsed);
            }
            if (reset)
                camera.Reset(startPosition, startTarget);

            // Escape or Back opens a confirmation box. Only accepting it leaves this screen,
            // through the loading screen, for the main menu.
            if (quit)
            {
                MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen("Are you sure you want to quit this game?");
                confirmQuitMessageBox.Accepted += (sender, e) => LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new MainMenuScreen());
                ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice device = ScreenManager.GraphicsDevice;
            device.Clear(Color.CornflowerBlue);
            // Sets opaque, depth-tested drawing each frame rather than relying on states left by
            // earlier draws.
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullNone;

            List<TileSimple> visibleTiles = new List<TileSimple>();
            quadtree.GetVisibleTiles(camera.ViewFrustum, visibleTiles);
            // Skipped when no tile is in view, which avoids a zero-primitive draw.
            if (visibleTiles.Count > 0)
            {
                // Each tile is a flat hexagon of four triangles.
                VertexPositionColor[] vertices = new VertexPositionColor[visibleTiles.Count * 12];
                int vertexCount = 0;
                foreach (TileSimple tile in visibleTiles)
                {
                    Color color = TileColor(tile.Resource);
                    // Fans out from corner 0: triangles (0,1,2), (0,2,3), (0,3,4) and (0,4,5)
                    // cover the hexagon. The loop stops at 4 so that i + 1 never passes corner 5.
                    for (int i = 1; i < 5; i++)
                    {
                        vertices[vertexCount++] = new VertexPositionColor(tile.Position + HexCorners[0], color);
                        vertices[vertexCount++] = new VertexPositionColor(tile.Position + HexCorners[i], color);
                        vertices[vertexCount++] = new VertexPositionColor(tile.Position + HexCorners[i + 1], color);
                    }
                }
                tileEffect.View = camera.ViewMatrix;
                tileEffect.Projection = camera.ProjectionMatrix;
                foreach (EffectPass pass in tileEffect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    // vertexCount / 3 is four triangles per visible tile; for example, 10 tiles
                    // give 120 vertices and 40 triangles.
                    device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, vertexCount / 3);
                }
            }

            billboard.DrawBillboards(camera);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            foreach (DynamicTextLine line in textLines)
            {
                // A shadow copy offset 2 pixels down and right is drawn first so the text covers
                // it; both copies fade with AlphaValue.
                spriteBatch.DrawString(line.Font, line.Text, line.Position + new Vector2(2, 2), line.ShadowColor * line.AlphaValue, 0, line.Origin, line.Scale, SpriteEffects.None, 0);
                spriteBatch.DrawString(line.Font, line.Text, line.Position, line.Color * line.AlphaValue, 0, line.Origin, line.Scale, SpriteEffects.None, 0);
            }
            spriteBatch.End();
        }
    }
}
