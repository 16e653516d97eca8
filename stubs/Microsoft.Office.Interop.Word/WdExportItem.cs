// Stand-in for Microsoft.Office.Interop.Word.WdExportItem: whether markup is exported.
namespace Microsoft.Office.Interop.Word
{
    public enum WdExportItem
    {
        wdExportDocumentContent = 0,
        wdExportDocumentWithMarkup = 7,
    }
}
