// Stand-in for iTextSharp.text.pdf.security.MakeSignature: signs the document of a stamper made by
// PdfStamper.CreateSignature. PDFsharp's DigitalSignatureHandler adds the signature field, its widget
// (drawn by SignatureAppearanceHandler) and the /adbe.pkcs7.detached signature dictionary, and writes
// the file with the byte range; CmsDigitalSigner makes the CMS container over that range with
// BouncyCastle. The signed file is written to the stamper's stream, which is then closed.
using System;
using System.Collections.Generic;
using System.IO;
using Org.BouncyCastle.X509;
using PdfSharp.Drawing;
using PdfSharp.Pdf.Signatures;

namespace iTextSharp.text.pdf.security
{
    public static class MakeSignature
    {
        /// <summary>Signs the document; CRL, OCSP and time-stamp clients are not supported (pass null).</summary>
        public static void SignDetached(
            PdfSignatureAppearance sap,
            IExternalSignature externalSignature,
            ICollection<X509Certificate> chain,
            ICollection<ICrlClient> crlList,
            IOcspClient ocspClient,
            ITSAClient tsaClient,
            int estimatedSize,
            CryptoStandard sigtype)
        {
            if (sap == null)
            {
                throw new ArgumentNullException(nameof(sap));
            }
            if (sigtype != CryptoStandard.CMS)
            {
                throw new NotSupportedException("Only CMS signatures are made by this stand-in.");
            }
            if ((crlList != null && crlList.Count > 0) || ocspClient != null || tsaClient != null)
            {
                throw new NotSupportedException("CRL, OCSP and time-stamp clients are not supported by this stand-in.");
            }
            CmsDigitalSigner signer = new CmsDigitalSigner(externalSignature, chain, sap.SignDate, estimatedSize);
            X509Certificate signerCertificate = null;
            foreach (X509Certificate certificate in chain)
            {
                signerCertificate = certificate;
                break;
            }

            PdfStamper stamper = sap.Stamper;
            PdfSharp.Pdf.PdfDocument document = stamper.Reader.Document;
            FontSetup.Ensure();
            bool visible = !sap.IsInvisible();
            DigitalSignatureOptions options = new DigitalSignatureOptions
            {
                Reason = sap.Reason,
                Location = sap.Location,
                ContactInfo = sap.Contact,
                AppearanceHandler = new SignatureAppearanceHandler(document, sap.GetLayer2Text(signerCertificate), sap.SignDate),
                PageIndex = visible ? sap.Page - 1 : 0,
                Rectangle = visible ? new XRect(sap.Rect.Left, sap.Rect.Bottom, sap.Rect.Width, sap.Rect.Height) : new XRect(0, 0, 0, 0),
            };
            FreeNewFieldName(stamper.Reader);
            DigitalSignatureHandler.ForDocument(document, signer, options);
            stamper.MarkClosed();
            // PDFsharp reads the written file back to sign it, so it is written to memory first: the
            // stamper's stream may be write-only.
            using (MemoryStream signedFile = new MemoryStream())
            {
                document.Save(signedFile, false);
                signedFile.Position = 0;
                signedFile.CopyTo(stamper.Output);
            }
            stamper.Output.Dispose();
        }

        /// <summary>
        /// PDFsharp names each new signature field "Signature1". A field of that name already in the document
        /// (an earlier signature, whose byte range the rewritten file no longer matches anyway) is renamed to
        /// the first free "SignatureN", so every field keeps a name of its own.
        /// </summary>
        private static void FreeNewFieldName(PdfReader reader)
        {
            const string newFieldName = "Signature1";
            List<AcroFields.FieldEntry> fields = reader.AcroFields.GetTerminalFields();
            HashSet<string> names = new HashSet<string>();
            foreach (AcroFields.FieldEntry field in fields)
            {
                names.Add(field.Name);
            }
            foreach (AcroFields.FieldEntry field in fields)
            {
                if (field.Name == newFieldName && !field.Field.Elements.ContainsKey("/Parent"))
                {
                    int number = 2;
                    while (names.Contains("Signature" + number))
                    {
                        number++;
                    }
                    names.Add("Signature" + number);
                    field.Field.Elements["/T"] = new PdfSharp.Pdf.PdfString("Signature" + number);
                }
            }
        }
    }
}
