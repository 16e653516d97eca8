// Stand-in for Spire.Pdf.Widget.PdfFormFieldWidgetCollection: the terminal fields of a document's form.
using System.Collections.Generic;
using Spire.Pdf.Fields;

namespace Spire.Pdf.Widget
{
    public class PdfFormFieldWidgetCollection
    {
        private readonly List<PdfField> fields;

        internal PdfFormFieldWidgetCollection(List<PdfField> fields)
        {
            this.fields = fields;
        }

        public int Count => fields.Count;

        public PdfField this[int index] => fields[index];

        public PdfField this[string name] => fields.Find(f => f.Name == name);
    }
}
