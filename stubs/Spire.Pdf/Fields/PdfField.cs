// Stand-in for Spire.Pdf.Fields.PdfField: a form field, with its fully qualified name.
namespace Spire.Pdf.Fields
{
    public class PdfField
    {
        internal PdfField(string name, PdfSharp.Pdf.PdfDictionary dictionary)
        {
            Name = name;
            Dictionary = dictionary;
        }

        public string Name { get; }

        internal PdfSharp.Pdf.PdfDictionary Dictionary { get; }
    }
}
