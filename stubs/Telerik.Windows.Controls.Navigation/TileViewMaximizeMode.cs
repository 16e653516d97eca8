// Stand-in for Telerik UI for WPF: TileViewMaximizeMode, how many tiles of a RadTileView may be maximized.
namespace Telerik.Windows.Controls
{
    public enum TileViewMaximizeMode
    {
        Zero,
        One,
        ZeroOrOne,
    }
}
