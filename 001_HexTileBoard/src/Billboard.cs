/*
 * Draws resource icons as billboards above board tiles, keeping one vertex buffer per resource
 * type. The constructor loads the billboard effect and one texture per resource, then adds a null
 * buffer entry for five resource types. AddBillboardItem builds or replaces the buffer for one
 * type from a list of tile positions. DrawBillboards sets the camera parameters once, then draws
 * each non-null, non-empty buffer with its matching texture, so a type shows nothing until
 * AddBillboardItem has filled its buffer.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Diagnostics;

namespace HexTileBoard
{
    public class Billboard : DrawableGameComponent
    {
        Effect bbEffect;
        Texture2D clayTexture;
        Texture2D ironTexture;
        Texture2D stoneTexture;
        Texture2D wheatTexture;
        Texture2D woodTexture;

        /// <summary>
        /// Keyed by resource type; every type that reaches the dictionary indexer here, Desert
        /// aside, must have a key, because the indexer throws on a missing key.
        /// </summary>
        Dictionary<HexTileResource, VertexBuffer> vertexBuffers = new Dictionary<HexTileResource, VertexBuffer>();

        public Billboard(Game game) : base(game)
        {
            // A fresh content manager rooted at "Content" loads the assets below by relative path.
            ContentManager Content = new ContentManager(Game.Services, "Content");

            this.bbEffect = Content.Load<Effect>(@"Effects/BillboardEffect");
            this.clayTexture = Content.Load<Texture2D>(@"Textures/Resources/clay_s");
            this.ironTexture = Content.Load<Texture2D>(@"Textures/Resources/iron_s");
            this.stoneTexture = Content.Load<Texture2D>(@"Textures/Resources/stone_s");
            this.wheatTexture = Content.Load<Texture2D>(@"Textures/Resources/wheat_s");
            this.woodTexture = Content.Load<Texture2D>(@"Textures/Resources/wood_s");

            // Null entries make the keys exist, so the lookups in AddBillboardItem and
            // DrawBillboards find them before any buffer is built.
            vertexBuffers.Add(HexTileResource.Clay, null);
            vertexBuffers.Add(HexTileResource.Iron, null);
            vertexBuffers.Add(HexTileResource.Stone, null);
            vertexBuffers.Add(HexTileResource.Wheat, null);
            vertexBuffers.Add(HexTileResource.Wood, null);
        }

        public void DrawBillboards(SimpleCamera p_Camera)
        {
            // The camera's up vector and position go to the CylBillboard technique, and xWorld is
            // identity because the vertices already hold world positions.
            Vector3 temp_up = p_Camera.ViewMatrix.Up;
            bbEffect.CurrentTechnique = bbEffect.Techniques["CylBillboard"];
            bbEffect.Parameters["tempUp"].SetValue(temp_up);
            bbEffect.Parameters["xWorld"].SetValue(Matrix.Identity);
            bbEffect.Parameters["xView"].SetValue(p_Camera.ViewMatrix);
            bbEffect.Parameters["xProjection"].SetValue(p_Camera.ProjectionMatrix);
            bbEffect.Parameters["xCamPos"].SetValue(p_Camera.CameraPosition);
            // Alpha blending with a read-only depth test keeps icons hidden behind solid geometry,
            // while icons never write depth and so never cut into each other.
            Game.GraphicsDevice.BlendState = BlendState.AlphaBlend;
            Game.GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
 
            // Desert is skipped before the indexer because it has no key in the dictionary.
            foreach (HexTileResource t in InstancedDictionaries.resourceListProvider) {
                if (t == HexTileResource.Desert)
                    continue;

                // A null buffer means AddBillboardItem has never filled this type.
                if (this.vertexBuffers[t] == null)
                    continue;

                if (this.vertexBuffers[t].VertexCount == 0)
                    continue;
                // Only the texture changes per type, and all other effect parameters stay as set
                // above.
                switch (t) {
                    case HexTileResource.Clay:
                        bbEffect.Parameters["xBillboardTexture"].SetValue(clayTexture);
                        break;
                    case HexTileResource.Iron:
                        bbEffect.Parameters["xBillboardTexture"].SetValue(ironTexture);
                        break;
                    case HexTileResource.Stone:
                        bbEffect.Parameters["xBillboardTexture"].SetValue(stoneTexture);
                        break;
                    case HexTileResource.Wheat:
                        bbEffect.Parameters["xBillboardTexture"].SetValue(wheatTexture);
                        break;
                    case HexTileResource.Wood:
                        bbEffect.Parameters["xBillboardTexture"].SetValue(woodTexture);
                        break;
                }
                Game.GraphicsDevice.SetVertexBuffer(vertexBuffers[t]);
                for (int j = 0; j < bbEffect.CurrentTechnique.Passes.Count; j++)
                {
                    bbEffect.CurrentTechnique.Passes[j].Apply();
                    // Each triangle takes three vertices, so for example 4 tiles give 24 vertices
                    // and 8 triangles.
                    Game.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, vertexBuffers[t].VertexCount / 3);
                }
            }
        }

        public void AddBillboardItem(HexTileResource resourceType, List<TileSimple> positions) {
            // An empty list returns before any buffer is touched, so an earlier buffer for this
            // type stays and keeps drawing.
            if (positions.Count == 0) {
                return;
            }

            // Desert has no key in the dictionary and no texture.
            Debug.Assert(resourceType != HexTileResource.Desert);

            // Each position gets six vertices forming two triangles, with texture corners
            // (0,0),(1,0),(1,1) and (0,0),(1,1),(0,1).
            VertexPositionTexture[] vertices = new VertexPositionTexture[positions.Count * 6];
            int vertCount = 0;

            for (int i = 0; i < positions.Count; i++) {
                // All six vertices sit at the same point, the tile position raised by
                // billboardElevation, and differ only in texture coordinate, so the visible quad
                // must come from the effect expanding them.
                vertices[vertCount++] = new VertexPositionTexture(new Vector3(positions[i].Position.X, positions[i].Position.Y + BoardVariables.billboardElevation, positions[i].Position.Z), new Vector2(0f, 0f));
                vertices[vertCount++] = new VertexPositionTexture(new Vector3(positions[i].Position.X, positions[i].Position.Y + BoardVariables.billboardElevation, positions[i].Position.Z), new Vector2(1f, 0f));
                vertices[vertCount++] = new VertexPositionTexture(new Vector3(positions[i].Position.X, positions[i].Position.Y + BoardVariables.billboardElevation, positions[i].Position.Z), new Vector2(1f, 1f));

                vertices[vertCount++] = new VertexPositionTexture(new Vector3(positions[i].Position.X, positions[i].Position.Y + BoardVariables.billboardElevation, positions[i].Position.Z), new Vector2(0f, 0f));
                vertices[vertCount++] = new VertexPositionTexture(new Vector3(positions[i].Position.X, positions[i].Position.Y + BoardVariables.billboardElevation, positions[i].Position.Z), new Vector2(1f, 1f));
                vertices[vertCount++] = new VertexPositionTexture(new Vector3(positions[i].Position.X, positions[i].Position.Y + BoardVariables.billboardElevation, positions[i].Position.Z), new Vector2(0f, 1f));
            }
            // The earlier buffer for this type is disposed before it is replaced.
            if (this.vertexBuffers[resourceType] != null)
                this.vertexBuffers[resourceType].Dispose();
            // The buffer is sized exactly to the vertex array, and WriteOnly suits a buffer that
            // is only written once by SetData and never read back.
            this.vertexBuffers[resourceType] = new VertexBuffer(this.Game.GraphicsDevice, typeof(VertexPositionTexture), vertices.Length, BufferUsage.WriteOnly);
            this.vertexBuffers[resourceType].SetData<VertexPositionTexture>(vertices);
        }
    }
}
