// Stand-in for iTextSharp.text.pdf.PdfContentByte: the content over a page of a stamped document, where
// ColumnText draws text and where appearances (form XObjects) are made.
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfContentByte
    {
        internal PdfContentByte(PdfWriter writer, PdfPage page)
        {
            Writer = writer;
            Page = page;
        }

        public virtual PdfWriter PdfWriter => Writer;

        internal PdfWriter Writer { get; }

        /// <summary>The page drawn on; null for a template.</summary>
        internal PdfPage Page { get; }

        /// <summary>Makes an empty appearance (a form XObject) of the given size.</summary>
        public virtual PdfAppearance CreateAppearance(float width, float height) => new PdfAppearance(Writer, width, height);

        /// <summary>Makes an empty template (a form XObject) of the given size.</summary>
        public virtual PdfTemplate CreateTemplate(float width, float height) => new PdfTemplate(Writer, width, height);
    }
}
