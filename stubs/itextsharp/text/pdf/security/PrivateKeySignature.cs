// Stand-in for iTextSharp.text.pdf.security.PrivateKeySignature: signs with a BouncyCastle private key.
using System;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace iTextSharp.text.pdf.security
{
    public class PrivateKeySignature : IExternalSignature
    {
        private readonly ICipherParameters privateKey;
        private readonly string hashAlgorithm;
        private readonly string encryptionAlgorithm;

        /// <param name="privateKey">An RSA or EC private key.</param>
        /// <param name="hashAlgorithm">A digest name BouncyCastle knows, e.g. "SHA-256".</param>
        public PrivateKeySignature(ICipherParameters privateKey, string hashAlgorithm)
        {
            this.privateKey = privateKey ?? throw new ArgumentNullException(nameof(privateKey));
            if (DigestUtilities.GetObjectIdentifier(hashAlgorithm) == null)
            {
                throw new ArgumentException("Unknown digest algorithm: " + hashAlgorithm, nameof(hashAlgorithm));
            }
            this.hashAlgorithm = DigestUtilities.GetAlgorithmName(DigestUtilities.GetObjectIdentifier(hashAlgorithm));
            if (privateKey is RsaKeyParameters)
            {
                encryptionAlgorithm = "RSA";
            }
            else if (privateKey is ECKeyParameters)
            {
                encryptionAlgorithm = "ECDSA";
            }
            else
            {
                // iText also accepts DSA keys, signing with "DSA"; here any key other than RSA or
                // EC is refused.
                throw new ArgumentException("Only RSA and EC keys are supported.", nameof(privateKey));
            }
        }

        public virtual string GetHashAlgorithm() => hashAlgorithm;

        public virtual string GetEncryptionAlgorithm() => encryptionAlgorithm;

        public virtual byte[] Sign(byte[] message)
        {
            ISigner signer = SignerUtilities.GetSigner(hashAlgorithm.Replace("-", string.Empty) + "with" + encryptionAlgorithm);
            signer.Init(true, privateKey);
            signer.BlockUpdate(message, 0, message.Length);
            return signer.GenerateSignature();
        }
    }
}
