using Microsoft.Xna.Framework;

namespace HexTileBoard
{
    /// <summary>
    /// One hex tile of the board: where its centre lies and what it yields.
    /// </summary>
    public class TileSimple
    {
        public Vector3 Position;
        public HexTileResource Resource;

        public TileSimple(Vector3 _position, HexTileResource _resource)
        {
            this.Position = _position;
            this.Resource = _resource;
        }
    }
}
