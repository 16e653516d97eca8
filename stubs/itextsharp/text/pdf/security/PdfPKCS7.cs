// Stand-in for iTextSharp.text.pdf.security.PdfPKCS7: a signature read from a signed PDF, its CMS
// container parsed by BouncyCastle. SignDate is the signature dictionary's /M, as in iText, or the
// container's signing-time attribute where /M is missing.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;

namespace iTextSharp.text.pdf.security
{
    public class PdfPKCS7
    {
        private readonly CmsSignedData container;
        private readonly SignerInformation signer;
        private readonly byte[] signedBytes;

        private PdfPKCS7(CmsSignedData container, SignerInformation signer, X509Certificate certificate, byte[] signedBytes)
        {
            this.container = container;
            this.signer = signer;
            this.signedBytes = signedBytes;
            SigningCertificate = certificate;
        }

        /// <summary>When the document was signed.</summary>
        public virtual DateTime SignDate { get; set; }

        public virtual string Reason { get; set; }

        public virtual string Location { get; set; }

        /// <summary>The signer's certificate, as carried in the container.</summary>
        public virtual X509Certificate SigningCertificate { get; }

        /// <summary>The name of the digest algorithm, e.g. "SHA-256".</summary>
        public virtual string GetHashAlgorithm() =>
            Org.BouncyCastle.Security.DigestUtilities.GetAlgorithmName(new DerObjectIdentifier(signer.DigestAlgOid));

        /// <summary>True when the signed byte ranges still digest to the signed value and the signature checks with the signer's key.</summary>
        public virtual bool Verify()
        {
            // Verify gives false here, rather than throwing, when no certificate of the container
            // matches the signer; iText's PdfPKCS7 already throws when it reads such a signature.
            // It also gives false when the byte range no longer frames this file's /Contents,
            // since signedBytes then stays null.
            if (signedBytes == null || SigningCertificate == null)
            {
                return false;
            }
            CmsSignedData detached = new CmsSignedData(new CmsProcessableByteArray(signedBytes), container.ContentInfo);
            foreach (SignerInformation info in detached.GetSignerInfos().GetSigners())
            {
                return info.Verify(SigningCertificate.GetPublicKey());
            }
            return false;
        }

        /// <summary>Reads the signature of a signature dictionary of the given file.</summary>
        internal static PdfPKCS7 FromSignatureDictionary(PdfSharp.Pdf.PdfDictionary value, byte[] file)
        {
            long[] range = ReadByteRange(value);
            byte[] contents = null;
            byte[] signedBytes = null;
            // The byte range is used only where it still frames the /Contents hex string of this file (a file
            // that was rewritten after signing keeps stale ranges).
            if (range != null && file != null && range[0] == 0 && range[2] + range[3] <= file.Length && range[1] < range[2]
                && file[range[1]] == '<' && file[range[2] - 1] == '>')
            {
                contents = ParseHex(file, range[1], range[2]);
                signedBytes = new byte[range[1] + range[3]];
                Array.Copy(file, range[0], signedBytes, 0, range[1]);
                Array.Copy(file, range[2], signedBytes, range[1], range[3]);
            }
            if (contents == null)
            {
                string raw = value.Elements.GetString("/Contents");
                contents = new byte[raw.Length];
                for (int i = 0; i < raw.Length; i++)
                {
                    contents[i] = (byte)raw[i];
                }
            }

            Asn1Object asn1;
            using (Asn1InputStream input = new Asn1InputStream(contents))
            {
                asn1 = input.ReadObject();
            }
            CmsSignedData container = new CmsSignedData(ContentInfo.GetInstance(asn1));
            SignerInformation signer = null;
            // Only the first SignerInfo is read and any further ones are ignored, where iText
            // refuses a container holding more than one.
            foreach (SignerInformation info in container.GetSignerInfos().GetSigners())
            {
                signer = info;
                break;
            }
            if (signer == null)
            {
                throw new ArgumentException("The signature holds no signer.");
            }
            X509Certificate certificate = null;
            foreach (X509Certificate candidate in container.GetCertificates("Collection").GetMatches(signer.SignerID))
            {
                certificate = candidate;
                break;
            }

            PdfPKCS7 pkcs7 = new PdfPKCS7(container, signer, certificate, signedBytes);
            pkcs7.Reason = value.Elements.GetString("/Reason");
            pkcs7.Location = value.Elements.GetString("/Location");
            PdfSharp.Pdf.PdfItem m = iTextSharp.text.pdf.PdfObject.Resolve(value.Elements["/M"]);
            DateTime? signDate = m is PdfSharp.Pdf.PdfDate date ? date.Value
                : m is PdfSharp.Pdf.PdfString text ? ParsePdfDate(text.Value)
                : null;
            if (signDate == null && signer.SignedAttributes != null)
            {
                Org.BouncyCastle.Asn1.Cms.Attribute signingTime = signer.SignedAttributes[CmsAttributes.SigningTime];
                if (signingTime != null)
                {
                    signDate = Time.GetInstance(signingTime.AttrValues[0]).Date.ToLocalTime();
                }
            }
            pkcs7.SignDate = signDate ?? DateTime.MinValue;
            return pkcs7;
        }

