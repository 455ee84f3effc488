using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace HexTileBoard
{
    /// <summary>
    /// A node of the quadtree: splits its box into four over X and Z until its depth reaches the
    /// tree depth, and keeps each tile in the deepest node whose box contains it.
    /// </summary>
    public class QuadtreeLeaf
    {
        private BoundingBox boundingBox;
        private QuadtreeLeaf[] children;
        private List<TileSimple> tiles = new List<TileSimple>();

        public QuadtreeLeaf(BoundingBox _boundingBox, int _depth, int _treeDepth)
        {
            this.boundingBox = _boundingBox;
            if (_depth < _treeDepth)
            {
                Vector3 min = _boundingBox.Min, max = _boundingBox.Max, mid = (min + max) / 2;
                children = new QuadtreeLeaf[]
                {
                    new QuadtreeLeaf(new BoundingBox(min, new Vector3(mid.X, max.Y, mid.Z)), _depth + 1, _treeDepth),
                    new QuadtreeLeaf(new BoundingBox(new Vector3(mid.X, min.Y, min.Z), new Vector3(max.X, max.Y, mid.Z)), _depth + 1, _treeDepth),
                    new QuadtreeLeaf(new BoundingBox(new Vector3(min.X, min.Y, mid.Z), new Vector3(mid.X, max.Y, max.Z)), _depth + 1, _treeDepth),
                    new QuadtreeLeaf(new BoundingBox(new Vector3(mid.X, min.Y, mid.Z), max), _depth + 1, _treeDepth)
                };
            }
        }

        /// <summary>
        /// Returns false, keeping nothing, when the tile lies outside this node's box.
        /// </summary>
        public bool AddTile(TileSimple tile)
        {
            if (boundingBox.Contains(tile.Position) == ContainmentType.Disjoint)
                return false;

            if (children != null)
                foreach (QuadtreeLeaf child in children)
                    if (child.AddTile(tile))
                        return true;

            tiles.Add(tile);
            return true;
        }

        /// <summary>
        /// Adds to visibleTiles the tiles of every node whose box the frustum intersects.
        /// </summary>
        public void GetVisibleTiles(BoundingFrustum frustum, List<TileSimple> visibleTiles)
        {
            if (!frustum.Intersects(boundingBox))
                return;

            visibleTiles.AddRange(tiles);
            if (children != null)
                foreach (QuadtreeLeaf child in children)
                    child.GetVisibleTiles(frustum, visibleTiles);
        }
    }
}
