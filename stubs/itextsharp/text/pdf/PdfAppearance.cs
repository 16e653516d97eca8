// Stand-in for iTextSharp.text.pdf.PdfAppearance: a template used as an annotation's appearance.
namespace iTextSharp.text.pdf
{
    public class PdfAppearance : PdfTemplate
    {
        internal PdfAppearance(PdfWriter writer, float width, float height)
            : base(writer, width, height)
        {
        }
    }
}
