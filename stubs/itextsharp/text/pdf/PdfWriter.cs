// Stand-in for iTextSharp.text.pdf.PdfWriter: the output of a Document (GetInstance), or the writer of a
// PdfStamper, through which new objects (file specifications, annotations) join the document.
using System;
using System.IO;

namespace iTextSharp.text.pdf
{
    public class PdfWriter
    {
        private PdfWriter(Stream output)
        {
            Output = output;
        }

        internal PdfWriter(PdfSharp.Pdf.PdfDocument pdf)
        {
            Pdf = pdf;
        }

        /// <summary>The stream a Document is written to when closed.</summary>
        internal Stream Output { get; }

        /// <summary>The PDFsharp document a stamper writes; null for a Document's writer.</summary>
        internal PdfSharp.Pdf.PdfDocument Pdf { get; }

        internal bool FullCompression { get; private set; }

        /// <summary>Makes a writer that receives the document when it is closed (each writer gets a copy).</summary>
        public static PdfWriter GetInstance(Document document, Stream os)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            PdfWriter writer = new PdfWriter(os ?? throw new ArgumentNullException(nameof(os)));
            document.AddWriter(writer);
            return writer;
        }

        /// <summary>Compresses the content streams.</summary>
        public virtual void SetFullCompression() => FullCompression = true;

        /// <summary>Makes the object an indirect object of the stamped document.</summary>
        internal void AddToBody(PdfSharp.Pdf.PdfObject obj)
        {
            if (Pdf == null)
            {
                throw new InvalidOperationException("This writer belongs to a Document; objects are added to a stamper's writer.");
            }
            if (!obj.IsIndirect)
            {
                Pdf.Internals.AddObject(obj);
            }
        }
    }
}
