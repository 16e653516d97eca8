/*
 * Reads signing settings from the application config once and uses them to place, detect and
 * remove digital signatures on PDF files. It also turns PDF link annotations into embedded file
 * attachments and converts images and Word documents to PDF. Signing follows one sequence: check
 * TemporaryExtension, deserialize a SignatureLocation from JSON, load the first private-key entry
 * of a PKCS#12 file, and write a signed copy to a temp file in append mode. The original is then
 * renamed aside, the copy takes its place, the original's metadata is copied over, and the
 * original is deleted. Unsigning reuses that swap after flattening the form. Signing and unsigning
 * failures are caught, while the attachment, orientation, image and access methods let exceptions
 * reach the caller.
 */
namespace EVVETIA.Objects.Helpers
{
    // Suppress the not localizable exception messages.
#pragma warning disable CA1303 

    using iTextSharp.text.pdf;
    using iTextSharp.text.pdf.security;

    using iTextSharp.text;
    using Newtonsoft.Json;
    using Org.BouncyCastle.Crypto;
    using Org.BouncyCastle.Pkcs;
    using Spire.Pdf.Security;
    using Spire.Pdf.Widget;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Text;
    using EVVETIA.Objects.Models;

    /// <summary>
    /// Class containing signing helper.
    /// </summary>
    public static class SigningHelper
    {
        /// <summary>The pdf signature location.</summary>
        private static readonly string PdfSignatureLocation = ConfigurationManager.AppSettings[nameof(PdfSignatureLocation)];

        /// <summary>The signing reason.</summary>
        private static readonly string SigningReason = ConfigurationManager.AppSettings[nameof(SigningReason)];

        /// <summary>The signing contact.</summary>
        private static readonly string SigningContact = ConfigurationManager.AppSettings[nameof(SigningContact)];

        /// <summary>The signing location.</summary>
        private static readonly string SigningLocation = ConfigurationManager.AppSettings[nameof(SigningLocation)];

        /// <summary>The temporary extension.</summary>
        private static readonly string TemporaryExtension = ConfigurationManager.AppSettings[nameof(TemporaryExtension)];

        /// <summary>The certificate path.</summary>
        private static readonly string CertificatePath = ConfigurationManager.AppSettings[nameof(CertificatePath)];

        /// <summary>The certificate password.</summary>
        private static readonly string CertificatePassword = ConfigurationManager.AppSettings[nameof(CertificatePassword)];
        /// <summary>
        /// This setting's key, "PdfSignatureLocationinBottom", differs from the field name, so it
        /// is read by a literal string rather than by nameof.
        /// </summary>
        private static readonly string PdfSignatureLocationBottom = ConfigurationManager.AppSettings["PdfSignatureLocationinBottom"];

