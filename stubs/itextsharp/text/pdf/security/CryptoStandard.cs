// Stand-in for iTextSharp.text.pdf.security.CryptoStandard: the kind of signature container.
namespace iTextSharp.text.pdf.security
{
    public enum CryptoStandard
    {
        /// <summary>A CMS (PKCS#7) detached signature, /SubFilter /adbe.pkcs7.detached.</summary>
        CMS,

        /// <summary>A CAdES detached signature; not made by this stand-in.</summary>
        CADES,
    }
}
