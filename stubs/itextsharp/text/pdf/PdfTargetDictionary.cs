// Stand-in for iTextSharp.text.pdf.PdfTargetDictionary: the target (/T) of a go-to-embedded action.
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfTargetDictionary : PdfDictionary
    {
        /// <param name="child">True for a child (an embedded file) of the current document, false for its parent.</param>
        public PdfTargetDictionary(bool child)
        {
            Dictionary.Elements["/R"] = new PdfSharp.Pdf.PdfName(child ? "/C" : "/P");
        }

        /// <summary>The name of the embedded file in the /EmbeddedFiles name tree (/N).</summary>
        public virtual string EmbeddedFileName
        {
            get => Dictionary.Elements.GetString("/N");
            set => Dictionary.Elements["/N"] = TextStrings.Make(value);
        }
    }
}
