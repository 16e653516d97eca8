// Part of the iTextSharp stand-in (no iText counterpart): PDFsharp's IDigitalSigner, making the CMS
// (PKCS#7) detached container of a signature with BouncyCastle. The signed attributes (content type,
// signing time, message digest) are signed through iText's IExternalSignature, as MakeSignature does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using ContentInfo = Org.BouncyCastle.Asn1.Cms.ContentInfo;
using IssuerAndSerialNumber = Org.BouncyCastle.Asn1.Cms.IssuerAndSerialNumber;
using SignedData = Org.BouncyCastle.Asn1.Cms.SignedData;
using SignerInfo = Org.BouncyCastle.Asn1.Cms.SignerInfo;
using Time = Org.BouncyCastle.Asn1.Cms.Time;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using PdfSharp.Pdf.Signatures;

namespace iTextSharp.text.pdf.security
{
    internal sealed class CmsDigitalSigner : IDigitalSigner
    {
        private readonly IExternalSignature externalSignature;
        private readonly List<Org.BouncyCastle.X509.X509Certificate> chain;
        private readonly DateTime signDate;
        private readonly int estimatedSize;

        public CmsDigitalSigner(IExternalSignature externalSignature, ICollection<Org.BouncyCastle.X509.X509Certificate> chain, DateTime signDate, int estimatedSize)
        {
            this.externalSignature = externalSignature ?? throw new ArgumentNullException(nameof(externalSignature));
            if (chain == null || chain.Count == 0)
            {
                throw new ArgumentException("The certificate chain is empty.", nameof(chain));
            }
            this.chain = new List<Org.BouncyCastle.X509.X509Certificate>(chain);
            this.signDate = signDate;
            this.estimatedSize = estimatedSize;
        }

        public string CertificateName => chain[0].SubjectDN.ToString();

        /// <summary>The bytes reserved for the container: the size given, or (for 0) 8192 plus the certificates, as iText reserves.</summary>
        public Task<int> GetSignatureSizeAsync()
        {
            if (estimatedSize > 0)
            {
                return Task.FromResult(estimatedSize);
            }
            // For 0, iText's MakeSignature reserves 8192 bytes plus room only for CRLs, OCSP
            // answers and a time stamp; here the encoded length of each certificate of the chain
            // is added to the 8192 instead.
            int size = 8192;
            foreach (Org.BouncyCastle.X509.X509Certificate certificate in chain)
            {
                size += certificate.GetEncoded().Length;
            }
            return Task.FromResult(size);
        }

        public Task<byte[]> GetSignatureAsync(Stream stream)
        {
            string hashAlgorithm = externalSignature.GetHashAlgorithm();
            IDigest digest = DigestUtilities.GetDigest(hashAlgorithm);
            // PDFsharp's ranged stream must be read from its start.
            stream.Position = 0;
            byte[] buffer = new byte[65536];
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                digest.BlockUpdate(buffer, 0, read);
            }
            byte[] hash = new byte[digest.GetDigestSize()];
            digest.DoFinal(hash, 0);

            // Besides content type and message digest, which iText signs too, a signing-time
            // attribute is added here; iText's CMS attributes carry none and leave the time to the
            // signature dictionary's /M.
            Asn1EncodableVector attributes = new Asn1EncodableVector
            {
                new Org.BouncyCastle.Asn1.Cms.Attribute(CmsAttributes.ContentType, new DerSet(CmsObjectIdentifiers.Data)),
                new Org.BouncyCastle.Asn1.Cms.Attribute(CmsAttributes.SigningTime, new DerSet(new Time(signDate.ToUniversalTime()))),
                new Org.BouncyCastle.Asn1.Cms.Attribute(CmsAttributes.MessageDigest, new DerSet(new DerOctetString(hash))),
            };
            DerSet signedAttributes = new DerSet(attributes);
            byte[] signature = externalSignature.Sign(signedAttributes.GetEncoded(Asn1Encodable.Der));

            Org.BouncyCastle.X509.X509Certificate signerCertificate = chain[0];
            AlgorithmIdentifier digestAlgorithm = new AlgorithmIdentifier(DigestUtilities.GetObjectIdentifier(hashAlgorithm), DerNull.Instance);
            AlgorithmIdentifier signatureAlgorithm = GetSignatureAlgorithm(externalSignature.GetEncryptionAlgorithm(), hashAlgorithm);
            SignerInfo signerInfo = new SignerInfo(
                new SignerIdentifier(new IssuerAndSerialNumber(signerCertificate.IssuerDN, signerCertificate.SerialNumber)),
                digestAlgorithm,
                signedAttributes,
                signatureAlgorithm,
                new DerOctetString(signature),
                null);

            Asn1EncodableVector certificates = new Asn1EncodableVector();
            foreach (Org.BouncyCastle.X509.X509Certificate certificate in chain)
            {
                certificates.Add(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(certificate.GetEncoded())));
            }
            // No CRLs go into the SignedData and the SignerInfo above has no unsigned attributes,
            // so no revocation data or time-stamp token is embedded, as iText does when it is
            // given those clients.
            SignedData signedData = new SignedData(
                new DerSet(digestAlgorithm),
                new ContentInfo(CmsObjectIdentifiers.Data, null),
                new DerSet(certificates),
                null,
                new DerSet(signerInfo));
            return Task.FromResult(new ContentInfo(CmsObjectIdentifiers.SignedData, signedData).GetEncoded(Asn1Encodable.Der));
        }

        private static AlgorithmIdentifier GetSignatureAlgorithm(string encryptionAlgorithm, string hashAlgorithm)
        {
            if (encryptionAlgorithm == "RSA")
            {
                return new AlgorithmIdentifier(PkcsObjectIdentifiers.RsaEncryption, DerNull.Instance);
            }
            switch (hashAlgorithm)
            {
                case "SHA-1":
                    return new AlgorithmIdentifier(X9ObjectIdentifiers.ECDsaWithSha1);
                case "SHA-224":
                    return new AlgorithmIdentifier(X9ObjectIdentifiers.ECDsaWithSha224);
                case "SHA-384":
                    return new AlgorithmIdentifier(X9ObjectIdentifiers.ECDsaWithSha384);
                case "SHA-512":
                    return new AlgorithmIdentifier(X9ObjectIdentifiers.ECDsaWithSha512);
                default:
                    return new AlgorithmIdentifier(X9ObjectIdentifiers.ECDsaWithSha256);
            }
        }
    }
}
