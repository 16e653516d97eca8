// Stand-in for iTextSharp.text.pdf.PdfAction: an action dictionary.
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfAction : PdfDictionary
    {
        private PdfAction()
        {
        }

        /// <summary>
        /// A go-to-embedded action (/S /GoToE): opens the target file (a file attachment of this document)
        /// at the destination; filename names another file that holds the target, null for this document.
        /// </summary>
        public static PdfAction GotoEmbedded(string filename, PdfTargetDictionary target, PdfObject dest, bool newWindow)
        {
            PdfAction action = new PdfAction();
            action.Dictionary.Elements["/S"] = new PdfSharp.Pdf.PdfName("/GoToE");
            if (filename != null)
            {
                action.Dictionary.Elements["/F"] = TextStrings.Make(filename);
            }
            if (target != null)
            {
                action.Put(new PdfName("T"), target);
            }
            if (dest != null)
            {
                action.Put(PdfName.D, dest);
            }
            if (newWindow)
            {
                action.Dictionary.Elements["/NewWindow"] = new PdfBoolean(true);
            }
            return action;
        }
    }
}
