// Stand-in for iTextSharp.text.pdf.PdfDestination: an explicit destination array such as [page /Fit].
using System;

namespace iTextSharp.text.pdf
{
    public class PdfDestination : PdfArray
    {
        public const int XYZ = 0;
        public const int FIT = 1;
        public const int FITH = 2;
        public const int FITV = 3;
        public const int FITB = 5;

        /// <summary>A destination of the given kind with no page yet (see AddFirst).</summary>
        public PdfDestination(int type)
        {
            switch (type)
            {
                case FIT:
                    Add(new PdfName("Fit"));
                    break;
                case FITB:
                    Add(new PdfName("FitB"));
                    break;
                default:
                    throw new NotSupportedException("Only FIT and FITB destinations are made by this stand-in.");
            }
        }
    }
}
