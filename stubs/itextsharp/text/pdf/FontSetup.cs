// Part of the iTextSharp stand-in (no iText counterpart): makes sure PDFsharp can find a font for the
// text it draws. Where no font resolver is set, a fallback one serves the Segoe WP fonts that ship with
// PDFsharp (PdfSharp.WPFonts), so text can be drawn on machines without the requested font (Linux).
using System;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace iTextSharp.text.pdf
{
    internal static class FontSetup
    {
        private static readonly object Gate = new object();
        private static bool done;

        /// <summary>The font used for text (iText's default face is Helvetica; Arial is its metric twin).</summary>
        public static XFont GetFont(double size)
        {
            Ensure();
            return new XFont("Arial", size);
        }

        public static void Ensure()
        {
            lock (Gate)
            {
                if (done)
                {
                    return;
                }
                done = true;
                try
                {
                    if (GlobalFontSettings.FontResolver == null && GlobalFontSettings.FallbackFontResolver == null)
                    {
                        GlobalFontSettings.FallbackFontResolver = new BundledFontResolver();
                    }
                }
                catch (InvalidOperationException)
                {
                    // Font settings are frozen once PDFsharp has used a font; keep what is there.
                }
            }
        }

        private sealed class BundledFontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) =>
                new FontResolverInfo(isBold ? "SegoeWP-Bold" : "SegoeWP", false, isItalic);

            public byte[] GetFont(string faceName) =>
                faceName == "SegoeWP-Bold" ? PdfSharp.WPFonts.FontDataHelper.SegoeWPBold : PdfSharp.WPFonts.FontDataHelper.SegoeWP;
        }
    }
}
