// Part of the stand-in for the Report Viewer (Microsoft.Reporting.WinForms): a page size in points, read from RDL
// size strings ("8.5in", "21cm", "297mm", "612pt").
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Converts RDL size strings to points at 72 per inch, so "21cm" gives 21 × 72 / 2.54 ≈ 595.3.
    /// A size that is missing, unitless or not positive gives null, and Render then falls back to
    /// the definition's page or to Letter.
    /// </summary>
    internal sealed class PageSize
    {
        private PageSize(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }

        /// <summary>RDL's own default page: US Letter, 8.5 by 11 inches.</summary>
        public static PageSize Default { get; } = new PageSize(612, 792);

        public double Width { get; }

        public double Height { get; }

        public static PageSize FromSizes(string width, string height)
        {
            double? w = ToPoints(width);
            double? h = ToPoints(height);
            return w.HasValue && h.HasValue && w > 0 && h > 0 ? new PageSize(w.Value, h.Value) : null;
        }

        /// <summary>Reads PageWidth and PageHeight from a device-information XML string, when it names them.</summary>
        public static PageSize FromDeviceInfo(string deviceInfo)
        {
            if (string.IsNullOrWhiteSpace(deviceInfo))
            {
                return null;
            }

            try
            {
                XElement root = XElement.Parse(deviceInfo);
                return FromSizes(
                    root.Elements().FirstOrDefault(e => e.Name.LocalName == "PageWidth")?.Value,
                    root.Elements().FirstOrDefault(e => e.Name.LocalName == "PageHeight")?.Value);
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        private static double? ToPoints(string size)
        {
            if (string.IsNullOrWhiteSpace(size))
            {
                return null;
            }

            size = size.Trim().ToLowerInvariant();
            string[] units = { "in", "cm", "mm", "pt", "pc" };
            string unit = units.FirstOrDefault(size.EndsWith);
            if (unit == null || !double.TryParse(size.Substring(0, size.Length - unit.Length).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                return null;
            }

            switch (unit)
            {
                case "in": return value * 72;
                case "cm": return value * 72 / 2.54;
                case "mm": return value * 72 / 25.4;
                case "pc": return value * 12;
                default: return value;
            }
        }
    }
}
