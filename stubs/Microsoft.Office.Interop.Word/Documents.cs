// Stand-in for Microsoft.Office.Interop.Word.Documents: the documents open in Word.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Documents.Open always throws a COMException here, unlike Word, which opens the file, so
    /// Count stays zero.
    /// </summary>
    public class Documents
    {
        private readonly List<Document> open = new List<Document>();

        internal Documents()
        {
        }

        public int Count => open.Count;

        /// <summary>Opening a document needs Word, which this stand-in does not have.</summary>
        public Document Open(
            ref object FileName, object ConfirmConversions, ref object ReadOnly, object AddToRecentFiles,
            object PasswordDocument, object PasswordTemplate, object Revert, object WritePasswordDocument,
            object WritePasswordTemplate, object Format, object Encoding, object Visible, object OpenAndRepair,
            object DocumentDirection, object NoEncodingDialog, object XMLTransform)
        {
            throw new COMException("Microsoft Word is not available to open " + FileName + ".");
        }

        internal void CloseAll() => open.Clear();
    }
}
