// Stand-in for iTextSharp.text.Document: a new PDF built from images, laid out from the top-left margin
// down, a new page when the next image does not fit. Written by PDFsharp, when closed, to the stream of
// every PdfWriter made for it (each stream is then closed, as iText does).
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text.pdf;
using PdfSharp.Drawing;

namespace iTextSharp.text
{
    /// <summary>
    /// Accepts only images: any other element throws NotSupportedException, where iText also lays
    /// out text, phrases and tables. Writers get no bytes until Close, whereas iText writes each
    /// page as it is finished. NewPage adds a page even when the current one is empty, which iText
    /// skips. Content streams are compressed for every writer if any one of them sets
    /// FullCompression.
    /// </summary>
    public class Document : IDisposable
    {
        private readonly List<PdfWriter> writers = new List<PdfWriter>();
        private PdfSharp.Pdf.PdfDocument pdf;
        private PdfSharp.Pdf.PdfPage page;
        private float nextTop;
        private bool pageHasContent;

        public Document()
            : this(iTextSharp.text.PageSize.A4)
        {
        }

        public Document(Rectangle pageSize)
            : this(pageSize, 36, 36, 36, 36)
        {
        }

        public Document(Rectangle pageSize, float marginLeft, float marginRight, float marginTop, float marginBottom)
        {
            PageSize = pageSize ?? throw new ArgumentNullException(nameof(pageSize));
            LeftMargin = marginLeft;
            RightMargin = marginRight;
            TopMargin = marginTop;
            BottomMargin = marginBottom;
        }

        public virtual Rectangle PageSize { get; }

        public virtual float LeftMargin { get; }

        public virtual float RightMargin { get; }

        public virtual float TopMargin { get; }

        public virtual float BottomMargin { get; }

        public virtual bool IsOpen() => pdf != null;

        internal void AddWriter(PdfWriter writer) => writers.Add(writer);

        public virtual void Open()
        {
            if (pdf != null)
            {
                return;
            }
            pdf = new PdfSharp.Pdf.PdfDocument();
            NewPage();
        }

        public virtual bool NewPage()
        {
            if (pdf == null)
            {
                return false;
            }
            page = pdf.AddPage();
            page.Width = XUnit.FromPoint(PageSize.Width);
            page.Height = XUnit.FromPoint(PageSize.Height);
            nextTop = TopMargin;
            pageHasContent = false;
            return true;
        }

        /// <summary>Adds an element; images are placed at the left margin below what the page already holds.</summary>
        public virtual bool Add(IElement element)
        {
            if (pdf == null)
            {
                throw new InvalidOperationException("The document is not open.");
            }
            if (element is Image image)
            {
                if (pageHasContent && nextTop + image.ScaledHeight > PageSize.Height - BottomMargin)
                {
                    NewPage();
                }
                using (XGraphics gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
                {
                    gfx.DrawImage(image.XImage, LeftMargin, nextTop, image.ScaledWidth, image.ScaledHeight);
                }
                nextTop += image.ScaledHeight;
                pageHasContent = true;
                return true;
            }
            throw new NotSupportedException("Only images can be added to a document in this stand-in.");
        }

        /// <summary>Writes the document to each writer's stream and closes those streams.</summary>
        public virtual void Close()
        {
            if (pdf == null)
            {
                return;
            }
            bool compress = writers.Exists(w => w.FullCompression);
            pdf.Options.CompressContentStreams = compress;
            pdf.Options.NoCompression = !compress;
            MemoryStream buffer = new MemoryStream();
            pdf.Save(buffer, false);
            byte[] bytes = buffer.ToArray();
            foreach (PdfWriter writer in writers)
            {
                writer.Output.Write(bytes, 0, bytes.Length);
                writer.Output.Flush();
                writer.Output.Dispose();
            }
            pdf.Dispose();
            pdf = null;
        }

        public void Dispose() => Close();
    }
}
