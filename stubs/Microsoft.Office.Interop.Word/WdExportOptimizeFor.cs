// Stand-in for Microsoft.Office.Interop.Word.WdExportOptimizeFor: what an export is made for.
namespace Microsoft.Office.Interop.Word
{
    public enum WdExportOptimizeFor
    {
        wdExportOptimizeForPrint = 0,
        wdExportOptimizeForOnScreen = 1,
    }
}
