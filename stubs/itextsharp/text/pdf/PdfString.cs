// Stand-in for iTextSharp.text.pdf.PdfString: a PDF string (text or bytes).
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfString : PdfObject
    {
        private readonly PdfSharp.Pdf.PdfString value;

        public PdfString(string value)
        {
            this.value = TextStrings.Make(value ?? string.Empty);
        }

        internal PdfString(PdfSharp.Pdf.PdfString value)
        {
            this.value = value;
        }

        internal override PdfItem Item => value;

        /// <summary>A string read from a file is never the null object.</summary>
        public virtual bool IsNull() => false;

        /// <summary>The string's text.</summary>
        public override string ToString() => value.Value;

        public override bool Equals(object obj) => obj is PdfString other && other.ToString() == ToString();

        public override int GetHashCode() => ToString().GetHashCode();
    }
}
