// Part of the stand-in for the Report Viewer (Microsoft.Reporting.WinForms): writes a report's plain listing as a PDF
// through PDFsharp - one column of wrapped text lines, headings in bold, external images scaled to the page width,
// as many pages as it takes.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Microsoft.Reporting.WinForms
{
    internal static class PdfListingWriter
    {
        private const double Margin = 36;
        private const double MaxImageHeight = 300;

        public static byte[] Write(ReportListing listing, PageSize pageSize)
        {
            List<ListingLine> lines = ListingLine.Build(listing);
            ListingFonts.Register();

            using (var document = new PdfDocument())
            {
                document.Info.Title = listing.Title;
                var writer = new PageWriter(document, pageSize);
                try
                {
                    foreach (ListingLine line in lines)
                    {
                        if (line.Kind == ListingLineKind.Image)
                        {
                            writer.WriteImage(line.ImagePath, listing);
                        }
                        else
                        {
                            writer.WriteText(line.Text ?? string.Empty, line.Kind);
                        }
                    }
                }
                finally
                {
                    writer.Close();
                }

                using (var stream = new MemoryStream())
                {
                    document.Save(stream, false);
                    return stream.ToArray();
                }
            }
        }

        private sealed class PageWriter
        {
            private readonly PdfDocument document;
            private readonly PageSize pageSize;
            private readonly XFont titleFont = new XFont(ListingFonts.FamilyName, 16, XFontStyleEx.Bold);
            private readonly XFont headingFont = new XFont(ListingFonts.FamilyName, 12, XFontStyleEx.Bold);
            private readonly XFont subHeadingFont = new XFont(ListingFonts.FamilyName, 10, XFontStyleEx.Bold);
            private readonly XFont textFont = new XFont(ListingFonts.FamilyName, 9, XFontStyleEx.Regular);
            private XGraphics graphics;
            private double y;

            public PageWriter(PdfDocument document, PageSize pageSize)
            {
                this.document = document;
                this.pageSize = pageSize;
                this.NewPage();
            }

            private double TextWidth => this.pageSize.Width - (2 * Margin);

            public void WriteText(string text, ListingLineKind kind)
            {
                XFont font = kind == ListingLineKind.Title ? this.titleFont
                    : kind == ListingLineKind.Heading ? this.headingFont
                    : kind == ListingLineKind.SubHeading ? this.subHeadingFont
                    : this.textFont;
                double lineHeight = font.Size * 1.3;
                if (kind == ListingLineKind.Heading || kind == ListingLineKind.SubHeading)
                {
                    this.y += font.Size * 0.6;
                }

                foreach (string part in this.Wrap(text, font))
                {
                    this.EnsureRoom(lineHeight);
                    this.graphics.DrawString(part, font, XBrushes.Black, new XRect(Margin, this.y, this.TextWidth, lineHeight), XStringFormats.TopLeft);
                    this.y += lineHeight;
                }
            }

            public void WriteImage(string path, ReportListing listing)
            {
                try
                {
                    using (XImage image = XImage.FromFile(path))
                    {
                        double width = image.PointWidth;
                        double height = image.PointHeight;
                        double scale = Math.Min(1, Math.Min(this.TextWidth / width, MaxImageHeight / height));
                        width *= scale;
                        height *= scale;
                        this.EnsureRoom(height + 4);
                        this.graphics.DrawImage(image, Margin, this.y, width, height);
                        this.y += height + 4;
                    }
                }
                catch (Exception ex)
                {
                    listing.Warnings.Add(new Warning($"The external image '{path}' could not be drawn: {ex.Message}"));
                    this.WriteText("[image not drawn: " + path + "]", ListingLineKind.Text);
                }
            }

            public void Close()
            {
                this.graphics?.Dispose();
                this.graphics = null;
            }

            private void EnsureRoom(double height)
            {
                if (this.y + height > this.pageSize.Height - Margin && this.y > Margin)
                {
                    this.NewPage();
                }
            }

            private void NewPage()
            {
                this.graphics?.Dispose();
                PdfPage page = this.document.AddPage();
                page.Width = XUnit.FromPoint(this.pageSize.Width);
                page.Height = XUnit.FromPoint(this.pageSize.Height);
                this.graphics = XGraphics.FromPdfPage(page);
                this.y = Margin;
            }

            /// <summary>Breaks text into lines that fit the text width, at spaces where it can and inside words where it must.</summary>
            private IEnumerable<string> Wrap(string text, XFont font)
            {
                if (text.Length == 0)
                {
                    yield return string.Empty;
                    yield break;
                }

                string current = string.Empty;
                foreach (string word in text.Split(' '))
                {
                    string candidate = current.Length == 0 ? word : current + " " + word;
                    if (this.Fits(candidate, font))
                    {
                        current = candidate;
                        continue;
                    }

                    if (current.Length > 0)
                    {
                        yield return current;
                    }

                    current = word;
                    while (current.Length > 1 && !this.Fits(current, font))
                    {
                        int cut = current.Length - 1;
                        while (cut > 1 && !this.Fits(current.Substring(0, cut), font))
                        {
                            cut--;
                        }

                        yield return current.Substring(0, cut);
                        current = current.Substring(cut);
                    }
                }

                yield return current;
            }

            private bool Fits(string text, XFont font)
            {
                return this.graphics.MeasureString(text, font).Width <= this.TextWidth;
            }
        }
    }
}
