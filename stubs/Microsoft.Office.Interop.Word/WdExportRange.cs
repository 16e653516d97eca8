// Stand-in for Microsoft.Office.Interop.Word.WdExportRange: which part of a document is exported.
namespace Microsoft.Office.Interop.Word
{
    public enum WdExportRange
    {
        wdExportAllDocument = 0,
        wdExportSelection = 1,
        wdExportCurrentPage = 2,
        wdExportFromTo = 3,
    }
}
