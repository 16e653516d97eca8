// Stand-in for iTextSharp.text.pdf.PdfReader: opens a PDF with PDFsharp (in modify mode, from a copy in
// memory, so the file itself is not held open) and keeps the file's bytes for signature checks.
using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace iTextSharp.text.pdf
{
    public class PdfReader : IDisposable
    {
        private AcroFields acroFields;

        public PdfReader(string filename)
            : this(File.ReadAllBytes(filename))
        {
        }

        public PdfReader(byte[] pdfIn)
        {
            Bytes = pdfIn ?? throw new ArgumentNullException(nameof(pdfIn));
            Document = PdfSharp.Pdf.IO.PdfReader.Open(new MemoryStream(Bytes, false), PdfDocumentOpenMode.Modify);
        }

        /// <summary>The file as read.</summary>
        internal byte[] Bytes { get; }

        /// <summary>The document as PDFsharp holds it; a stamper writes this one out.</summary>
        internal PdfSharp.Pdf.PdfDocument Document { get; private set; }

        public virtual int NumberOfPages => Document.PageCount;

        /// <summary>The form fields; signature fields included.</summary>
        public virtual AcroFields AcroFields => acroFields ?? (acroFields = new AcroFields(this));

        /// <summary>The dictionary of page pageNum (1-based).</summary>
        public virtual PdfDictionary GetPageN(int pageNum) => new PdfDictionary(GetPage(pageNum));

        /// <summary>The page's media box.</summary>
        public virtual Rectangle GetPageSize(int index) => ToRectangle(GetPage(index).MediaBoxReadOnly);

        /// <summary>The page's media box turned by the page's rotation: a portrait page rotated by 90 or 270 degrees reads as landscape.</summary>
        public virtual Rectangle GetPageSizeWithRotation(int index)
        {
            Rectangle rect = GetPageSize(index);
            int rotation = GetPageRotation(index);
            if (rotation == 90 || rotation == 270)
            {
                rect = new Rectangle(rect.Bottom, rect.Left, rect.Top, rect.Right);
            }
            return rect;
        }

        /// <summary>The page's rotation in degrees, 0, 90, 180 or 270.</summary>
        public virtual int GetPageRotation(int index)
        {
            int rotation = GetPage(index).Elements.GetInteger("/Rotate") % 360;
            return rotation < 0 ? rotation + 360 : rotation;
        }

        /// <summary>The page's crop box, or its media box where it has none.</summary>
        public virtual Rectangle GetCropBox(int index)
        {
            PdfPage page = GetPage(index);
            PdfRectangle cropBox = page.CropBoxReadOnly;
            return ToRectangle(cropBox.IsZero ? page.MediaBoxReadOnly : cropBox);
        }

        /// <summary>The object an indirect reference points to; any other object as it is.</summary>
        public static PdfObject GetPdfObject(PdfObject obj)
        {
            if (obj is PdfIndirectReference reference)
            {
                return PdfObject.Wrap(reference.Reference.Value);
            }
            return obj;
        }

        internal PdfPage GetPage(int pageNum)
        {
            if (pageNum < 1 || pageNum > Document.PageCount)
            {
                throw new ArgumentOutOfRangeException(nameof(pageNum), pageNum, "No such page.");
            }
            return Document.Pages[pageNum - 1];
        }

        private static Rectangle ToRectangle(PdfRectangle box) =>
            new Rectangle((float)box.X1, (float)box.Y1, (float)box.X2, (float)box.Y2).Normalized();

        public virtual void Close()
        {
            Document?.Dispose();
            Document = null;
        }

        public void Dispose() => Close();
    }
}
