// Stand-in for iTextSharp.text.Rectangle: a rectangle in PDF user space (points, origin bottom-left).
namespace iTextSharp.text
{
    public class Rectangle
    {
        public Rectangle(float llx, float lly, float urx, float ury)
        {
            Left = llx;
            Bottom = lly;
            Right = urx;
            Top = ury;
        }

        public Rectangle(float urx, float ury)
            : this(0, 0, urx, ury)
        {
        }

        public Rectangle(Rectangle rect)
            : this(rect.Left, rect.Bottom, rect.Right, rect.Top)
        {
        }

        public virtual float Left { get; set; }

        public virtual float Bottom { get; set; }

        public virtual float Right { get; set; }

        public virtual float Top { get; set; }

        public virtual float Width => Right - Left;

        public virtual float Height => Top - Bottom;

        /// <summary>The right edge less a margin.</summary>
        public virtual float GetRight(float margin) => Right - margin;

        /// <summary>The top edge less a margin.</summary>
        public virtual float GetTop(float margin) => Top - margin;

        public virtual float GetLeft(float margin) => Left + margin;

        public virtual float GetBottom(float margin) => Bottom + margin;

        /// <summary>The same rectangle with its corners ordered (left below right, bottom below top).</summary>
        internal Rectangle Normalized() =>
            new Rectangle(System.Math.Min(Left, Right), System.Math.Min(Bottom, Top), System.Math.Max(Left, Right), System.Math.Max(Bottom, Top));
    }
}
