// Stand-in for Microsoft.Office.Interop.Word.Document: a document open in Word. None can be opened
// with this stand-in (see Documents.Open), so its members fail as Word's do on a closed document.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public class Document
    {
        private Document()
        {
        }

        public void ExportAsFixedFormat(
            string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor,
            WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM,
            WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1,
            object FixedFormatExtClassPtr)
        {
            throw new COMException("Microsoft Word is not available to export " + OutputFileName + ".");
        }

        public void Close(ref object SaveChanges, object OriginalFormat, object RouteDocument)
        {
        }
    }
}