        /// <summary>Check is given file has signed or not.</summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="throwException">If set to <c>true</c>, any exception that occurs will be thrown.</param>
        /// <returns>
        /// <b>True</b>, if the file is signed; otherwise, <b>false</b>.
        /// </returns>
        public static bool isDigitallySignedPdf(string filePath, bool throwException = false)
        {
            // The result starts as false and can only change to true. Once any field holds a
            // signature, later fields cannot reset it.
            bool retVal = false;
            List<Spire.Pdf.Security.PdfSignature> Signature = new List<Spire.Pdf.Security.PdfSignature>();
            // The try covers opening the file as well, so a missing, locked or corrupt PDF reaches
            // the catch below rather than the caller.
            try
            {
                // The using disposes the Spire document before the method returns, which releases
                // the file handle on both the normal and the exception path.
                using (Spire.Pdf.PdfDocument doc = new Spire.Pdf.PdfDocument(filePath))
                {
                    // Only signature fields that actually hold a signature count. An empty
                    // signature field does not mark the file as signed.
                    PdfFormWidget formWidget = (PdfFormWidget)doc.Form;
                    // A document without a form casts null to null. Such a file skips the loop and
                    // is reported as unsigned.
                    if (formWidget != null)
                    {
                        // The loop walks every field by index with no early exit, so every signed
                        // field is collected, not just the first.
                        for (int i = 0; i < formWidget.FieldsWidget.Count; i++)
                        {
                            // The as-cast yields null for fields that are not signature fields,
                            // such as text boxes, so those fail the check below and are skipped.
                            PdfSignatureFieldWidget field = formWidget.FieldsWidget[i] as PdfSignatureFieldWidget;
                            if (field != null && field.Signature != null)
                            {
                                Spire.Pdf.Security.PdfSignature signature = field.Signature;
                                Signature.Add(signature);
                                retVal = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unless throwException is true, an unreadable file reports false, the same result
                // as an unsigned one.
                if (throwException)
                {
                    throw ex;
                }
            }
            // Without an exception, the result reflects the scan: true when at least one signature
            // field holds a signature, and false otherwise.
            return retVal;
        }

        /// <summary>
        /// Returns true when page 1, measured with its rotation applied, is wider than it is tall.
        /// Exceptions from PdfReader, such as a missing file or an unreadable PDF, are not caught
        /// and reach the caller.
        /// </summary>
        public static bool IsOrientationlandscape(string pdfPath)
        {
            bool isLandscapePage = false;
            // Disposing the reader releases the file before the result is returned, so the caller
            // can move or rewrite the PDF right afterwards.
            using (PdfReader reader1 = new PdfReader(pdfPath))
            {
                // Only page 1 is checked, and its size includes rotation, so a portrait page
                // rotated by 90 degrees counts as landscape.
                Rectangle rectangle1 = reader1.GetPageSizeWithRotation(1);
                // The comparison is strict, so a square page (for example 600 by 600 points) is
                // reported as portrait.
                if (rectangle1.Width > rectangle1.Height)
                {
                    isLandscapePage = true; //Page is landscape oriented.
                }
                else
                {
                    isLandscapePage = false; //Page is portrait oriented.
                }
            }
            return isLandscapePage;
        }

        /// <summary>Adds the digital signature.</summary>
        /// <param name="pdfPath">The PDF path.</param>
        public static void AddDigtalSignature(
            string pdfPath, DateTime? pdfSignedDate = null, bool IsHospitalFlowsheet = false, string PdfSignatureBy = null
            )
        {
            // The extension is validated because Path.ChangeExtension builds the backup name from
            // it. An empty value or an invalid character would break the swap that follows
            // signing.
            if (!string.IsNullOrWhiteSpace(TemporaryExtension) && TemporaryExtension.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
            {
                // The signature box position is required. Without the JSON setting, the method
                // logs and returns, and the PDF stays untouched. The optional PdfSignatureBy text
                // ends up in the visible signature box, either as its third line or, if building
                // the text fails, as the signature reason.
                if (!string.IsNullOrWhiteSpace(PdfSignatureLocation))
                {
                    // Exceptions that the inner handlers do not catch, such as malformed JSON in
                    // PdfSignatureLocation, end in the outer catch. That catch logs only a fixed
                    // message, without the exception details.
                    try
                    {
                        // The JSON supplies PageNumber, Width, Hight, MarginTop and MarginRight,
                        // which are all read further down to place the visible box.
                        SignatureLocation signatureLocation = JsonConvert.DeserializeObject<SignatureLocation>(PdfSignatureLocation);
                        // The object is deserialized anew on each call, so the flowsheet override
                        // affects only this call and not later ones.
                        if (IsHospitalFlowsheet)
                        {
                            // Flowsheets override the configured margins with fixed values. Every
                            // other setting still comes from the config JSON.
                            signatureLocation.MarginTop = 230;
                            signatureLocation.MarginRight = -200;
                        }
                        // These three start as null and are filled only when the certificate
                        // loads. The check before signing requires all three to be set.
                        Pkcs12Store pkcs12Store = null;
                        string privateKeyAlias = null;
                        AsymmetricKeyParameter privateKey = null;
                        // Certificate problems are contained here: a missing file, a wrong
                        // password, or a null path or password (which makes ToCharArray throw) are
                        // logged, and signing is then skipped by the check below.
                        try
                        {
                            // The certificate stream stays open only while the store is built and
                            // the key is looked up, and the using closes it afterwards.
                            using (Stream stream = File.OpenRead(CertificatePath))
                            {
                                // BouncyCastle takes the password as a char array. A wrong
                                // password makes the constructor throw, which ends in the catch
                                // below.
                                pkcs12Store = new Pkcs12Store(stream, CertificatePassword.ToCharArray());
                                // Only the first alias that holds a private key is used. Its
                                // certificate alone forms the chain passed to SignDetached below.
                                foreach (string alias in pkcs12Store.Aliases)
                                {
                                    // IsKeyEntry separates entries that carry a private key from
                                    // certificate-only entries. A store that holds only
                                    // certificates leaves privateKeyAlias null.
                                    if (pkcs12Store.IsKeyEntry(alias))
                                    {
                                        privateKeyAlias = alias;
                                        break;
                                    }
                                }
                                if (!string.IsNullOrWhiteSpace(privateKeyAlias))
                                {
                                    // GetKey returns the key entry, and its Key property is the
                                    // private key parameter that PrivateKeySignature needs for
                                    // SHA-256 signing further down.
                                    privateKey = pkcs12Store.GetKey(privateKeyAlias).Key;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // After this log, the guard below fails and the method ends without
                            // signing, so the file on disk stays as it was.
                            Logger.Log("Certificate could not be parsed.\n\n" + ex);
                        }
                        // When the certificate loads but contains no key entry, this guard fails
                        // with no log at all, and the PDF is left unsigned.
                        if (pkcs12Store != null && !string.IsNullOrWhiteSpace(privateKeyAlias) && privateKey != null)
                        {
                            try
                            {
                                // The signed output goes to a fresh temp file first, so the
                                // original stays unchanged until signing has finished.
                                // GetTempFileName creates that empty file, and the FileStream
                                // below overwrites it.
                                string tempPath = Path.GetTempFileName();
                                using (FileStream fileStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
                                {
                                    // The reader on the original must stay open until the stamper
                                    // finishes. The nested usings close it before File.Move runs
                                    // further down, so the original is not locked at that point.
                                    using (PdfReader pdfReader = new PdfReader(pdfPath))
                                    {
                                        // Append mode (last argument true) writes the signature as
                                        // an incremental update, so earlier revisions and any
                                        // earlier signatures stay byte-for-byte intact. '\0' keeps
                                        // the source PDF version.
                                        using (PdfStamper pdfStamper = PdfStamper.CreateSignature(pdfReader, fileStream, '\0', null, true))
                                        {
                                            // The appearance must be configured before
                                            // SignDetached, which computes the signature, writes
                                            // it and closes the stamper. Settings made after that
                                            // call would have no effect.
                                            PdfSignatureAppearance signatureAppearance = pdfStamper.SignatureAppearance;
                                            try
                                            {
                                                // When building the text block fails, the fallback
                                                // records the signer through Reason and
                                                // ReasonCaption instead. Example: "Created by X"
                                                // becomes caption "Created by " with reason "X", and
                                                // any other value is treated as "Edited by ".
                                                string layer2Text = IsLayer2Text(PdfSignatureBy, pkcs12Store, privateKeyAlias);
                                                // Layer2Text replaces the text iText would otherwise
                                                // build for the visible box. IsLayer2Text yields
                                                // three lines: signer name, UTC date and the
                                                // PdfSignatureBy text.
                                                signatureAppearance.Layer2Text = layer2Text;
                                            }
                                            catch 
                                            {
                                                // With an empty or null PdfSignatureBy, the fallback
                                                // sets neither caption nor reason, so the box gets
                                                // iText's default text.
                                                if (!string.IsNullOrWhiteSpace(PdfSignatureBy))
                                                {
                                                    // The test checks only the leading word "Created",
                                                    // and the default string comparison is
                                                    // culture-sensitive.
                                                    if (PdfSignatureBy.StartsWith("Created"))
                                                    {
                                                        signatureAppearance.ReasonCaption = "Created by ";
                                                        // Replace removes every occurrence of "Created by ",
                                                        // not only the leading one.
                                                        PdfSignatureBy = PdfSignatureBy.Replace("Created by ", "");
                                                        signatureAppearance.Reason = PdfSignatureBy;
                                                    }
                                                    else
                                                    {
                                                        // Any value that does not start with "Created" gets
                                                        // this caption, even text that never contained
                                                        // "Edited by ". In that case the Replace below
                                                        // changes nothing and the full text becomes the
                                                        // reason.
                                                        signatureAppearance.ReasonCaption = "Edited by ";
                                                        PdfSignatureBy = PdfSignatureBy.Replace("Edited by ", "");
                                                        signatureAppearance.Reason = PdfSignatureBy;
                                                    }

                                                }
                                            }

                                            // The contact field is filled only when SigningContact
                                            // is configured. Otherwise it is left at the library
                                            // default.
                                            if (!string.IsNullOrWhiteSpace(SigningContact))
                                            {
                                                signatureAppearance.Contact = SigningContact;
                                            }

                                            // The crop box, not the media box, is the reference,
                                            // so the margins count from the visible page edges.
                                            // iText page numbers start at 1.
                                            Rectangle pageRect = pdfReader.GetCropBox(signatureLocation.PageNumber);
                                            // GetRight(x) is the crop box's right edge minus x,
                                            // and GetTop(y) is its top edge minus y, so the box is
                                            // anchored to the top-right corner. For a 612x792 crop
                                            // box at the origin, with Width 150, Hight 50,
                                            // MarginRight 20 and MarginTop 30, the corners are
                                            // (442, 712) and (592, 762). A negative MarginRight
                                            // moves the box right by that many points.
                                            signatureAppearance.SetVisibleSignature
                                                (
                                                new Rectangle(
                                                    pageRect.GetRight(signatureLocation.Width + signatureLocation.MarginRight),
                                                    pageRect.GetTop(signatureLocation.Hight + signatureLocation.MarginTop),
                                                    pageRect.GetRight(signatureLocation.MarginRight),
                                                    pageRect.GetTop(signatureLocation.MarginTop)),
                                                signatureLocation.PageNumber,
                                                null
                                                );

                                            // No CRL, OCSP or timestamp client is passed. An
                                            // estimated size of 0 lets iText size the signature
                                            // container itself.
                                            MakeSignature.SignDetached
                                                (
                                                signatureAppearance,
                                                new PrivateKeySignature(privateKey, "SHA-256"),
                                                new Org.BouncyCastle.X509.X509Certificate[] { pkcs12Store.GetCertificate(privateKeyAlias).Certificate },
                                                null,
                                                null,
                                                null,
                                                0,
                                                CryptoStandard.CMS
                                                );
                                        }
                                    }
                                }
                                // Path.ChangeExtension swaps only the last extension. With
                                // TemporaryExtension "bak", "C:\docs\a.pdf" becomes
                                // "C:\docs\a.bak". If a file of that name already exists, the
                                // first File.Move throws, and the catch logs it. The original then
                                // stays in place, unsigned.
                                string targetPath = Path.ChangeExtension(pdfPath, TemporaryExtension);
                                // The original is renamed before the signed copy takes its name,
                                // because File.Move throws if the target exists. If the second
                                // move fails, the unsigned original stays under the temporary
                                // extension and the catch below logs the error.
                                File.Move(pdfPath, targetPath);
                                File.Move(tempPath, pdfPath);
                                // Attributes, timestamps and the ACL are copied from the renamed
                                // original so the signed file keeps the original's metadata. They
                                // must be read before the original is deleted below.
                                File.SetAttributes(pdfPath, File.GetAttributes(targetPath));
                                File.SetCreationTime(pdfPath, File.GetCreationTime(targetPath));
                                File.SetLastAccessTime(pdfPath, File.GetLastAccessTime(targetPath));
                                File.SetLastWriteTime(pdfPath, File.GetLastWriteTime(targetPath));
                                // Copying the ACL requires the right to change permissions on the
                                // new file. If it throws, the catch logs it and the renamed
                                // original remains next to the signed file.
                                File.SetAccessControl(pdfPath, File.GetAccessControl(targetPath));

                                // The renamed original is deleted only after the signed file
                                // carries all of its metadata, so any earlier failure leaves the
                                // unsigned copy on disk.
                                File.Delete(targetPath);
                            }
                            catch (Exception ex)
                            {
                                // The full exception text is logged here. The original file may
                                // then be in place, under the temporary extension, or both,
                                // depending on which step failed.
                                Logger.Log("Could not sign the PDF.\n\n" + ex);
                            }
                        }
                    }
                    catch
                    {
                        // This catch receives any exception the inner handlers let through,
                        // including a failure to deserialize PdfSignatureLocation.
                        Logger.Log("Signature location is invalid.");
                    }
                }
                else
                {
                    // The PDF is left as is.
                    Logger.Log("Signature location is not specified in config.");
                    return;
                }
            }
            else
            {
                // An empty extension, or one with a character not allowed in file names, stops
                // signing before any file is read.
                Logger.Log("Temporary extension is invalid.");
                return;
            }
        }
        /// <summary>
        /// Ises the layer2 text.
        /// </summary>
        /// <param name="PdfSignatureBy">The PDF signature by.</param>
        /// <param name="pkcs12Store">The PKCS12 store.</param>
        /// <param name="alias">The alias.</param>
        /// <returns></returns>
        private static string IsLayer2Text(string PdfSignatureBy,Pkcs12Store pkcs12Store, string alias)
        {
            // The time comes from the current clock, not from the PDF or the certificate, so it
            // marks the moment the text is built.
            string timestamp = string.Empty;
            string timezone = string.Empty;
            // DateTime.Now has Local kind, so the offset is the machine's current offset.
            // Converting to UTC then gives the same instant on any server.
            DateTimeOffset loc = new DateTimeOffset(DateTime.Now);
            DateTimeOffset utc = loc.ToUniversalTime();
            // The offset is taken after conversion to UTC, so it is always "+00:00" and is
            // replaced. For example, "14:07:05+00:00" becomes "14:07:05 GMT".
            timestamp = utc.ToString("MM/dd/yyyy HH:mm:sszzz");
            // In a custom format string, "/" stands for the culture's date separator, so the date
            // part can differ under a culture that does not use "/". The time part "HH:mm:ss" is
            // 24-hour.
            timestamp = timestamp.Replace("+00:00", " GMT");
            StringBuilder text = new StringBuilder();
            text.Append("Digitally signed by ");
            string fieldValue = null;
            // The subject name is read from the same certificate that signs the PDF, so the
            // displayed name matches the signer.
            CertificateInfo.X509Name x509Name = CertificateInfo.GetSubjectFields(pkcs12Store.GetCertificate(alias).Certificate);
            if (x509Name != null)
            {
                // The CN is used, falling back to the E field. If neither is present, nothing
                // follows "Digitally signed by ".
                fieldValue = x509Name.GetField("CN");
                if (fieldValue == null)
                {
                    fieldValue = x509Name.GetField("E");
                }
            }
            // Appending a null value adds nothing. Without a CN or E field the first line reads
            // just "Digitally signed by ".
            text.Append(fieldValue).Append('\n');
            text.Append("Date: ").Append(timestamp).Append('\n');
            // PdfSignatureBy is the last line, with no trailing newline. A null value adds
            // nothing, leaving two lines, the second ending with a newline.
            text.Append(PdfSignatureBy);
            return text.ToString();
        }

        /// <summary>
        /// Ises the layer2 text.
        /// </summary>
        /// <param name="pkcs12Store">The PKCS12 store.</param>
        /// <param name="alias">The alias.</param>
        /// <returns></returns>
        private static string IsLayer2TextWithoutPdfSignatureBy(DateTime? PdfCreationDate, Pkcs12Store pkcs12Store, string alias)
        {
            // Builds the same text as IsLayer2Text but dates it from the supplied creation date
            // instead of the clock, and has no third line.
            string timestamp = string.Empty;
            string timezone = string.Empty;
            // A null date converts to DateTime.MinValue.
            DateTime Creationdate = Convert.ToDateTime(PdfCreationDate);
            // The DateTimeOffset constructor treats an Unspecified or Local date as local time and
            // a Utc date as offset zero. With a null date and a machine offset east of UTC, the
            // UTC value would fall before DateTime.MinValue, so the constructor throws
            // ArgumentOutOfRangeException.
            DateTimeOffset loc = new DateTimeOffset(Creationdate);
            DateTimeOffset utc = loc.ToUniversalTime();
            timestamp = utc.ToString("MM/dd/yyyy HH:mm:sszzz");
            // As in IsLayer2Text, the offset after conversion is zero, so the "+00:00" suffix
            // becomes " GMT".
            timestamp = timestamp.Replace("+00:00", " GMT");
            StringBuilder text = new StringBuilder();
            text.Append("Digitally signed by ");
            string fieldValue = null;
            CertificateInfo.X509Name x509Name = CertificateInfo.GetSubjectFields(pkcs12Store.GetCertificate(alias).Certificate);
            if (x509Name != null)
            {
                fieldValue = x509Name.GetField("CN");
                if (fieldValue == null)
                {
                    fieldValue = x509Name.GetField("E");
                }
            }
            // As in IsLayer2Text, a certificate with neither a CN nor an E field leaves nothing
            // after "Digitally signed by ".
            text.Append(fieldValue).Append('\n');
            text.Append("Date: ").Append(timestamp).Append('\n');
            // The result ends with a newline after the date line, unlike IsLayer2Text, whose last
            // line has none.
            return text.ToString();
        }
        /// <summary>Adds the digital signature.</summary>
        /// <param name="pdfPath">The PDF path.</param>
        /// <param name="targetPdfPath">The target PDF path.</param>
        /// <param name="sourcePdfPath">The source PDF path.</param>
        /// <param name="basePath">The base path.</param>
        /// <param name="embedUrlStartsWith">The embed URL starts with.</param>
        public static void AddDigtalSignature(
            string pdfPath, string targetPdfPath, string sourcePdfPath, string basePath, string embedUrlStartsWith
            )
        {
            // Link positions and URIs come from pdfPath, while the attachments are stamped onto
            // sourcePdfPath and saved as targetPdfPath. Pages are matched by number, so page i's
            // links land on page i of the source. None of these steps catches exceptions, so a
            // failure ends the whole call.
            using (PdfReader pdfReader = new PdfReader(pdfPath))
            {
                using (PdfReader sourcePdfReader = new PdfReader(sourcePdfPath))
                {
                    // targetPdfPath is created or overwritten. It is written while both readers
                    // are still open.
                    using (FileStream fileStream = new FileStream(targetPdfPath, FileMode.Create, FileAccess.Write))
                    {
                        // Append mode keeps the source's original bytes and adds the attachments
                        // as an incremental update.
                        using (PdfStamper attachmentStamper = new PdfStamper(sourcePdfReader, fileStream, '\0', true))
                        {
                            // iText pages run from 1 to NumberOfPages inclusive.
                            for (int i = 1; i <= pdfReader.NumberOfPages; i++)
                            {
                                // A page without an Annots array returns null and is skipped.
                                PdfArray annotations = pdfReader.GetPageN(i).GetAsArray(PdfName.ANNOTS);
                                if (annotations != null && annotations.Length > 0)
                                {
                                    foreach (PdfObject obj in annotations.ArrayList)
                                    {
                                        // GetPdfObject resolves an indirect reference to the
                                        // annotation dictionary itself, so the entries below can
                                        // be read directly.
                                        PdfDictionary dict = (PdfDictionary)PdfReader.GetPdfObject(obj);
                                        // Only Link annotations are considered. Widgets, text
                                        // notes and other subtypes pass through unchanged.
                                        if (dict.Get(PdfName.SUBTYPE).Equals(PdfName.LINK))
                                        {
                                            // Links that use a Dest entry instead of an action
                                            // have no A entry and are skipped.
                                            PdfObject action = dict.Get(PdfName.A);
                                            if (action != null)
                                            {
                                                PdfDictionary actionDict = (PdfDictionary)action;
                                                PdfArray annotRect = dict.GetAsArray(PdfName.RECT);
                                                if (annotRect != null)
                                                {
                                                    // The Rect array holds lower-left x, lower-left y,
                                                    // upper-right x and upper-right y. The attachment is
                                                    // placed from these values.
                                                    Rectangle rect = new Rectangle(annotRect.GetAsNumber(0).FloatValue, annotRect.GetAsNumber(1).FloatValue, annotRect.GetAsNumber(2).FloatValue, annotRect.GetAsNumber(3).FloatValue);
                                                    // Only URI actions are considered. GoTo, Launch and
                                                    // other actions are skipped.
                                                    if (actionDict.Get(PdfName.S).Equals(PdfName.URI))
                                                    {
                                                        PdfString uriValue = actionDict.GetAsString(PdfName.URI);
                                                        if (uriValue != null && !uriValue.IsNull())
                                                        {
                                                            string uriString = uriValue.ToString();
                                                            // The prefix comparison ignores case. Links that do
                                                            // not start with embedUrlStartsWith stay ordinary
                                                            // links.
                                                            if (!string.IsNullOrWhiteSpace(uriString) && uriString.StartsWith(embedUrlStartsWith, StringComparison.InvariantCultureIgnoreCase))
                                                            {
                                                                // Everything after the prefix is kept. With prefix
                                                                // "P", the URI "Pu1/a/b/CaseSummary/f.pdf" yields
                                                                // "u1/a/b/CaseSummary/f.pdf", and the line below
                                                                // takes "u1" as uID.
                                                                string fileNameWithUID = uriString.Substring(embedUrlStartsWith.Length, uriString.Length - embedUrlStartsWith.Length);
                                                                // A remainder with no "/" gives IndexOf -1, so
                                                                // Substring throws ArgumentOutOfRangeException.
                                                                // Nothing here catches it, so the whole call stops.
                                                                string uID = fileNameWithUID.Substring(0, fileNameWithUID.IndexOf("/"));
                                                                // Replace removes every occurrence of uID + "/", not
                                                                // only the leading one.
                                                                fileNameWithUID = fileNameWithUID.Replace(uID + "/", "");
                                                                // After uID is removed, the third segment is taken.
                                                                // Continuing the example, "a/b/CaseSummary/f.pdf"
                                                                // gives "CaseSummary". A remainder with fewer than
                                                                // three segments throws IndexOutOfRangeException.
                                                                string PDFTitle = fileNameWithUID.Split('/')[2];
                                                                // Known folder names are mapped to readable titles,
                                                                // and any other segment keeps its raw value.
                                                                if (PDFTitle == "AnnotatedClientEducation")
                                                                {
                                                                    PDFTitle = string.Empty;
                                                                    PDFTitle = "Home Care";
                                                                }
                                                                else if (PDFTitle == "CaseSummary")
                                                                {
                                                                    PDFTitle = string.Empty;
                                                                    PDFTitle = "Case Summary";
                                                                }
                                                                else if (PDFTitle == "DischargeSummary")
                                                                {
                                                                    PDFTitle = string.Empty;
                                                                    PDFTitle = "Discharge Summary";
                                                                }
                                                                else if (PDFTitle == "MedicalHistory")
                                                                {
                                                                    PDFTitle = string.Empty;
                                                                    PDFTitle = "Medical History";
                                                                }
                                                                if (PDFTitle == "MasterProblemList")
                                                                {
                                                                    PDFTitle = string.Empty;
                                                                    PDFTitle = "Master Problem List";
                                                                }
                                                                else if (PDFTitle == "HospitalFlowsheetandNotes")
                                                                {
                                                                    PDFTitle = string.Empty;
                                                                    PDFTitle = "Hospital Flowsheet and Notes";
                                                                }

                                                                // If fileNameWithUID were rooted, Path.Combine would
                                                                // return it unchanged and ignore basePath. The
                                                                // IsPathInside check below rejects such a path too.
                                                                string filePath = Path.Combine(basePath, fileNameWithUID);
                                                                // Both the resolved path check and the existence
                                                                // check must pass, so a link path containing ".."
                                                                // cannot embed a file outside basePath.
                                                                if (IsPathInside(basePath, filePath) && File.Exists(filePath))
                                                                {
                                                                    // Only "%20" is decoded. Other percent escapes stay
                                                                    // as they are in the name shown for the attachment.
                                                                    uID = uID.Replace("%20"," ");
                                                                    // Five non-breaking spaces at 50pt make a blank,
                                                                    // clickable region that carries the annotation.
                                                                    // Ordinary spaces could be trimmed away.
                                                                    Chunk attachment = new Chunk("\u00A0\u00A0\u00A0\u00A0\u00A0");
                                                                    attachment.Font.Size = 50;
                                                                    // With a null byte array, FileEmbedded reads the
                                                                    // file from filePath. uID becomes the name the
                                                                    // viewer shows for the embedded file.
                                                                    PdfFileSpecification fs = PdfFileSpecification.FileEmbedded(attachmentStamper.Writer, filePath, uID, null);
                                                                    // The attachment annotation takes the original
                                                                    // link's rectangle.
                                                                    PdfAnnotation annotation = PdfAnnotation.CreateFileAttachment(attachmentStamper.Writer, rect, null, fs);
                                                                    // An empty 0x0 appearance keeps the viewer from
                                                                    // drawing its default attachment icon over the page.
                                                                    annotation.SetAppearance(PdfAnnotation.APPEARANCE_NORMAL, attachmentStamper.GetOverContent(i).CreateAppearance(0, 0));
                                                                    attachment.SetAnnotation(annotation);
                                                                    // The offsets of -15 and -35 place the invisible
                                                                    // chunk so it covers the original link rectangle's
                                                                    // area.
                                                                    ColumnText.ShowTextAligned(attachmentStamper.GetOverContent(i), -1, new Phrase(attachment), rect.Left - 15, rect.Top - 35, 0);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Adds the digital signature.</summary>
        /// <param name="pdfPath">The PDF path.</param>
        /// <param name="targetPdfPath">The target PDF path.</param>
        /// <param name="sourcePdfPath">The source PDF path.</param>
        /// <param name="basePath">The base path.</param>
        /// <param name="subdomain">The subdomain.</param>
        /// <param name="patientID">The patient identifier.</param>
        /// <param name="embedUrlStartsWith">The embed URL starts with.</param>
        /// <param name="embedUrlEndsWith">The embed URL ends with.</param>
        public static void AddDigtalSignature(
            string pdfPath, string targetPdfPath, string sourcePdfPath, string basePath, string subdomain, string patientID, string embedUrlStartsWith, string embedUrlEndsWith
            )
        {
            // FilesBaseFolder is used only when a link carries the "[$]" marker.
            string BaseFolder = ConfigurationManager.AppSettings["FilesBaseFolder"];
            // rootPath is the boundary IsPathInside enforces, while basePath is where files are
            // looked up. Both start equal, and the "[$]" marker below changes both.
            string rootPath = basePath;
            // As in the five-argument overload, link positions come from pdfPath and the
            // attachments are stamped onto sourcePdfPath and written to targetPdfPath, with pages
            // matched by number and no exception handling.
            using (PdfReader pdfReader = new PdfReader(pdfPath))
            {
                using (PdfReader sourcePdfReader = new PdfReader(sourcePdfPath))
                {
                    using (FileStream fileStream = new FileStream(targetPdfPath, FileMode.Create, FileAccess.Write))
                    {
                        // Append mode keeps the source's bytes and adds the attachments and their
                        // click actions as an incremental update.
                        using (PdfStamper attachmentStamper = new PdfStamper(sourcePdfReader, fileStream, '\0', true))
                        {
                            for (int i = 1; i <= pdfReader.NumberOfPages; i++)
                            {
                                PdfArray annotations = pdfReader.GetPageN(i).GetAsArray(PdfName.ANNOTS);
                                if (annotations != null && annotations.Length > 0)
                                {
                                    foreach (PdfObject obj in annotations.ArrayList)
                                    {
                                        PdfDictionary dict = (PdfDictionary)PdfReader.GetPdfObject(obj);
                                        // Only Link annotations with a URI action and a Rect are
                                        // turned into attachments, the same filter as in the other
                                        // attachment overload.
                                        if (dict.Get(PdfName.SUBTYPE).Equals(PdfName.LINK))
                                        {
                                            PdfObject action = dict.Get(PdfName.A);
                                            if (action != null)
                                            {
                                                PdfDictionary actionDict = (PdfDictionary)action;
                                                PdfArray annotRect = dict.GetAsArray(PdfName.RECT);
                                                if (annotRect != null)
                                                {
                                                    Rectangle rect = new Rectangle(annotRect.GetAsNumber(0).FloatValue, annotRect.GetAsNumber(1).FloatValue, annotRect.GetAsNumber(2).FloatValue, annotRect.GetAsNumber(3).FloatValue);
                                                    if (actionDict.Get(PdfName.S).Equals(PdfName.URI))
                                                    {
                                                        PdfString uriValue = actionDict.GetAsString(PdfName.URI);
                                                        if (uriValue != null && !uriValue.IsNull())
                                                        {
                                                            // The title stays empty unless the link carries a
                                                            // "[$]" marker. It then becomes the subfolder name
                                                            // and is appended to the attachment title below.
                                                            string PdfTitle = string.Empty;
                                                            string uriString = uriValue.ToString();
                                                            string[] PdfStringSplit = new string[] { "[$]" };
                                                            // A URI may carry a "[$]" marker, e.g.
                                                            // "<prefix><guid><suffix>[$]Folder". The part before
                                                            // the marker is the link, and the part after it is a
                                                            // subfolder under
                                                            // FilesBaseFolder\subdomain\patientID. basePath and
                                                            // rootPath stay changed for every later link
                                                            // processed in this call.
                                                            string[] SplitedStringArray = uriString.Split(PdfStringSplit, System.StringSplitOptions.None);
                                                            // Only the parts before and after the first marker
                                                            // are used. Any text after a second "[$]" is
                                                            // ignored.
                                                            if (SplitedStringArray.Length > 1)
                                                            {
                                                                uriString = SplitedStringArray[0];
                                                                basePath = string.Empty;
                                                                // The root becomes the patient folder, so files in
                                                                // any of its subfolders pass the containment check.
                                                                // The parts are joined with a literal backslash.
                                                                rootPath = BaseFolder + "\\" + subdomain + "\\" + patientID.ToString();
                                                                basePath = BaseFolder + "\\" + subdomain + "\\" + patientID.ToString() + "\\" + SplitedStringArray[1];
                                                                PdfTitle = SplitedStringArray[1];
                                                            }
                                                            // A link is used only when the text between the
                                                            // prefix and the suffix parses as a Guid. With
                                                            // prefix "x/" and suffix ".pdf", "x/<guid>.pdf"
                                                            // qualifies and "x/report.pdf" does not.
                                                            if (!string.IsNullOrWhiteSpace(uriString) && uriString.StartsWith(embedUrlStartsWith, StringComparison.InvariantCultureIgnoreCase) && uriString.EndsWith(embedUrlEndsWith, StringComparison.InvariantCultureIgnoreCase) && Guid.TryParse(uriString.Substring(embedUrlStartsWith.Length, uriString.Length - embedUrlStartsWith.Length - embedUrlEndsWith.Length), out Guid g))
                                                            {
                                                                // fileName keeps the suffix, so it is "<guid>.pdf"
                                                                // in the example above.
                                                                string fileName = uriString.Substring(embedUrlStartsWith.Length, uriString.Length - embedUrlStartsWith.Length);
                                                                // Path.Combine joins the folder and
                                                                // "<guid><suffix>". With no marker present, basePath
                                                                // is still the caller's folder.
                                                                string filePath = Path.Combine(basePath, fileName);
                                                                // The file must resolve inside rootPath and must
                                                                // exist, otherwise the link is left as it is.
                                                                if (IsPathInside(rootPath, filePath) && File.Exists(filePath))
                                                                {
                                                                    // With subfolder "Labs", a file "<guid>.pdf" is
                                                                    // titled "<guid>.pdf -Labs". Without a marker, the
                                                                    // title ends in " -".
                                                                    string attachmentContentTitle = fileName + " -" + PdfTitle;
                                                                    // The file is read fully into memory and embedded.
                                                                    // attachmentContentTitle is its description, and
                                                                    // fileName is the name the viewer shows.
                                                                    attachmentStamper.AddFileAttachment(attachmentContentTitle, File.ReadAllBytes(filePath), null, fileName);
                                                                    // A FIT destination needs a page entry first, and
                                                                    // page 0 is the first page of the embedded document.
                                                                    PdfDestination dest = new PdfDestination(PdfDestination.FIT);
                                                                    dest.AddFirst(new PdfNumber(0));
                                                                    // The same invisible 50pt chunk as in the other
                                                                    // overload is used. Here it carries a click action
                                                                    // that opens the embedded file, instead of an
                                                                    // attachment annotation.
                                                                    Chunk attachment = new Chunk("\u00A0\u00A0\u00A0\u00A0\u00A0");
                                                                    attachment.Font.Size = 50;
                                                                    // GotoEmbedded finds the attachment by name, so
                                                                    // EmbeddedFileName must equal the title passed to
                                                                    // AddFileAttachment.
                                                                    attachment.SetAction(PdfAction.GotoEmbedded(null, new PdfTargetDictionary(true) { EmbeddedFileName = attachmentContentTitle }, dest, true));
                                                                    ColumnText.ShowTextAligned(attachmentStamper.GetOverContent(i), -1, new Phrase(attachment), rect.Left - 15, rect.Top - 35, 0);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Adds the digital signature.</summary>
        /// <param name="pdfPath">The PDF path.</param>
        public static void AddDigtalSignature(string pdfPath, string PdfSignatureBy = null)
        {
            // Follows the same flow as the four-argument overload, with three differences: there
            // is no flowsheet margin override, a missing or invalid extension or location returns
            // silently, and certificate or JSON failures are swallowed without a log. Only a
            // failure during signing or the file swap is logged.
            if (!string.IsNullOrWhiteSpace(TemporaryExtension) && TemporaryExtension.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
            {
                if (!string.IsNullOrWhiteSpace(PdfSignatureLocation))
                {
                    try
                    {
                        // The box position comes from the same PdfSignatureLocation JSON as the
                        // four-argument overload.
                        SignatureLocation signatureLocation = JsonConvert.DeserializeObject<SignatureLocation>(PdfSignatureLocation);
                        Pkcs12Store pkcs12Store = null;
                        string privateKeyAlias = null;
                        AsymmetricKeyParameter privateKey = null;
                        // Certificate errors are swallowed here. Signing is then skipped by the
                        // guard below, and nothing is logged.
                        try
                        {
                            using (Stream stream = File.OpenRead(CertificatePath))
                            {
                                pkcs12Store = new Pkcs12Store(stream, CertificatePassword.ToCharArray());
                                foreach (string alias in pkcs12Store.Aliases)
                                {
                                    if (pkcs12Store.IsKeyEntry(alias))
                                    {
                                        privateKeyAlias = alias;
                                        break;
                                    }
                                }
                                if (!string.IsNullOrWhiteSpace(privateKeyAlias))
                                {
                                    privateKey = pkcs12Store.GetKey(privateKeyAlias).Key;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // All three values must be set before signing. A store without a key entry
                        // ends the call silently.
                        if (pkcs12Store != null && !string.IsNullOrWhiteSpace(privateKeyAlias) && privateKey != null)
                        {
                            try
                            {
                                string tempPath = Path.GetTempFileName();
                                using (FileStream fileStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
                                {
                                    using (PdfReader pdfReader = new PdfReader(pdfPath))
                                    {
                                        using (PdfStamper pdfStamper = PdfStamper.CreateSignature(pdfReader, fileStream, '\0', null, true))
                                        {
                                            PdfSignatureAppearance signatureAppearance = pdfStamper.SignatureAppearance;
                                            try
                                            {
                                                // The visible text is built as in the four-argument
                                                // overload. If building it fails, the catch below
                                                // records PdfSignatureBy as caption and reason
                                                // instead.
                                                string layer2Text = IsLayer2Text(PdfSignatureBy, pkcs12Store, privateKeyAlias);
                                                signatureAppearance.Layer2Text = layer2Text;
                                            }
                                            catch
                                            {
                                                if(!string.IsNullOrWhiteSpace(PdfSignatureBy))
                                                {
                                                    if (PdfSignatureBy.StartsWith("Created"))
                                                    {
                                                        signatureAppearance.ReasonCaption = "Created by ";
                                                        PdfSignatureBy = PdfSignatureBy.Replace("Created by ", "");
                                                        signatureAppearance.Reason = PdfSignatureBy;
                                                    }
                                                    else
                                                    {
                                                        signatureAppearance.ReasonCaption = "Edited by ";
                                                        PdfSignatureBy = PdfSignatureBy.Replace("Edited by ", "");
                                                        signatureAppearance.Reason = PdfSignatureBy;
                                                    }

                                                }
                                            }

                                            if (!string.IsNullOrWhiteSpace(SigningContact))
                                            {
                                                signatureAppearance.Contact = SigningContact;
                                            }

                                            // The box is anchored to the top-right corner of the
                                            // crop box, the same calculation as in the
                                            // four-argument overload.
                                            Rectangle pageRect = pdfReader.GetCropBox(signatureLocation.PageNumber);
                                            signatureAppearance.SetVisibleSignature
                                                (
                                                new Rectangle(
                                                    pageRect.GetRight(signatureLocation.Width + signatureLocation.MarginRight),
                                                    pageRect.GetTop(signatureLocation.Hight + signatureLocation.MarginTop),
                                                    pageRect.GetRight(signatureLocation.MarginRight),
                                                    pageRect.GetTop(signatureLocation.MarginTop)),
                                                signatureLocation.PageNumber,
                                                null
                                                );

                                            // The signing call matches the four-argument overload:
                                            // SHA-256, only the signer's certificate as the chain,
                                            // no CRL, OCSP or timestamp client, and a CMS
                                            // container.
                                            MakeSignature.SignDetached
                                                (
                                                signatureAppearance,
                                                new PrivateKeySignature(privateKey, "SHA-256"),
                                                new Org.BouncyCastle.X509.X509Certificate[] { pkcs12Store.GetCertificate(privateKeyAlias).Certificate },
                                                null,
                                                null,
                                                null,
                                                0,
                                                CryptoStandard.CMS
                                                );
                                        }
                                    }
                                }
                                // The swap matches the four-argument overload. The original is
                                // renamed to the temporary extension, the signed temp file takes
                                // its name, and the metadata is copied before the renamed original
                                // is deleted.
                                string targetPath = Path.ChangeExtension(pdfPath, TemporaryExtension);
                                File.Move(pdfPath, targetPath);
                                File.Move(tempPath, pdfPath);
                                File.SetAttributes(pdfPath, File.GetAttributes(targetPath));
                                File.SetCreationTime(pdfPath, File.GetCreationTime(targetPath));
                                File.SetLastAccessTime(pdfPath, File.GetLastAccessTime(targetPath));
                                File.SetLastWriteTime(pdfPath, File.GetLastWriteTime(targetPath));
                                File.SetAccessControl(pdfPath, File.GetAccessControl(targetPath));
                                File.Delete(targetPath);
                            }
                            catch (Exception ex)
                            {
                                // Failures from signing or from the file swap are logged here,
                                // with the exception text included.
                                Logger.Log("Could not sign the PDF.\n\n" + ex);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        public static void AddDigtalSignatureInBottom(string pdfPath)
        {
            // Signs the same way, but the box position comes from the PdfSignatureLocationinBottom
            // setting and no Layer2Text is set, so iText builds the box text itself. An invalid
            // extension, a missing setting or a certificate failure ends the call silently.
            if (!string.IsNullOrWhiteSpace(TemporaryExtension) && TemporaryExtension.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
            {
                if (!string.IsNullOrWhiteSpace(PdfSignatureLocationBottom))
                {
                    try
                    {
                        // The JSON has the same shape as for the top placement, but its margins
                        // are set independently in config.
                        SignatureLocation signatureLocation = JsonConvert.DeserializeObject<SignatureLocation>(PdfSignatureLocationBottom);
                        Pkcs12Store pkcs12Store = null;
                        string privateKeyAlias = null;
                        AsymmetricKeyParameter privateKey = null;
                        try
                        {
                            using (Stream stream = File.OpenRead(CertificatePath))
                            {
                                pkcs12Store = new Pkcs12Store(stream, CertificatePassword.ToCharArray());
                                foreach (string alias in pkcs12Store.Aliases)
                                {
                                    if (pkcs12Store.IsKeyEntry(alias))
                                    {
                                        privateKeyAlias = alias;
                                        break;
                                    }
                                }
                                if (!string.IsNullOrWhiteSpace(privateKeyAlias))
                                {
                                    privateKey = pkcs12Store.GetKey(privateKeyAlias).Key;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // The same guard as in the other signing overloads: without a private key,
                        // nothing is written.
                        if (pkcs12Store != null && !string.IsNullOrWhiteSpace(privateKeyAlias) && privateKey != null)
                        {
                            try
                            {
                                string tempPath = Path.GetTempFileName();
                                using (FileStream fileStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
                                {
                                    using (PdfReader pdfReader = new PdfReader(pdfPath))
                                    {
                                        using (PdfStamper pdfStamper = PdfStamper.CreateSignature(pdfReader, fileStream, '\0', null, true))
                                        {
                                            PdfSignatureAppearance signatureAppearance = pdfStamper.SignatureAppearance;
                                            try
                                            {
                                                // The sign date is taken from the file's last write
                                                // time, read before the file is replaced. A failure
                                                // leaves the library's default sign date.
                                                signatureAppearance.SignDate = File.GetLastWriteTime(pdfPath);
                                            }
                                            catch { }

                                            // As in the other overloads, the contact is set only
                                            // when configured.
                                            if (!string.IsNullOrWhiteSpace(SigningContact))
                                            {
                                                signatureAppearance.Contact = SigningContact;
                                            }

                                            // The same top-right anchoring formula is used. Any
                                            // bottom placement comes only from the values in the
                                            // JSON.
                                            Rectangle pageRect = pdfReader.GetCropBox(signatureLocation.PageNumber);
                                            signatureAppearance.SetVisibleSignature
                                                (
                                                new Rectangle(
                                                    pageRect.GetRight(signatureLocation.Width + signatureLocation.MarginRight),
                                                    pageRect.GetTop(signatureLocation.Hight + signatureLocation.MarginTop),
                                                    pageRect.GetRight(signatureLocation.MarginRight),
                                                    pageRect.GetTop(signatureLocation.MarginTop)),
                                                signatureLocation.PageNumber,
                                                null
                                                );

                                            // The signature is built the same way as in the other
                                            // overloads: SHA-256, a one-certificate chain and CMS.
                                            MakeSignature.SignDetached
                                                (
                                                signatureAppearance,
                                                new PrivateKeySignature(privateKey, "SHA-256"),
                                                new Org.BouncyCastle.X509.X509Certificate[] { pkcs12Store.GetCertificate(privateKeyAlias).Certificate },
                                                null,
                                                null,
                                                null,
                                                0,
                                                CryptoStandard.CMS
                                                );
                                        }
                                    }
                                }
                                // The swap copies the original's last write time onto the signed
                                // file. That is also the value used as SignDate, so the file's
                                // timestamp and the signature date come from the same source.
                                string targetPath = Path.ChangeExtension(pdfPath, TemporaryExtension);
                                File.Move(pdfPath, targetPath);
                                File.Move(tempPath, pdfPath);
                                File.SetAttributes(pdfPath, File.GetAttributes(targetPath));
                                File.SetCreationTime(pdfPath, File.GetCreationTime(targetPath));
                                File.SetLastAccessTime(pdfPath, File.GetLastAccessTime(targetPath));
                                File.SetLastWriteTime(pdfPath, File.GetLastWriteTime(targetPath));
                                File.SetAccessControl(pdfPath, File.GetAccessControl(targetPath));
                                File.Delete(targetPath);
                            }
                            catch (Exception ex)
                            {
                                // Only failures during signing or the swap are logged. Earlier
                                // failures in this method end silently.
                                Logger.Log("Could not sign the PDF.\n\n" + ex);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>Unsigns the PDF inplace.</summary>
        /// <param name="pdfPath">The PDF path.</param>
        /// <returns>True if file is unsigned sucessfully.</returns>
        public static bool UnsignPdfInplace(string pdfPath)
        {
            // Returns true only when the file had at least one signature and the rewritten copy
            // has replaced the original. Every failure, and every file without signatures, returns
            // false with the original left in place.
            if (!string.IsNullOrWhiteSpace(PdfSignatureLocation))
            {
                try
                {
                    // Only PageNumber is used from the location, to pick the page whose fields are
                    // removed.
                    SignatureLocation signatureLocation = JsonConvert.DeserializeObject<SignatureLocation>(PdfSignatureLocation);
                    if (!string.IsNullOrWhiteSpace(TemporaryExtension) && TemporaryExtension.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
                    {
                        // The temp file is created before the signature check, so it exists even
                        // when the file turns out to be unsigned.
                        string tempPath = Path.GetTempFileName();
                        try
                        {
                            bool unsigned = false;
                            using (PdfReader pdfReader = new PdfReader(pdfPath))
                            {
                                // AcroFields reads the form from the open reader. The removal
                                // below changes only this in-memory copy until the stamper writes
                                // it out.
                                AcroFields acroFields = pdfReader.AcroFields;
                                // The file is rewritten only when it has at least one signature.
                                // Otherwise the method returns false and the file is left
                                // untouched.
                                if (acroFields.GetSignatureNames().Count > 0)
                                {
                                    // Fields are removed only from the configured signature page.
                                    // Flattening then burns any remaining form fields into the
                                    // page content.
                                    acroFields.RemoveFieldsFromPage(signatureLocation.PageNumber);
                                    using (FileStream fileStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
                                    {
                                        // A stamper without append mode writes a full new file
                                        // rather than an incremental update, so the removed
                                        // signature fields do not survive as earlier revisions.
                                        using (PdfStamper pdfStamper = new PdfStamper(pdfReader, fileStream))
                                        {
                                            // Flattening is applied when the stamper is closed at
                                            // the end of this using, which happens before the file
                                            // stream closes.
                                            pdfStamper.FormFlattening = true;
                                        }
                                    }
                                    unsigned = true;
                                }
                            }
                            // The swap runs after the reader's using has ended, so the original is
                            // no longer open when it is moved.
                            if (unsigned)
                            {
                                string targetPath = Path.ChangeExtension(pdfPath, TemporaryExtension);
                                File.Move(pdfPath, targetPath);
                                File.Move(tempPath, pdfPath);
                                File.SetAttributes(pdfPath, File.GetAttributes(targetPath));
                                File.SetCreationTime(pdfPath, File.GetCreationTime(targetPath));
                                File.SetLastAccessTime(pdfPath, File.GetLastAccessTime(targetPath));
                                File.SetLastWriteTime(pdfPath, File.GetLastWriteTime(targetPath));
                                File.SetAccessControl(pdfPath, File.GetAccessControl(targetPath));
                                File.Delete(targetPath);
                                // True is returned only after the renamed original has been
                                // deleted. An exception in any swap step is swallowed, and the
                                // call returns false.
                                return true;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            // Reached when the setting is missing, the JSON or extension is invalid, the file has
            // no signatures, or any step threw.
            return false;
        }

        /// <summary>
        /// Resolves both paths to absolute form and checks that the file path begins with the base
        /// folder. For base "C:\data", the path "C:\data\..\other\f.pdf" resolves to
        /// "C:\other\f.pdf" and is rejected.
        /// </summary>
        private static bool IsPathInside(string baseFolder, string filePath)
        {
            try
            {
                // An empty base resolves to the current directory. The trailing separator stops
                // "C:\base" from matching "C:\base2\file".
                string baseFull = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
                if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                {
                    baseFull += Path.DirectorySeparatorChar;
                }
                // GetFullPath collapses "." and ".." segments, so a relative escape is caught by
                // the prefix test below.
                string fileFull = Path.GetFullPath(filePath);
                // The comparison ignores case, in line with Windows paths.
                return fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Any path that GetFullPath cannot resolve, such as null or one with invalid
                // characters, counts as outside.
                return false;
            }
        }

        /// <summary>
        /// Adds a full-control allow rule for the current Windows account to the folder's existing
        /// ACL and writes it back. A missing folder or missing rights to change permissions throws
        /// to the caller.
        /// </summary>
        public static void GrantAccess(string fullPath)
        {
            // DirectoryInfo does not check that the folder exists. GetAccessControl below throws
            // if it does not.
            var dInfo = new DirectoryInfo(fullPath);
            var dSecurity = dInfo.GetAccessControl();
            // The signed-in Windows account gets full control on this folder and on its direct child
            // files and folders. NoPropagateInherit stops the rule from reaching deeper levels.
            dSecurity.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            // The change takes effect only when the modified security object is written back here.
            // The AddAccessRule call above alters just the in-memory copy.
            dInfo.SetAccessControl(dSecurity);
        }

        /// <summary>Unsigns the PDF inplace.</summary>
        /// <param name="pdfPath">The PDF path.</param>
        /// <param name="PdfSignDate">The Pdf sign date.</param>
        /// <returns>True if file is unsigned sucessfully.</returns>
        public static bool UnsignPdfInplace(string pdfPath, ref DateTime PdfSignDate)
        {
            // Works like the one-argument UnsignPdfInplace, but also reads a signing date from the
            // file's signatures. When the file has no signatures, PdfSignDate keeps the caller's
            // value.
            if (!string.IsNullOrWhiteSpace(PdfSignatureLocation))
            {
                try
                {
                    SignatureLocation signatureLocation = JsonConvert.DeserializeObject<SignatureLocation>(PdfSignatureLocation);
                    if (!string.IsNullOrWhiteSpace(TemporaryExtension) && TemporaryExtension.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
                    {
                        string tempPath = Path.GetTempFileName();
                        try
                        {
                            bool unsigned = false;
                            using (PdfReader pdfReader = new PdfReader(pdfPath))
                            {
                                AcroFields acroFields = pdfReader.AcroFields;
                                // Unsigned files are skipped, with no change to the file and no
                                // change to PdfSignDate.
                                if (acroFields.GetSignatureNames().Count > 0)
                                {
                                    List<string> names = new List<string>();
                                    // The list is replaced at once by the names AcroFields
                                    // returns, so the empty list created on the line above is not
                                    // used.
                                    names = acroFields.GetSignatureNames();
                                    // Each signature is verified in turn, so PdfSignDate ends up
                                    // holding the last listed signature's date.
                                    for (int k = 0; k < names.Count; ++k)
                                    {
                                        string name = names[k];
                                        // VerifySignature parses each signature and returns its
                                        // PKCS#7 data. SignDate is the signing time recorded in
                                        // that signature. If it throws partway through, the catch
                                        // returns false, but PdfSignDate may already hold an
                                        // earlier signature's date.
                                        PdfPKCS7 pkcs7 = acroFields.VerifySignature(name);
                                        PdfSignDate = pkcs7.SignDate;
                                    }
                                    // As in the other overload, fields are removed only from the
                                    // configured page and the rest are flattened when the stamper
                                    // closes.
                                    acroFields.RemoveFieldsFromPage(signatureLocation.PageNumber);
                                    using (FileStream fileStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
                                    {
                                        using (PdfStamper pdfStamper = new PdfStamper(pdfReader, fileStream))
                                        {
                                            pdfStamper.FormFlattening = true;
                                        }
                                    }

                                    unsigned = true;
                                }
                            }
                            // The swap matches UnsignPdfInplace(string), and it runs only after
                            // the reader has closed the original.
                            if (unsigned)
                            {
                                string targetPath = Path.ChangeExtension(pdfPath, TemporaryExtension);
                                File.Move(pdfPath, targetPath);
                                File.Move(tempPath, pdfPath);
                                File.SetAttributes(pdfPath, File.GetAttributes(targetPath));
                                File.SetCreationTime(pdfPath, File.GetCreationTime(targetPath));
                                File.SetLastAccessTime(pdfPath, File.GetLastAccessTime(targetPath));
                                File.SetLastWriteTime(pdfPath, File.GetLastWriteTime(targetPath));
                                File.SetAccessControl(pdfPath, File.GetAccessControl(targetPath));
                                File.Delete(targetPath);
                                // True means the file was rewritten and PdfSignDate holds the date
                                // read from its signatures.
                                return true;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            // False leaves the original file in place. PdfSignDate may have been updated if the
            // failure came after the signatures were read.
            return false;
        }

        /// <summary>
        /// Writes a one-page A4 PDF containing the image scaled to the page. Exceptions reach the
        /// caller, and the image stream is closed in all cases.
        /// </summary>
        public static void CreatePdfFromImage(string imageFile, string pdfFile)
        {
            //create a new document: 
            using (var mStream = new MemoryStream())
            {
                // A4 with margins of 10 points left, right and bottom and 40 points top. The image
                // is placed inside these margins.
                Document document = new Document(PageSize.A4, 10, 10, 40, 10);
                // pdfFile is created or overwritten. Two writers are attached to the same
                // document, this one writing to pdfFile and the next to the memory stream with
                // full compression, and each receives the same content.
                var pdfWriter = PdfWriter.GetInstance(document, new FileStream(pdfFile, FileMode.Create));
                PdfWriter.GetInstance(document, mStream).SetFullCompression();
                // The document must be opened after the writers are attached and before any
                // content is added.
                document.Open();

                FileStream fs = null;
                try
                {
                    // FileMode.Open requires the image to exist. With no access argument, the
                    // FileStream asks for read and write access.
                    fs = new FileStream(imageFile, FileMode.Open);
                    // iText detects the image format from the stream's contents.
                    iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(fs);

                    // The image is scaled to the full page size, and the document margins are not
                    // subtracted.
                    img.ScaleToFit(document.PageSize.Width, document.PageSize.Height);

                    document.Add(img);
                    // Close finishes both writers' output. It runs only when the image has been
                    // loaded and added without an exception.
                    document.Close();
                }
                finally
                {
                    // The image stream is disposed whether or not loading or adding the image
                    // threw.
                    if (fs != null)
                        fs.Dispose();
                }
            }
        }

        /// <summary>Creates the PDF.</summary>
        /// <param name="wordFilePath">The word file path.</param>
        /// <returns></returns>
        public static bool CreatePDF(string wordFilePath)
        {
            // True only when the export, closing the document and quitting Word all succeed. Any
            // exception is logged and gives false.
            bool flag = false;
            Microsoft.Office.Interop.Word.Application application = null;
            Microsoft.Office.Interop.Word.Document document = null;
            try
            {
                // The PDF is written beside the Word file with the same base name, and it
                // overwrites any existing file.
                string outputFileName = string.Format("{0}\\{1}.pdf", Path.GetDirectoryName(wordFilePath), Path.GetFileNameWithoutExtension(wordFilePath));
                // Starts a separate Word instance through COM, so Word must be installed on the
                // machine running this code.
                application = new Microsoft.Office.Interop.Word.Application();
                application.Visible = false;
                Microsoft.Office.Interop.Word.Documents documents = application.Documents;
                // The interop Open method takes its arguments as ref object, so the path and the
                // read-only flag are boxed into object variables.
                object fileName = wordFilePath;
                object readOnly = true;
                // The document is opened read-only so the source file is never modified.
                document = documents.Open(ref fileName, Missing.Value, ref readOnly, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                // The arguments export the whole document, optimized for print, without opening it
                // afterwards and without bookmarks. From and To apply only to a page range, so
                // with wdExportAllDocument the values 1 and 1 have no effect.
                document.ExportAsFixedFormat(outputFileName, Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF, false, Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint, Microsoft.Office.Interop.Word.WdExportRange.wdExportAllDocument, 1, 1, Microsoft.Office.Interop.Word.WdExportItem.wdExportDocumentContent, false, true, Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateNoBookmarks, true, true, false, Missing.Value);
                object saveChanges = false;
                // Closing without saving leaves the Word file unchanged.
                document.Close(ref saveChanges, Missing.Value, Missing.Value);
                saveChanges = false;
                // Quit also discards changes. Releasing the COM objects then happens in the
                // finally block.
                application.Quit(ref saveChanges, Missing.Value, Missing.Value);
                flag = true;
            }
            catch (Exception exception)
            {
                // Any failure, from starting Word to quitting it, is logged here and makes the
                // method return false.
                Logger.LogException(exception);
                flag = false;
            }
            finally
            {
                // The COM objects are released in the finally block, so Word processes are
                // released even when the export throws.
                if (document != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }
                if (application != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(application);
                }
                document = null;
                application = null;
                // GC.Collect collects the released runtime wrappers now rather than later.
                GC.Collect();
            }
            // The result shows whether the PDF export completed. The PDF itself sits next to the
            // Word file.
            return flag;
        }
    }
}
// Restore the warning about localizable exception messages.
#pragma warning restore CA1303
