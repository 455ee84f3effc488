using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace HexTileBoard
{
    public static class BoardConstructor
    {
        public static Random random = new Random();

        /// <summary>
        /// Lays out a hexagonal board of pointy-topped tiles around the origin, with 3 rings of
        /// tiles around the centre one for Tiny and two more for each larger size. Each tile's
        /// resource is drawn at random.
        /// </summary>
        public static List<TileSimple> ConstructBoard(BoardSize size)
        {
            int rings = 3 + 2 * (int)size;
            float tileWidth = (float)Math.Sqrt(3) * BoardVariables.tileRadius;
            List<TileSimple> tiles = new List<TileSimple>();

            for (int q = -rings; q <= rings; q++)
            {
                for (int r = Math.Max(-rings, -q - rings); r <= Math.Min(rings, -q + rings); r++)
                {
                    Vector3 position = new Vector3(tileWidth * (q + r / 2.0f), 0, 1.5f * BoardVariables.tileRadius * r);
                    HexTileResource resource = InstancedDictionaries.resourceListProvider[random.Next(InstancedDictionaries.resourceListProvider.Length)];
                    tiles.Add(new TileSimple(position, resource));
                }
            }

            BoardVariables.boundingSphere = new BoundingSphere(Vector3.Zero, rings * tileWidth + BoardVariables.tileRadius);
            return tiles;
        }
    }
}
