// Stand-in for iTextSharp.text.pdf.security.IOcspClient: a source of OCSP answers (none is used here).
namespace iTextSharp.text.pdf.security
{
    public interface IOcspClient
    {
    }
}
