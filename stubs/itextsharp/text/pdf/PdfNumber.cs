// Stand-in for iTextSharp.text.pdf.PdfNumber: a PDF number.
using System.Globalization;
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfNumber : PdfObject
    {
        private readonly double value;
        private readonly bool isInteger;

        public PdfNumber(int value)
        {
            this.value = value;
            isInteger = true;
        }

        public PdfNumber(long value)
        {
            this.value = value;
            isInteger = true;
        }

        public PdfNumber(float value)
        {
            this.value = value;
        }

        public PdfNumber(double value)
        {
            this.value = value;
        }

        internal override PdfItem Item => isInteger ? (PdfItem)new PdfInteger((int)value) : new PdfReal(value);

        public virtual float FloatValue => (float)value;

        public virtual double DoubleValue => value;

        public virtual int IntValue => (int)value;

        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);

        public override bool Equals(object obj) => obj is PdfNumber other && other.value == value;

        public override int GetHashCode() => value.GetHashCode();
    }
}
