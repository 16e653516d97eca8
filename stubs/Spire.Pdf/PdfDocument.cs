// Stand-in for Spire.Pdf.PdfDocument: a PDF file opened (read-only, from a copy in memory) with PDFsharp.
using System;
using System.IO;
using Spire.Pdf.Fields;
using Spire.Pdf.Widget;
using PdfSharp.Pdf.IO;

namespace Spire.Pdf
{
    public class PdfDocument : IDisposable
    {
        private PdfSharp.Pdf.PdfDocument document;
        private PdfForm form;

        public PdfDocument(string filename)
        {
            byte[] bytes = File.ReadAllBytes(filename);
            document = PdfReader.Open(new MemoryStream(bytes, false), PdfDocumentOpenMode.Import);
        }

        /// <summary>The document's interactive form: a PdfFormWidget over its /AcroForm (empty when it has none).</summary>
        public PdfForm Form => form ?? (form = new PdfFormWidget(document));

        public void Close()
        {
            document?.Dispose();
            document = null;
        }

        public void Dispose() => Close();
    }
}
