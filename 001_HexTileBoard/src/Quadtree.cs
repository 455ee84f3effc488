/*
 * Quadtree is a QuadtreeLeaf built over a bounding box, passing a fixed 0 and the given tree depth
 * to its base constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace HexTileBoard
{
    public class Quadtree : QuadtreeLeaf
    {
        #region Constructors
        /// <summary>
        /// Every Quadtree passes 0 as the middle base argument, and forwards _treeDepth unchanged.
        /// </summary>
        public Quadtree(BoundingBox _boundingBox, int _treeDepth)
            : base(_boundingBox, 0, _treeDepth)
        {

        }
        #endregion
    }
}
