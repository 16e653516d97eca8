// Part of the iTextSharp stand-in (no iText counterpart): the catalog's /Names /EmbeddedFiles name tree,
// kept as one sorted /Names array, where attachments are listed by name.
using System;
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    internal static class EmbeddedFiles
    {
        public static void Add(PdfSharp.Pdf.PdfDocument document, string name, PdfSharp.Pdf.PdfDictionary fileSpecification)
        {
            if (!fileSpecification.IsIndirect)
            {
                document.Internals.AddObject(fileSpecification);
            }
            PdfSharp.Pdf.PdfDictionary catalog = document.Internals.Catalog;
            PdfSharp.Pdf.PdfDictionary names = GetOrCreate(document, catalog, "/Names");
            PdfSharp.Pdf.PdfDictionary tree = GetOrCreate(document, names, "/EmbeddedFiles");
            if (tree.Elements.ContainsKey("/Kids"))
            {
                throw new NotSupportedException("The document's embedded file list is a multi-level name tree.");
            }
            PdfSharp.Pdf.PdfArray list = PdfObject.Resolve(tree.Elements["/Names"]) as PdfSharp.Pdf.PdfArray;
            if (list == null)
            {
                list = new PdfSharp.Pdf.PdfArray(document);
                tree.Elements["/Names"] = list;
            }
            int index = 0;
            while (index + 1 < list.Elements.Count)
            {
                string key = (PdfObject.Resolve(list.Elements[index]) as PdfSharp.Pdf.PdfString)?.Value ?? string.Empty;
                int order = string.CompareOrdinal(key, name);
                if (order == 0)
                {
                    list.Elements[index + 1] = fileSpecification.Reference;
                    return;
                }
                if (order > 0)
                {
                    break;
                }
                index += 2;
            }
            list.Elements.Insert(index, TextStrings.Make(name));
            list.Elements.Insert(index + 1, fileSpecification.Reference);
        }

        private static PdfSharp.Pdf.PdfDictionary GetOrCreate(PdfSharp.Pdf.PdfDocument document, PdfSharp.Pdf.PdfDictionary parent, string key)
        {
            if (PdfObject.Resolve(parent.Elements[key]) is PdfSharp.Pdf.PdfDictionary existing)
            {
                return existing;
            }
            PdfSharp.Pdf.PdfDictionary created = new PdfSharp.Pdf.PdfDictionary(document);
            parent.Elements[key] = created;
            return created;
        }
    }
}
