// Stand-in for iTextSharp.text.pdf.security.IExternalSignature: signs the signed attributes of a signature.
namespace iTextSharp.text.pdf.security
{
    public interface IExternalSignature
    {
        /// <summary>The digest algorithm's name, e.g. "SHA-256".</summary>
        string GetHashAlgorithm();

        /// <summary>The key algorithm's name, "RSA" or "ECDSA".</summary>
        string GetEncryptionAlgorithm();

        /// <summary>Digests and signs the message.</summary>
        byte[] Sign(byte[] message);
    }
}
