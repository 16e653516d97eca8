// Stand-in for iTextSharp.text.pdf.security.ICrlClient: a source of revocation lists (none is used here).
namespace iTextSharp.text.pdf.security
{
    public interface ICrlClient
    {
    }
}
