// Stand-in for Spire.Pdf.Widget.PdfSignatureFieldWidget: a signature field (/FT /Sig) read from a document;
// Signature is null while the field is not signed (no /V signature dictionary).
using Spire.Pdf.Security;

namespace Spire.Pdf.Widget
{
    public class PdfSignatureFieldWidget : PdfFieldWidget
    {
        internal PdfSignatureFieldWidget(string name, PdfSharp.Pdf.PdfDictionary dictionary, PdfSharp.Pdf.PdfDictionary value)
            : base(name, dictionary)
        {
            Signature = value != null && value.Elements.ContainsKey("/Contents") ? new PdfSignature(value) : null;
        }

        public PdfSignature Signature { get; }
    }
}
