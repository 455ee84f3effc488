namespace HexTileBoard
{
    /// <summary>
    /// Board sizes, smallest first: the options screen compares them by value.
    /// </summary>
    public enum BoardSize { Tiny, Medium, Large, Huge, Enormous }
}