        private static long[] ReadByteRange(PdfSharp.Pdf.PdfDictionary value)
        {
            PdfSharp.Pdf.PdfArray array = iTextSharp.text.pdf.PdfObject.Resolve(value.Elements["/ByteRange"]) as PdfSharp.Pdf.PdfArray;
            if (array == null || array.Elements.Count != 4)
            {
                return null;
            }
            long[] range = new long[4];
            for (int i = 0; i < 4; i++)
            {
                range[i] = Convert.ToInt64(array.Elements.GetReal(i));
            }
            return range;
        }

        /// <summary>The bytes of the hex string "&lt;...&gt;" found in file[start, end).</summary>
        private static byte[] ParseHex(byte[] file, long start, long end)
        {
            MemoryStream bytes = new MemoryStream();
            int high = -1;
            for (long i = start; i < end; i++)
            {
                int digit = HexValue(file[i]);
                if (digit < 0)
                {
                    continue;
                }
                if (high < 0)
                {
                    high = digit;
                }
                else
                {
                    bytes.WriteByte((byte)((high << 4) | digit));
                    high = -1;
                }
            }
            return bytes.Length > 0 ? bytes.ToArray() : null;
        }

        private static int HexValue(byte c)
        {
            if (c >= '0' && c <= '9')
            {
                return c - '0';
            }
            if (c >= 'a' && c <= 'f')
            {
                return c - 'a' + 10;
            }
            if (c >= 'A' && c <= 'F')
            {
                return c - 'A' + 10;
            }
            return -1;
        }

        /// <summary>Parses a PDF date "D:YYYYMMDDHHmmSSOHH'mm'" to local time; null when empty or unreadable.</summary>
        internal static DateTime? ParsePdfDate(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            string s = text.Trim();
            if (s.StartsWith("D:", StringComparison.Ordinal))
            {
                s = s.Substring(2);
            }
            int Part(int index, int length, int fallback) =>
                s.Length >= index + length && int.TryParse(s.Substring(index, length), NumberStyles.None, CultureInfo.InvariantCulture, out int v) ? v : fallback;
            int year = Part(0, 4, -1);
            if (year < 1)
            {
                return null;
            }
            try
            {
                DateTime local = new DateTime(year, Part(4, 2, 1), Part(6, 2, 1), Part(8, 2, 0), Part(10, 2, 0), Part(12, 2, 0));
                if (s.Length <= 14 || s[14] == 'Z' || (s[14] != '+' && s[14] != '-'))
                {
                    return s.Length > 14 && s[14] == 'Z'
                        ? DateTime.SpecifyKind(local, DateTimeKind.Utc).ToLocalTime()
                        : DateTime.SpecifyKind(local, DateTimeKind.Local);
                }
                string offsetText = s.Substring(15).Replace("'", string.Empty);
                int hours = offsetText.Length >= 2 ? int.Parse(offsetText.Substring(0, 2), CultureInfo.InvariantCulture) : 0;
                int minutes = offsetText.Length >= 4 ? int.Parse(offsetText.Substring(2, 2), CultureInfo.InvariantCulture) : 0;
                TimeSpan offset = new TimeSpan(hours, minutes, 0);
                if (s[14] == '-')
                {
                    offset = offset.Negate();
                }
                return new DateTimeOffset(local, offset).LocalDateTime;
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
