// Stand-in for iTextSharp.text.pdf.PdfIndirectReference: a reference to an indirect object of the document.
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace iTextSharp.text.pdf
{
    public class PdfIndirectReference : PdfObject
    {
        internal PdfIndirectReference(PdfReference reference)
        {
            Reference = reference;
        }

        internal PdfReference Reference { get; }

        internal override PdfItem Item => Reference;

        public override bool IsIndirect() => true;

        public virtual int Number => Reference.ObjectNumber;

        public virtual int Generation => Reference.GenerationNumber;

        public override bool Equals(object obj) => obj is PdfIndirectReference other && other.Reference.ObjectID.Equals(Reference.ObjectID);

        public override int GetHashCode() => Reference.ObjectID.GetHashCode();
    }
}
