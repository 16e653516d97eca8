// Stand-in for QuickZip.IO.PIDL.UserControls.ViewMode (QuickZip.IO.PIDL.UserControls): how a FileList shows its
// entries - a grid of details or a plain list of names.
namespace QuickZip.IO.PIDL.UserControls
{
    public enum ViewMode
    {
        vmGrid,
        vmList,
    }
}
