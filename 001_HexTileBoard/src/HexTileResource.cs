namespace HexTileBoard
{
    /// <summary>
    /// What a tile yields. Desert yields nothing and shows no resource icon.
    /// </summary>
    public enum HexTileResource { Clay, Iron, Stone, Wheat, Wood, Desert }
}
