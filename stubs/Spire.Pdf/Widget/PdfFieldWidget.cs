// Stand-in for Spire.Pdf.Widget.PdfFieldWidget: a field read from an existing document.
using Spire.Pdf.Fields;

namespace Spire.Pdf.Widget
{
    public class PdfFieldWidget : PdfField
    {
        internal PdfFieldWidget(string name, PdfSharp.Pdf.PdfDictionary dictionary)
            : base(name, dictionary)
        {
        }
    }
}
