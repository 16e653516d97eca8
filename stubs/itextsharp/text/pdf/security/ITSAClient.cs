// Stand-in for iTextSharp.text.pdf.security.ITSAClient: a time-stamp authority (none is used here).
namespace iTextSharp.text.pdf.security
{
    public interface ITSAClient
    {
    }
}
