// Stand-in for iTextSharp.text.pdf.AcroFields: the form fields of a document read by PdfReader,
// walked from the catalog's /AcroForm /Fields tree in the PDFsharp document. Signature fields are
// the /FT /Sig fields whose /V holds a signature dictionary.
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text.pdf.security;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.AcroForms;

namespace iTextSharp.text.pdf
{
    public class AcroFields
    {
        private readonly PdfReader reader;

        internal AcroFields(PdfReader reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// The names of the signed signature fields, the one that covers the least of the file first,
        /// so the last one is the one that covers the whole document.
        /// </summary>
        public virtual List<string> GetSignatureNames()
        {
            return GetTerminalFields()
                .Where(f => IsSigned(f.Field))
                .OrderBy(f => SignedLength(f.Field))
                .Select(f => f.Name)
                .ToList();
        }

        /// <summary>Checks the named signature and gives its details (PdfPKCS7.SignDate and the signer).</summary>
        public virtual PdfPKCS7 VerifySignature(string name)
        {
            FieldEntry entry = GetTerminalFields().FirstOrDefault(f => f.Name == name && IsSigned(f.Field));
            if (entry == null)
            {
                return null;
            }
            PdfSharp.Pdf.PdfDictionary value = (PdfSharp.Pdf.PdfDictionary)PdfObject.Resolve(entry.Field.Elements["/V"]);
            return PdfPKCS7.FromSignatureDictionary(value, reader.Bytes);
        }

        /// <summary>
        /// Removes from page (1-based) every field widget placed on it; a field left with no widget is
        /// removed from the form. Returns true when something was removed.
        /// </summary>
        public virtual bool RemoveFieldsFromPage(int page)
        {
            PdfPage pdfPage = reader.GetPage(page);
            PdfSharp.Pdf.PdfArray annots = pdfPage.Elements.GetArray("/Annots");
            if (annots == null)
            {
                return false;
            }
            bool removed = false;
            foreach (FieldEntry entry in GetTerminalFields())
            {
                List<PdfSharp.Pdf.PdfDictionary> widgets = GetWidgets(entry.Field);
                List<PdfSharp.Pdf.PdfDictionary> onPage = widgets.Where(w => IndexOf(annots, w) >= 0).ToList();
                if (onPage.Count == 0)
                {
                    continue;
                }
                foreach (PdfSharp.Pdf.PdfDictionary widget in onPage)
                {
                    annots.Elements.RemoveAt(IndexOf(annots, widget));
                    if (!ReferenceEquals(widget, entry.Field))
                    {
                        RemoveFromArray(entry.Field.Elements.GetArray("/Kids"), widget);
                    }
                }
                if (onPage.Count == widgets.Count)
                {
                    RemoveField(entry.Field);
                }
                removed = true;
            }
            return removed;
        }

        private void RemoveField(PdfSharp.Pdf.PdfDictionary field)
        {
            PdfSharp.Pdf.PdfDictionary parent = PdfObject.Resolve(field.Elements["/Parent"]) as PdfSharp.Pdf.PdfDictionary;
            if (parent != null)
            {
                PdfSharp.Pdf.PdfArray kids = parent.Elements.GetArray("/Kids");
                RemoveFromArray(kids, field);
                if (kids == null || kids.Elements.Count == 0)
                {
                    RemoveField(parent);
                }
            }
            else
            {
                RemoveFromArray(GetFieldsArray(), field);
            }
        }

        private PdfSharp.Pdf.PdfArray GetFieldsArray()
        {
            PdfSharp.Pdf.PdfDictionary acroForm = PdfObject.Resolve(reader.Document.Internals.Catalog.Elements["/AcroForm"]) as PdfSharp.Pdf.PdfDictionary;
            return acroForm?.Elements.GetArray("/Fields");
        }

        /// <summary>The terminal fields with their fully qualified names.</summary>
        internal List<FieldEntry> GetTerminalFields()
        {
            List<FieldEntry> result = new List<FieldEntry>();
            PdfSharp.Pdf.PdfArray fields = GetFieldsArray();
            if (fields != null)
            {
                HashSet<PdfSharp.Pdf.PdfDictionary> seen = new HashSet<PdfSharp.Pdf.PdfDictionary>();
                foreach (PdfItem item in fields.Elements)
                {
                    Collect(PdfObject.Resolve(item) as PdfSharp.Pdf.PdfDictionary, null, result, seen);
                }
            }
            return result;
        }

        private static void Collect(PdfSharp.Pdf.PdfDictionary field, string parentName, List<FieldEntry> result, HashSet<PdfSharp.Pdf.PdfDictionary> seen)
        {
            if (field == null || !seen.Add(field))
            {
                return;
            }
            string partial = field.Elements.GetString("/T");
            string name = string.IsNullOrEmpty(parentName) ? partial : (string.IsNullOrEmpty(partial) ? parentName : parentName + "." + partial);
            PdfSharp.Pdf.PdfArray kids = field.Elements.GetArray("/Kids");
            List<PdfSharp.Pdf.PdfDictionary> fieldKids = new List<PdfSharp.Pdf.PdfDictionary>();
            if (kids != null)
            {
                foreach (PdfItem kid in kids.Elements)
                {
                    if (PdfObject.Resolve(kid) is PdfSharp.Pdf.PdfDictionary kidDictionary && kidDictionary.Elements.ContainsKey("/T"))
                    {
                        fieldKids.Add(kidDictionary);
                    }
                }
            }
            if (fieldKids.Count == 0)
            {
                result.Add(new FieldEntry(name ?? string.Empty, field));
            }
            else
            {
                foreach (PdfSharp.Pdf.PdfDictionary kid in fieldKids)
                {
                    Collect(kid, name, result, seen);
                }
            }
        }

        /// <summary>The widget annotations of a terminal field: the field itself when merged with its widget, or its kids.</summary>
        internal static List<PdfSharp.Pdf.PdfDictionary> GetWidgets(PdfSharp.Pdf.PdfDictionary field)
        {
            List<PdfSharp.Pdf.PdfDictionary> widgets = new List<PdfSharp.Pdf.PdfDictionary>();
            PdfSharp.Pdf.PdfArray kids = field.Elements.GetArray("/Kids");
            if (kids != null)
            {
                foreach (PdfItem kid in kids.Elements)
                {
                    if (PdfObject.Resolve(kid) is PdfSharp.Pdf.PdfDictionary widget)
                    {
                        widgets.Add(widget);
                    }
                }
            }
            if (widgets.Count == 0 && field.Elements.ContainsKey("/Rect"))
            {
                widgets.Add(field);
            }
            return widgets;
        }

        /// <summary>The field type, inherited from the parents where the field has none.</summary>
        internal static string GetFieldType(PdfSharp.Pdf.PdfDictionary field)
        {
            for (PdfSharp.Pdf.PdfDictionary current = field; current != null; current = PdfObject.Resolve(current.Elements["/Parent"]) as PdfSharp.Pdf.PdfDictionary)
            {
                string type = current.Elements.GetName("/FT");
                if (!string.IsNullOrEmpty(type))
                {
                    return type;
                }
            }
            return null;
        }

        internal static bool IsSigned(PdfSharp.Pdf.PdfDictionary field) =>
            GetFieldType(field) == "/Sig"
            && PdfObject.Resolve(field.Elements["/V"]) is PdfSharp.Pdf.PdfDictionary value
            && value.Elements.ContainsKey("/Contents");

        /// <summary>
        /// Sorting adds the third and fourth /ByteRange numbers, whereas iText adds the last two
        /// numbers of the array; the two differ only when /ByteRange holds more than four numbers.
        /// </summary>
        private static long SignedLength(PdfSharp.Pdf.PdfDictionary field)
        {
            PdfSharp.Pdf.PdfDictionary value = (PdfSharp.Pdf.PdfDictionary)PdfObject.Resolve(field.Elements["/V"]);
            PdfSharp.Pdf.PdfArray range = PdfObject.Resolve(value.Elements["/ByteRange"]) as PdfSharp.Pdf.PdfArray;
            // A signed field whose /ByteRange is missing here still gets into the list, sorted
            // first with length 0, whereas iText leaves a signature without /ByteRange out of
            // GetSignatureNames.
            if (range == null || range.Elements.Count < 4)
            {
                return 0;
            }
            return range.Elements.GetInteger(2) + range.Elements.GetInteger(3);
        }

        private static int IndexOf(PdfSharp.Pdf.PdfArray array, PdfSharp.Pdf.PdfDictionary target)
        {
            if (array == null)
            {
                return -1;
            }
            for (int i = 0; i < array.Elements.Count; i++)
            {
                if (ReferenceEquals(PdfObject.Resolve(array.Elements[i]), target))
                {
                    return i;
                }
            }
            return -1;
        }

        private static void RemoveFromArray(PdfSharp.Pdf.PdfArray array, PdfSharp.Pdf.PdfDictionary target)
        {
            int index = IndexOf(array, target);
            if (index >= 0)
            {
                array.Elements.RemoveAt(index);
            }
        }

        internal sealed class FieldEntry
        {
            public FieldEntry(string name, PdfSharp.Pdf.PdfDictionary field)
            {
                Name = name;
                Field = field;
            }

            public string Name { get; }

            public PdfSharp.Pdf.PdfDictionary Field { get; }
        }
    }
}
