// Stand-in for iTextSharp.text.pdf.PdfDictionary: a PDF dictionary, backed by a PDFsharp dictionary.
// Get resolves indirect references, so a value is found whether the file stores it inline or by
// reference (iText returns the reference itself); GetDirectObject does the same.
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfDictionary : PdfObject
    {
        public PdfDictionary()
            : this(new PdfSharp.Pdf.PdfDictionary())
        {
        }

        internal PdfDictionary(PdfSharp.Pdf.PdfDictionary dictionary)
        {
            Dictionary = dictionary;
        }

        internal PdfSharp.Pdf.PdfDictionary Dictionary { get; }

        internal override PdfItem Item => Dictionary;

        public override bool IsDictionary() => true;

        public virtual int Size => Dictionary.Elements.Count;

        public virtual bool Contains(PdfName key) => Dictionary.Elements.ContainsKey(key.Value);

        public virtual PdfObject Get(PdfName key) => Wrap(Resolve(Dictionary.Elements[key.Value]));

        public virtual PdfObject GetDirectObject(PdfName key) => Get(key);

        public virtual PdfDictionary GetAsDict(PdfName key) => Get(key) as PdfDictionary;

        public virtual PdfArray GetAsArray(PdfName key) => Get(key) as PdfArray;

        public virtual PdfString GetAsString(PdfName key) => Get(key) as PdfString;

        public virtual PdfNumber GetAsNumber(PdfName key) => Get(key) as PdfNumber;

        public virtual PdfName GetAsName(PdfName key) => Get(key) as PdfName;

        public virtual void Put(PdfName key, PdfObject value)
        {
            if (value == null)
            {
                Dictionary.Elements.Remove(key.Value);
            }
            else
            {
                Dictionary.Elements[key.Value] = ItemForStorage(value);
            }
        }

        public virtual void Remove(PdfName key) => Dictionary.Elements.Remove(key.Value);

        /// <summary>
        /// Equality follows the wrapped PDFsharp dictionary rather than the wrapper object, so two
        /// separate Get calls that return the same stored dictionary give equal results.
        /// </summary>
        public override bool Equals(object obj) => obj is PdfDictionary other && ReferenceEquals(other.Dictionary, Dictionary);

        public override int GetHashCode() => Dictionary.GetHashCode();
    }
}
