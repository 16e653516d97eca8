// Stand-in for Telerik UI for WPF: TileViewItemPosition, where a tile sits in its RadTileView.
namespace Telerik.Windows.Controls
{
    public struct TileViewItemPosition
    {
        public TileViewItemPosition(int index, int row, int column)
        {
            Index = index;
            Row = row;
            Column = column;
        }

        /// <summary>The tile's place in the item order.</summary>
        public int Index { get; }

        public int Row { get; }

        public int Column { get; }

        public override string ToString() => $"{Index} ({Row}, {Column})";
    }
}
