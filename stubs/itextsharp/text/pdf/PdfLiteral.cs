// Stand-in for iTextSharp.text.pdf.PdfLiteral: any other PDF value (boolean, null, ...) as PDFsharp read it.
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfLiteral : PdfObject
    {
        private readonly PdfItem item;

        internal PdfLiteral(PdfItem item)
        {
            this.item = item;
        }

        internal override PdfItem Item => item;

        public override bool Equals(object obj) => obj is PdfLiteral other && other.ToString() == ToString();

        public override int GetHashCode() => ToString().GetHashCode();
    }
}
