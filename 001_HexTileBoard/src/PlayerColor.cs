namespace HexTileBoard
{
    /// <summary>
    /// The teams, in the order the options screen reads them.
    /// </summary>
    public enum PlayerColor { Blue, Red, Green, Yellow }
}
