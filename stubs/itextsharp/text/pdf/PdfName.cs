// Stand-in for iTextSharp.text.pdf.PdfName: a PDF name, equal to any other name with the same text.
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfName : PdfObject
    {
        public static readonly PdfName A = new PdfName("A");
        public static readonly PdfName ANNOTS = new PdfName("Annots");
        public static readonly PdfName AP = new PdfName("AP");
        public static readonly PdfName D = new PdfName("D");
        public static readonly PdfName FIT = new PdfName("Fit");
        public static readonly PdfName LINK = new PdfName("Link");
        public static readonly PdfName M = new PdfName("M");
        public static readonly PdfName N = new PdfName("N");
        public static readonly PdfName RECT = new PdfName("Rect");
        public static readonly PdfName S = new PdfName("S");
        public static readonly PdfName SUBTYPE = new PdfName("Subtype");
        public static readonly PdfName TYPE = new PdfName("Type");
        public static readonly PdfName URI = new PdfName("URI");

        /// <summary>Makes a name; a leading slash is optional.</summary>
        public PdfName(string name)
        {
            Value = name.StartsWith("/") ? name : "/" + name;
        }

        /// <summary>The name with its leading slash, as PDFsharp keys are written.</summary>
        internal string Value { get; }

        internal override PdfItem Item => new PdfSharp.Pdf.PdfName(Value);

        public override bool Equals(object obj) => obj is PdfName other && other.Value == Value;

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value;
    }
}
