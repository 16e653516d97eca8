// Stand-in for iTextSharp.text.Font: the size of a chunk's text (the face is Helvetica, iText's default).
namespace iTextSharp.text
{
    public class Font
    {
        /// <summary>iText's default size, used while no size is set.</summary>
        public const float DEFAULTSIZE = 12;

        private float size = -1;

        /// <summary>The size in points; a size never set reads as the default, 12.</summary>
        public virtual float Size
        {
            get => size < 0 ? DEFAULTSIZE : size;
            set => size = value;
        }
    }
}
