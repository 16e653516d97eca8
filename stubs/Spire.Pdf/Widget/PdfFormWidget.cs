// Stand-in for Spire.Pdf.Widget.PdfFormWidget: the form of an existing document, its fields read from the
// catalog's /AcroForm /Fields tree (terminal fields, named parent.child).
using System.Collections.Generic;
using Spire.Pdf.Fields;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace Spire.Pdf.Widget
{
    public class PdfFormWidget : PdfForm
    {
        internal PdfFormWidget(PdfSharp.Pdf.PdfDocument document)
        {
            List<PdfField> fields = new List<PdfField>();
            PdfSharp.Pdf.PdfDictionary acroForm = Resolve(document.Internals.Catalog.Elements["/AcroForm"]) as PdfSharp.Pdf.PdfDictionary;
            if (Resolve(acroForm?.Elements["/Fields"]) is PdfArray roots)
            {
                HashSet<PdfSharp.Pdf.PdfDictionary> seen = new HashSet<PdfSharp.Pdf.PdfDictionary>();
                foreach (PdfItem root in roots.Elements)
                {
                    Collect(Resolve(root) as PdfSharp.Pdf.PdfDictionary, null, null, fields, seen);
                }
            }
            FieldsWidget = new PdfFormFieldWidgetCollection(fields);
        }

        public PdfFormFieldWidgetCollection FieldsWidget { get; }

        private static void Collect(PdfSharp.Pdf.PdfDictionary field, string parentName, string parentType, List<PdfField> fields, HashSet<PdfSharp.Pdf.PdfDictionary> seen)
        {
            if (field == null || !seen.Add(field))
            {
                return;
            }
            string partial = field.Elements.GetString("/T");
            string name = string.IsNullOrEmpty(parentName) ? partial : (string.IsNullOrEmpty(partial) ? parentName : parentName + "." + partial);
            string type = field.Elements.GetName("/FT");
            if (string.IsNullOrEmpty(type))
            {
                type = parentType;
            }
            List<PdfSharp.Pdf.PdfDictionary> kids = new List<PdfSharp.Pdf.PdfDictionary>();
            if (Resolve(field.Elements["/Kids"]) is PdfArray array)
            {
                foreach (PdfItem kid in array.Elements)
                {
                    if (Resolve(kid) is PdfSharp.Pdf.PdfDictionary kidField && kidField.Elements.ContainsKey("/T"))
                    {
                        kids.Add(kidField);
                    }
                }
            }
            if (kids.Count > 0)
            {
                foreach (PdfSharp.Pdf.PdfDictionary kid in kids)
                {
                    Collect(kid, name, type, fields, seen);
                }
                return;
            }
            if (type == "/Sig")
            {
                fields.Add(new PdfSignatureFieldWidget(name, field, Resolve(field.Elements["/V"]) as PdfSharp.Pdf.PdfDictionary));
            }
            else
            {
                fields.Add(new PdfFieldWidget(name, field));
            }
        }

        private static PdfItem Resolve(PdfItem item) => item is PdfReference reference ? reference.Value : item;
    }
}
