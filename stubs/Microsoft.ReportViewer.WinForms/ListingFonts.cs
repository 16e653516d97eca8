// Part of the stand-in for the Report Viewer (Microsoft.Reporting.WinForms): the font of the plain PDF listing. It is
// the Segoe WP face that ships inside PDFsharp (PdfSharp.WPFonts), offered to PDFsharp as its fallback font
// resolver, so the listing renders the same with or without system fonts.
using System;
using PdfSharp.Fonts;
using PdfSharp.WPFonts;

namespace Microsoft.Reporting.WinForms
{
    internal sealed class ListingFonts : IFontResolver
    {
        public const string FamilyName = "Segoe WP";

        private const string RegularFace = "SegoeWP";
        private const string BoldFace = "SegoeWP-Bold";

        private static readonly object Gate = new object();
        private static bool registered;

        public static void Register()
        {
            lock (Gate)
            {
                if (registered)
                {
                    return;
                }

                registered = true;
                if (GlobalFontSettings.FallbackFontResolver == null)
                {
                    try
                    {
                        GlobalFontSettings.FallbackFontResolver = new ListingFonts();
                    }
                    catch (InvalidOperationException)
                    {
                        // Font settings are fixed once PDFsharp has resolved a font: whatever is set then stays.
                    }
                }
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            // Every family falls back to Segoe WP; italics are simulated.
            return new FontResolverInfo(bold ? BoldFace : RegularFace, false, italic);
        }

        public byte[] GetFont(string faceName)
        {
            return faceName == BoldFace ? FontDataHelper.SegoeWPBold : FontDataHelper.SegoeWP;
        }
    }
}
