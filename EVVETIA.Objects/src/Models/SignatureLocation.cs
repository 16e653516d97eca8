namespace EVVETIA.Objects.Models
{
    /// <summary>
    /// Where the visible signature box goes on a signed PDF (appSetting "PdfSignatureLocation", as
    /// JSON): the page, the box's size, and its distance from the page's top and right edges.
    /// </summary>
    public class SignatureLocation
    {
        public int PageNumber { get; set; }
        public float Width { get; set; }
        public float Hight { get; set; }
        public float MarginTop { get; set; }
        public float MarginRight { get; set; }
    }
}
