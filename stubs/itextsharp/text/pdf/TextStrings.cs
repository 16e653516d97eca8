// Part of the iTextSharp stand-in (no iText counterpart): PDF text strings written as iText writes them,
// in PDFDocEncoding where the text is plain ASCII, as UTF-16 otherwise.
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    internal static class TextStrings
    {
        public static PdfSharp.Pdf.PdfString Make(string text)
        {
            text = text ?? string.Empty;
            foreach (char c in text)
            {
                if (c > 126)
                {
                    return new PdfSharp.Pdf.PdfString(text, PdfStringEncoding.Unicode);
                }
            }
            return new PdfSharp.Pdf.PdfString(text, PdfStringEncoding.PDFDocEncoding);
        }
    }
}
