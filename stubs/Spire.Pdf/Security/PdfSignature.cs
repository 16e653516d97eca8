// Stand-in for Spire.Pdf.Security.PdfSignature: the signature (the /V signature dictionary) of a signed field.
namespace Spire.Pdf.Security
{
    public class PdfSignature
    {
        internal PdfSignature(PdfSharp.Pdf.PdfDictionary dictionary)
        {
            Dictionary = dictionary;
        }

        internal PdfSharp.Pdf.PdfDictionary Dictionary { get; }
    }
}
