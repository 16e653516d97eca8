// Stand-in for Microsoft.Office.Interop.Word.WdExportFormat: the fixed format to export to.
namespace Microsoft.Office.Interop.Word
{
    public enum WdExportFormat
    {
        wdExportFormatPDF = 17,
        wdExportFormatXPS = 18,
    }
}
