// Stand-in for iTextSharp.text.PageSize: the standard page sizes in points.
namespace iTextSharp.text
{
    public static class PageSize
    {
        public static readonly Rectangle A4 = new Rectangle(595, 842);

        public static readonly Rectangle LETTER = new Rectangle(612, 792);
    }
}
