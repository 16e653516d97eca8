// Part of the iTextSharp stand-in (no iText counterpart): draws a visible signature's text (iText's
// "layer 2") into the widget's appearance when PDFsharp adds the signature, the font size chosen so
// every line fits the box. It also sets the new signature dictionary's /M to the appearance's
// SignDate (PDFsharp would write the time of saving).
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;

namespace iTextSharp.text.pdf
{
    internal sealed class SignatureAppearanceHandler : IAnnotationAppearanceHandler
    {
        private readonly PdfSharp.Pdf.PdfDocument document;
        private readonly HashSet<PdfSharp.Pdf.PdfDictionary> existingSignatures;
        private readonly string text;
        private readonly DateTime signDate;

        public SignatureAppearanceHandler(PdfSharp.Pdf.PdfDocument document, string text, DateTime signDate)
        {
            this.document = document;
            this.text = text ?? string.Empty;
            this.signDate = signDate;
            existingSignatures = FindSignatureDictionaries(document);
        }

        public void DrawAppearance(XGraphics gfx, XRect rect)
        {
            foreach (PdfSharp.Pdf.PdfDictionary signature in FindSignatureDictionaries(document))
            {
                if (!existingSignatures.Contains(signature))
                {
                    signature.Elements["/M"] = new PdfDate(signDate);
                }
            }

            // The graphics cover the box itself, origin top-left.
            const double margin = 2;
            double width = rect.Width - 2 * margin;
            double height = rect.Height - 2 * margin;
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            if (width <= 0 || height <= 0 || text.Length == 0)
            {
                return;
            }
            // Lines are never wrapped here: the size drops in half-point steps until the widest
            // line and all lines together fit, stopping at 2. iText's layer 2 wraps text within
            // its column instead.
            double size = 12;
            XFont font;
            while (true)
            {
                font = FontSetup.GetFont(size);
                double lineHeight = font.GetHeight();
                double widest = 0;
                foreach (string line in lines)
                {
                    widest = Math.Max(widest, gfx.MeasureString(line, font).Width);
                }
                if ((widest <= width && lineHeight * lines.Length <= height) || size <= 2)
                {
                    break;
                }
                size -= 0.5;
            }
            double y = margin;
            foreach (string line in lines)
            {
                gfx.DrawString(line, font, XBrushes.Black, new XRect(margin, y, width, font.GetHeight()), XStringFormats.TopLeft);
                y += font.GetHeight();
            }
        }

        private static HashSet<PdfSharp.Pdf.PdfDictionary> FindDictionaries(PdfSharp.Pdf.PdfDocument document, string key, string name)
        {
            HashSet<PdfSharp.Pdf.PdfDictionary> result = new HashSet<PdfSharp.Pdf.PdfDictionary>();
            foreach (PdfSharp.Pdf.PdfObject item in document.Internals.GetAllObjects())
            {
                if (item is PdfSharp.Pdf.PdfDictionary dictionary && dictionary.Elements.GetName(key) == name)
                {
                    result.Add(dictionary);
                }
            }
            return result;
        }

        private static HashSet<PdfSharp.Pdf.PdfDictionary> FindSignatureDictionaries(PdfSharp.Pdf.PdfDocument document) =>
            FindDictionaries(document, "/Type", "/Sig");
    }
}
