// Stand-in for iTextSharp.text.pdf.PdfObject: the base of the PDF object wrappers. Each wraps the
// PDFsharp item that holds the data (PdfSharp.Pdf.PdfItem), so changes go straight to the document.
using System;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace iTextSharp.text.pdf
{
    public abstract class PdfObject
    {
        /// <summary>The PDFsharp item that this object stands for.</summary>
        internal abstract PdfItem Item { get; }

        public virtual bool IsDictionary() => false;

        public virtual bool IsArray() => false;

        public virtual bool IsIndirect() => false;

        public override string ToString() => Item?.ToString() ?? "null";

        /// <summary>Wraps a PDFsharp item in the matching wrapper; null stays null.</summary>
        internal static PdfObject Wrap(PdfItem item)
        {
            switch (item)
            {
                case null:
                    return null;
                case PdfReference reference:
                    return new PdfIndirectReference(reference);
                case PdfSharp.Pdf.PdfName name:
                    return new PdfName(name.Value);
                case PdfNameObject nameObject:
                    return new PdfName(nameObject.Value);
                case PdfSharp.Pdf.PdfString text:
                    return new PdfString(text);
                case PdfStringObject textObject:
                    return new PdfString(new PdfSharp.Pdf.PdfString(textObject.Value));
                case PdfInteger integer:
                    return new PdfNumber(integer.Value);
                case PdfLongInteger longInteger:
                    return new PdfNumber(longInteger.Value);
                case PdfReal real:
                    return new PdfNumber(real.Value);
                case PdfIntegerObject integerObject:
                    return new PdfNumber(integerObject.Value);
                case PdfRealObject realObject:
                    return new PdfNumber(realObject.Value);
                case PdfSharp.Pdf.PdfArray array:
                    return new PdfArray(array);
                case PdfSharp.Pdf.PdfDictionary dictionary:
                    return new PdfDictionary(dictionary);
                default:
                    return new PdfLiteral(item);
            }
        }

        /// <summary>Resolves an indirect reference to the object it points to.</summary>
        internal static PdfItem Resolve(PdfItem item) => item is PdfReference reference ? reference.Value : item;

        /// <summary>The item to store in a PDFsharp container: indirect objects by reference.</summary>
        internal static PdfItem ItemForStorage(PdfObject value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            PdfItem item = value.Item;
            if (item is PdfSharp.Pdf.PdfObject pdfObject && pdfObject.IsIndirect)
            {
                return pdfObject.Reference;
            }
            return item;
        }
    }
}
