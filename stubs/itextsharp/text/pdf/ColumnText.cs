// Stand-in for iTextSharp.text.pdf.ColumnText: shows a phrase on one line of a stamped page. A chunk
// that carries an annotation or an action gets it placed over the area the chunk's text takes (from
// the baseline less the font's descent up to its ascent), as iText does; text other than spaces is drawn
// with PDFsharp.
using System;
using iTextSharp.text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class ColumnText
    {
        /// <summary>
        /// Shows the phrase with its baseline at y, starting at x (alignment: 1 centre, 2 right, any other value left),
        /// turned by rotation degrees.
        /// </summary>
        public static void ShowTextAligned(PdfContentByte canvas, int alignment, Phrase phrase, float x, float y, float rotation)
        {
            // This stub throws for a canvas that has no page, such as a template's content,
            // whereas iText's ShowTextAligned draws on any PdfContentByte.
            if (canvas?.Page == null)
            {
                throw new ArgumentException("Text can only be shown on a page's content.", nameof(canvas));
            }
            if (phrase == null || phrase.Count == 0)
            {
                return;
            }
            PdfPage page = canvas.Page;
            XGraphics measure = XGraphics.CreateMeasureContext(new XSize(page.Width.Point, page.Height.Point), XGraphicsUnit.Point, XPageDirection.Downwards);
            double[] widths = new double[phrase.Count];
            double total = 0;
            for (int i = 0; i < phrase.Count; i++)
            {
                // Each chunk is measured, and later drawn, in Arial at its font's size only; the
                // chunk font's family and style are ignored, whereas iText uses the chunk's own
                // font.
                widths[i] = measure.MeasureString(phrase[i].Content, FontSetup.GetFont(phrase[i].Font.Size)).Width;
                total += widths[i];
            }
            double start = alignment == 1 ? x - total / 2 : alignment == 2 ? x - total : x;
            double radians = rotation * Math.PI / 180;
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            PdfRectangle mediaBox = page.MediaBoxReadOnly;
            double offset = 0;
            for (int i = 0; i < phrase.Count; i++)
            {
                Chunk chunk = phrase[i];
                XFont font = FontSetup.GetFont(chunk.Font.Size);
                double ascent = chunk.Font.Size * font.Metrics.Ascent / font.Metrics.UnitsPerEm;
                double descent = chunk.Font.Size * Math.Abs((double)font.Metrics.Descent) / font.Metrics.UnitsPerEm;
                double chunkX = start + offset * cos;
                double chunkY = y + offset * sin;
                if (chunk.Content.Trim().Length > 0)
                {
                    using (XGraphics gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
                    {
                        XPoint origin = new XPoint(chunkX - mediaBox.X1, mediaBox.Y2 - chunkY);
                        if (rotation != 0)
                        {
                            gfx.RotateAtTransform(-rotation, origin);
                        }
                        // The text is always filled black, whereas iText uses the colour of the
                        // chunk's font.
                        gfx.DrawString(chunk.Content, font, XBrushes.Black, origin, XStringFormats.BaseLineLeft);
                    }
                }
                Rectangle area = new Rectangle((float)chunkX, (float)(chunkY - descent), (float)(chunkX + widths[i]), (float)(chunkY + ascent));
                if (chunk.Annotation != null)
                {
                    chunk.Annotation.Dictionary.Elements["/Rect"] = PdfAnnotation.ToArray(canvas.Writer.Pdf, area);
                    AddToPage(canvas, chunk.Annotation.Dictionary);
                }
                if (chunk.Action != null)
                {
                    PdfSharp.Pdf.PdfDictionary link = new PdfSharp.Pdf.PdfDictionary(canvas.Writer.Pdf);
                    link.Elements["/Type"] = new PdfSharp.Pdf.PdfName("/Annot");
                    link.Elements["/Subtype"] = new PdfSharp.Pdf.PdfName("/Link");
                    link.Elements["/Rect"] = PdfAnnotation.ToArray(canvas.Writer.Pdf, area);
                    link.Elements["/Border"] = new PdfSharp.Pdf.PdfArray(canvas.Writer.Pdf, new PdfInteger(0), new PdfInteger(0), new PdfInteger(0));
                    link.Elements["/A"] = PdfObject.ItemForStorage(chunk.Action);
                    AddToPage(canvas, link);
                }
                offset += widths[i];
            }
        }

        private static void AddToPage(PdfContentByte canvas, PdfSharp.Pdf.PdfDictionary annotation)
        {
            canvas.Writer.AddToBody(annotation);
            annotation.Elements["/P"] = canvas.Page.Reference;
            PdfSharp.Pdf.PdfArray annots = PdfObject.Resolve(canvas.Page.Elements["/Annots"]) as PdfSharp.Pdf.PdfArray;
            if (annots == null)
            {
                annots = new PdfSharp.Pdf.PdfArray(canvas.Writer.Pdf);
                canvas.Page.Elements["/Annots"] = annots;
            }
            annots.Elements.Add(annotation.Reference);
        }
    }
}
