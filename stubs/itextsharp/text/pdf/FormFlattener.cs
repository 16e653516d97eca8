// Part of the iTextSharp stand-in (no iText counterpart): form flattening as PdfStamper.FormFlattening
// does it. Each visible widget's normal appearance is drawn into its page's content, mapped onto the
// widget's /Rect; the widgets leave the pages and the /AcroForm leaves the catalog.
using System.Globalization;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace iTextSharp.text.pdf
{
    internal static class FormFlattener
    {
        private const int HiddenFlag = 2;

        public static void Flatten(PdfSharp.Pdf.PdfDocument document)
        {
            int counter = 0;
            foreach (PdfPage page in document.Pages)
            {
                PdfSharp.Pdf.PdfArray annots = PdfObject.Resolve(page.Elements["/Annots"]) as PdfSharp.Pdf.PdfArray;
                if (annots == null)
                {
                    continue;
                }
                StringBuilder drawing = new StringBuilder();
                for (int i = annots.Elements.Count - 1; i >= 0; i--)
                {
                    if (!(PdfObject.Resolve(annots.Elements[i]) is PdfSharp.Pdf.PdfDictionary widget) || widget.Elements.GetName("/Subtype") != "/Widget")
                    {
                        continue;
                    }
                    PdfSharp.Pdf.PdfDictionary appearance = GetNormalAppearance(widget);
                    // Only the hidden flag (2) is checked, so a widget without the print flag (4)
                    // is drawn as well; iText's flattening draws only widgets that have the print
                    // flag and lack the hidden one.
                    if (appearance != null && (widget.Elements.GetInteger("/F") & HiddenFlag) == 0)
                    {
                        string name = "/FlatForm" + (++counter).ToString(CultureInfo.InvariantCulture);
                        string operators = PlaceAppearance(page, appearance, widget, name);
                        if (operators != null)
                        {
                            drawing.Insert(0, operators);
                        }
                    }
                    annots.Elements.RemoveAt(i);
                }
                if (drawing.Length > 0)
                {
                    SetContent(page.Contents.PrependContent(), "q\n");
                    SetContent(page.Contents.AppendContent(), "Q\n" + drawing);
                }
                if (annots.Elements.Count == 0)
                {
                    page.Elements.Remove("/Annots");
                }
            }
            document.Internals.Catalog.Elements.Remove("/AcroForm");
        }

        private static void SetContent(PdfContent content, string operators)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(operators);
            if (content.Stream == null)
            {
                content.CreateStream(bytes);
            }
            else
            {
                content.Stream.Value = bytes;
            }
        }

        /// <summary>The widget's /AP /N form, picking the /AS state where /N holds several.</summary>
        private static PdfSharp.Pdf.PdfDictionary GetNormalAppearance(PdfSharp.Pdf.PdfDictionary widget)
        {
            PdfSharp.Pdf.PdfDictionary ap = PdfObject.Resolve(widget.Elements["/AP"]) as PdfSharp.Pdf.PdfDictionary;
            PdfSharp.Pdf.PdfDictionary normal = PdfObject.Resolve(ap?.Elements["/N"]) as PdfSharp.Pdf.PdfDictionary;
            if (normal == null)
            {
                return null;
            }
            if (normal.Stream != null)
            {
                return normal;
            }
            string state = widget.Elements.GetName("/AS");
            return string.IsNullOrEmpty(state) ? null : PdfObject.Resolve(normal.Elements[state]) as PdfSharp.Pdf.PdfDictionary;
        }

        /// <summary>Registers the form as an XObject of the page and returns the operators that draw it over /Rect.</summary>
        private static string PlaceAppearance(PdfPage page, PdfSharp.Pdf.PdfDictionary form, PdfSharp.Pdf.PdfDictionary widget, string name)
        {
            double[] rect = ReadBox(widget.Elements["/Rect"]);
            double[] bbox = ReadBox(form.Elements["/BBox"]);
            if (rect == null || bbox == null)
            {
                return null;
            }
            double boxWidth = bbox[2] - bbox[0];
            double boxHeight = bbox[3] - bbox[1];
            if (boxWidth == 0 || boxHeight == 0)
            {
                return null;
            }
            if (!form.IsIndirect)
            {
                page.Owner.Internals.AddObject(form);
            }
            form.Elements["/Type"] = new PdfSharp.Pdf.PdfName("/XObject");
            form.Elements["/Subtype"] = new PdfSharp.Pdf.PdfName("/Form");

            PdfSharp.Pdf.PdfDictionary resources = PdfObject.Resolve(page.Elements["/Resources"]) as PdfSharp.Pdf.PdfDictionary;
            if (resources == null)
            {
                resources = new PdfSharp.Pdf.PdfDictionary(page.Owner);
                page.Elements["/Resources"] = resources;
            }
            PdfSharp.Pdf.PdfDictionary xobjects = PdfObject.Resolve(resources.Elements["/XObject"]) as PdfSharp.Pdf.PdfDictionary;
            if (xobjects == null)
            {
                xobjects = new PdfSharp.Pdf.PdfDictionary(page.Owner);
                resources.Elements["/XObject"] = xobjects;
            }
            xobjects.Elements[name] = form.Reference;

            double scaleX = (rect[2] - rect[0]) / boxWidth;
            double scaleY = (rect[3] - rect[1]) / boxHeight;
            double moveX = rect[0] - bbox[0] * scaleX;
            double moveY = rect[1] - bbox[1] * scaleY;
            return string.Format(CultureInfo.InvariantCulture, "q {0:0.####} 0 0 {1:0.####} {2:0.####} {3:0.####} cm {4} Do Q\n", scaleX, scaleY, moveX, moveY, name);
        }

        private static double[] ReadBox(PdfItem item)
        {
            if (!(PdfObject.Resolve(item) is PdfSharp.Pdf.PdfArray array) || array.Elements.Count != 4)
            {
                return null;
            }
            double[] box = new double[4];
            for (int i = 0; i < 4; i++)
            {
                box[i] = array.Elements.GetReal(i);
            }
            return new[] { System.Math.Min(box[0], box[2]), System.Math.Min(box[1], box[3]), System.Math.Max(box[0], box[2]), System.Math.Max(box[1], box[3]) };
        }
    }
}
