// Stand-in for iTextSharp.text.pdf.PdfAnnotation: an annotation dictionary of the stamped document.
// It joins a page when shown with a chunk (ColumnText.ShowTextAligned).
using System;
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfAnnotation : PdfDictionary
    {
        public static readonly PdfName APPEARANCE_NORMAL = PdfName.N;

        internal PdfAnnotation(PdfWriter writer, PdfSharp.Pdf.PdfDictionary dictionary)
            : base(dictionary)
        {
            Writer = writer;
        }

        internal PdfWriter Writer { get; }

        /// <summary>A file attachment annotation over rect, holding the file of fs.</summary>
        public static PdfAnnotation CreateFileAttachment(PdfWriter writer, Rectangle rect, string contents, PdfFileSpecification fs)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }
            PdfSharp.Pdf.PdfDictionary annotation = new PdfSharp.Pdf.PdfDictionary(writer.Pdf);
            annotation.Elements["/Type"] = new PdfSharp.Pdf.PdfName("/Annot");
            annotation.Elements["/Subtype"] = new PdfSharp.Pdf.PdfName("/FileAttachment");
            annotation.Elements["/Rect"] = ToArray(writer.Pdf, rect);
            if (contents != null)
            {
                annotation.Elements["/Contents"] = TextStrings.Make(contents);
            }
            annotation.Elements["/FS"] = ItemForStorage(fs ?? throw new ArgumentNullException(nameof(fs)));
            writer.AddToBody(annotation);
            return new PdfAnnotation(writer, annotation);
        }

        /// <summary>Sets the appearance (/AP) of the given kind (normal, rollover, down).</summary>
        public virtual void SetAppearance(PdfName ap, PdfTemplate template)
        {
            PdfSharp.Pdf.PdfDictionary appearances = Resolve(Dictionary.Elements["/AP"]) as PdfSharp.Pdf.PdfDictionary;
            if (appearances == null)
            {
                appearances = new PdfSharp.Pdf.PdfDictionary(Writer.Pdf);
                Dictionary.Elements["/AP"] = appearances;
            }
            appearances.Elements[ap.Value] = template.Form.Reference;
        }

        internal static PdfSharp.Pdf.PdfArray ToArray(PdfSharp.Pdf.PdfDocument document, Rectangle rect)
        {
            Rectangle r = rect.Normalized();
            return new PdfSharp.Pdf.PdfArray(document, new PdfReal(r.Left), new PdfReal(r.Bottom), new PdfReal(r.Right), new PdfReal(r.Top));
        }
    }
}
