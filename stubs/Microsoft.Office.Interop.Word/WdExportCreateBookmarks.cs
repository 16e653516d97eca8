// Stand-in for Microsoft.Office.Interop.Word.WdExportCreateBookmarks: which bookmarks an export makes.
namespace Microsoft.Office.Interop.Word
{
    public enum WdExportCreateBookmarks
    {
        wdExportCreateNoBookmarks = 0,
        wdExportCreateHeadingBookmarks = 1,
        wdExportCreateWordBookmarks = 2,
    }
}
