// Stand-in for iTextSharp.text.pdf.PdfStamper: changes a document read by PdfReader (fields removed,
// text, annotations and attachments added, form flattened, or a signature added) and writes it, with
// PDFsharp, to the output stream when closed; the stream is then closed, as iText does. PDFsharp always
// writes the whole file: in append mode too, the result is a complete new file, not an incremental
// update, so the byte ranges of signatures already in the file no longer match.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfStamper : IDisposable
    {
        private readonly Dictionary<int, PdfContentByte> overContents = new Dictionary<int, PdfContentByte>();
        private bool closed;

        public PdfStamper(PdfReader reader, Stream os)
            : this(reader, os, '\0', false)
        {
        }

        public PdfStamper(PdfReader reader, Stream os, char pdfVersion)
            : this(reader, os, pdfVersion, false)
        {
        }

        public PdfStamper(PdfReader reader, Stream os, char pdfVersion, bool append)
        {
            Reader = reader ?? throw new ArgumentNullException(nameof(reader));
            Output = os ?? throw new ArgumentNullException(nameof(os));
            Append = append;
            if (pdfVersion >= '2' && pdfVersion <= '7')
            {
                reader.Document.Version = 10 + (pdfVersion - '0');
            }
            Writer = new PdfWriter(reader.Document);
        }

        public virtual PdfReader Reader { get; }

        public virtual PdfWriter Writer { get; }

        /// <summary>Set for stampers made by CreateSignature; the signature is added by MakeSignature.SignDetached.</summary>
        public virtual PdfSignatureAppearance SignatureAppearance { get; private set; }

        /// <summary>When set, the form's fields are drawn into the pages and the form is removed on closing.</summary>
        public virtual bool FormFlattening { get; set; }

        internal Stream Output { get; }

        internal bool Append { get; }

        /// <summary>Makes a stamper that signs the document (see MakeSignature.SignDetached).</summary>
        public static PdfStamper CreateSignature(PdfReader reader, Stream os, char pdfVersion, string tempFile, bool append)
        {
            PdfStamper stamper = new PdfStamper(reader, os, pdfVersion, append);
            stamper.SignatureAppearance = new PdfSignatureAppearance(stamper);
            return stamper;
        }

        public static PdfStamper CreateSignature(PdfReader reader, Stream os, char pdfVersion) =>
            CreateSignature(reader, os, pdfVersion, null, false);

        /// <summary>The content drawn over page pageNum (1-based).</summary>
        public virtual PdfContentByte GetOverContent(int pageNum)
        {
            if (!overContents.TryGetValue(pageNum, out PdfContentByte content))
            {
                content = new PdfContentByte(Writer, Reader.GetPage(pageNum));
                overContents[pageNum] = content;
            }
            return content;
        }

        /// <summary>
        /// Embeds a file in the document, listed in the catalog's /Names /EmbeddedFiles under the
        /// description (or the display name when the description is null).
        /// </summary>
        public virtual void AddFileAttachment(string description, byte[] fileStore, string file, string fileDisplay)
        {
            PdfFileSpecification spec = PdfFileSpecification.FileEmbedded(Writer, file, fileDisplay, fileStore);
            if (!string.IsNullOrEmpty(description))
            {
                spec.Dictionary.Elements["/Desc"] = TextStrings.Make(description);
            }
            EmbeddedFiles.Add(Reader.Document, description ?? fileDisplay ?? Path.GetFileName(file), spec.Dictionary);
        }

        /// <summary>Marks the stamper written (MakeSignature writes the signed file itself).</summary>
        internal void MarkClosed() => closed = true;

        public virtual void Close()
        {
            if (closed)
            {
                return;
            }
            closed = true;
            if (FormFlattening)
            {
                FormFlattener.Flatten(Reader.Document);
            }
            Reader.Document.Save(Output, true);
        }

        public void Dispose() => Close();
    }
}
