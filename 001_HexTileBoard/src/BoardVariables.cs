using Microsoft.Xna.Framework;

namespace HexTileBoard
{
    public static class BoardVariables
    {
        /// <summary>
        /// Distance from a tile's centre to each of its corners.
        /// </summary>
        public const float tileRadius = 10.0f;

        /// <summary>
        /// How far above its tile a resource icon stands.
        /// </summary>
        public static float billboardElevation = 3.0f;

        /// <summary>
        /// Encloses the board laid out last; the camera's targets stay inside it.
        /// </summary>
        public static BoundingSphere boundingSphere = new BoundingSphere(Vector3.Zero, 100.0f);

        /// <summary>
        /// While the camera eases, its far plane is its height plus this.
        /// </summary>
        public static float cameraFarAdjustment = 500.0f;

        public static string[] GameHints =
        {
            "Towers can only be built on or near existing influence.",
            "Water blocks influence, but it can be bypassed by building a bridge.",
            "Defensive towers must be built on hills, and cannot be destroyed.",
            "Only the current player can trade!",
            "A good defense is the best offense, so use bottlenecks.",
            "The camera can be reset by clicking down on the left thumbstick."
        };
    }
}
