// Stand-in for Spire.Pdf.Fields.PdfForm: the interactive form of a document.
namespace Spire.Pdf.Fields
{
    public class PdfForm
    {
        internal PdfForm()
        {
        }
    }
}
