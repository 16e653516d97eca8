// Stand-in for Microsoft.Office.Interop.Word.Application: Word itself. Creating one fails with the
// COMException (REGDB_E_CLASSNOTREG, "class not registered") that the real interop throws where Word is
// not installed; this stand-in never runs Word.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        /// <summary>HRESULT of a COM class that is not registered.</summary>
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        public Application()
        {
            throw new COMException(
                "Retrieving the COM class factory for Word.Application failed: Microsoft Word is not available (this build uses a stand-in for the Word interop assembly).",
                ClassNotRegistered);
        }

        public bool Visible { get; set; }

        public Documents Documents { get; } = new Documents();

        public void Quit(ref object SaveChanges, object OriginalFormat, object RouteDocument)
        {
            Documents.CloseAll();
        }
    }
}
