// Stand-in for iTextSharp.text.Chunk: a piece of text with its font, and an annotation or action that
// covers the area where the text is shown.
using iTextSharp.text.pdf;

namespace iTextSharp.text
{
    public class Chunk : IElement
    {
        public Chunk(string content)
        {
            Content = content ?? string.Empty;
        }

        public virtual string Content { get; }

        public virtual Font Font { get; set; } = new Font();

        internal PdfAnnotation Annotation { get; private set; }

        internal PdfAction Action { get; private set; }

        /// <summary>The annotation is placed over the chunk's area when it is shown.</summary>
        public virtual Chunk SetAnnotation(PdfAnnotation annotation)
        {
            Annotation = annotation;
            return this;
        }

        /// <summary>A link annotation with this action is placed over the chunk's area when it is shown.</summary>
        public virtual Chunk SetAction(PdfAction action)
        {
            Action = action;
            return this;
        }

        public override string ToString() => Content;
    }
}
