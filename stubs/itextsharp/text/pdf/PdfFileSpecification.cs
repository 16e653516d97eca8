// Stand-in for iTextSharp.text.pdf.PdfFileSpecification: a file specification (/Filespec) with the
// file's bytes embedded as an /EmbeddedFile stream.
using System;
using System.IO;
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfFileSpecification : PdfDictionary
    {
        private PdfFileSpecification(PdfSharp.Pdf.PdfDictionary dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Embeds a file: its bytes are fileStore, or else read from filePath; fileDisplay is the name
        /// shown (the file's name when null).
        /// </summary>
        public static PdfFileSpecification FileEmbedded(PdfWriter writer, string filePath, string fileDisplay, byte[] fileStore)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }
            byte[] bytes = fileStore ?? File.ReadAllBytes(filePath);
            string display = fileDisplay ?? Path.GetFileName(filePath) ?? string.Empty;

            PdfSharp.Pdf.PdfDictionary embedded = new PdfSharp.Pdf.PdfDictionary(writer.Pdf);
            embedded.Elements["/Type"] = new PdfSharp.Pdf.PdfName("/EmbeddedFile");
            PdfSharp.Pdf.PdfDictionary parameters = new PdfSharp.Pdf.PdfDictionary(writer.Pdf);
            parameters.Elements["/Size"] = new PdfInteger(bytes.Length);
            if (filePath != null && File.Exists(filePath))
            {
                parameters.Elements["/ModDate"] = new PdfDate(File.GetLastWriteTime(filePath));
            }
            embedded.Elements["/Params"] = parameters;
            // The bytes are stored without a filter, unlike iText, where FileEmbedded with these
            // arguments Flate-compresses the embedded file stream.
            embedded.CreateStream(bytes);
            writer.AddToBody(embedded);

            PdfSharp.Pdf.PdfDictionary spec = new PdfSharp.Pdf.PdfDictionary(writer.Pdf);
            spec.Elements["/Type"] = new PdfSharp.Pdf.PdfName("/Filespec");
            spec.Elements["/F"] = TextStrings.Make(display);
            spec.Elements["/UF"] = TextStrings.Make(display);
            PdfSharp.Pdf.PdfDictionary files = new PdfSharp.Pdf.PdfDictionary(writer.Pdf);
            files.Elements["/F"] = embedded.Reference;
            files.Elements["/UF"] = embedded.Reference;
            spec.Elements["/EF"] = files;
            writer.AddToBody(spec);
            return new PdfFileSpecification(spec);
        }
    }
}
