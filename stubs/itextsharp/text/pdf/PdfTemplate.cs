// Stand-in for iTextSharp.text.pdf.PdfTemplate: a form XObject of the stamped document, its box
// [0 0 width height].
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfTemplate : PdfContentByte
    {
        internal PdfTemplate(PdfWriter writer, float width, float height)
            : base(writer, null)
        {
            Width = width;
            Height = height;
            Form = new PdfSharp.Pdf.PdfDictionary(writer.Pdf);
            Form.Elements["/Type"] = new PdfSharp.Pdf.PdfName("/XObject");
            Form.Elements["/Subtype"] = new PdfSharp.Pdf.PdfName("/Form");
            Form.Elements["/BBox"] = new PdfSharp.Pdf.PdfArray(writer.Pdf, new PdfReal(0), new PdfReal(0), new PdfReal(width), new PdfReal(height));
            Form.CreateStream(new byte[0]);
            writer.AddToBody(Form);
        }

        public virtual float Width { get; }

        public virtual float Height { get; }

        /// <summary>The form XObject, an indirect object of the document.</summary>
        internal PdfSharp.Pdf.PdfDictionary Form { get; }
    }
}
