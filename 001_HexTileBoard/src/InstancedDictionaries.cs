using System;

namespace HexTileBoard
{
    public static class InstancedDictionaries
    {
        /// <summary>
        /// Every resource type, Desert included.
        /// </summary>
        public static readonly HexTileResource[] resourceListProvider = (HexTileResource[])Enum.GetValues(typeof(HexTileResource));
    }
}
