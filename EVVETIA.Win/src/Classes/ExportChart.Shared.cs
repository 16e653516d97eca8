using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Documents;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;

namespace EVVETIA.Win.Classes
{
    /// <summary>
    /// What the export pieces share: the signed-in user's setting, the state one export leaves for
    /// the next step of the same export (the anaesthetic chart's data and padding, the medical
    /// record's image and table flags, the audit log entry just made), and the conversions they all
    /// use (lists to tables, RTF notes to report HTML, cropping chart images).
    /// </summary>
    public static partial class ExportChart
    {
        /// <summary>
        /// Near-white limit for cropping: a pixel whose red, green and blue are all at or above it
        /// counts as background.
        /// </summary>
        private const int WhiteLimit = 245;

        /// <summary>
        /// The signed-in user's setting, read afresh on each use (it changes when another user
        /// signs in).
        /// </summary>
        private static UserSetting currentUser
        {
            get { return AppHelper.GetCurrentUserSetting(); }
        }

        /// <summary>
        /// True when the appSetting IsProduction is "true": dental summary charts are then rendered
        /// as Word documents and uploaded through the Word route; otherwise as PDF.
        /// </summary>
        private static bool IsProduction
        {
            get
            {
                bool isProduction;
                return bool.TryParse(ConfigurationManager.AppSettings["IsProduction"], out isProduction) && isProduction;
            }
        }

        /// <summary>
        /// The anaesthetic chart being exported: its tables, filled by AnestheticChart.
        /// </summary>
        private static DataSet dsAnestheticChart = new DataSet();

        /// <summary>
        /// Id of the anaesthetic chart being exported (read again when the subreports ask for data).
        /// </summary>
        private static Guid AnesChartId = Guid.Empty;

        /// <summary>
        /// Pre-anaesthetic notes of the anaesthetic chart being exported.
        /// </summary>
        private static string pPreanestheticNotes = string.Empty;

        /// <summary>
        /// Date of the anaesthetic chart being exported (its file name carries it).
        /// </summary>
        private static DateTime pAnesDate = DateTime.Now;

        /// <summary>
        /// Separator put before the next note joined into pValue: empty before the first note.
        /// </summary>
        private static string newline = string.Empty;

        /// <summary>
        /// True when padding rows were put before the first reading of the anaesthetic chart's
        /// time table, so that it starts on a quarter hour.
        /// </summary>
        private static bool IsAddRow;

        /// <summary>
        /// How many of the leading padding rows the time table's pivot drops again.
        /// </summary>
        private static int rowsToSkip;

        /// <summary>
        /// Column width step picked while the anaesthetic subreport's columns are resized.
        /// </summary>
        private static int TimeInterval;

        /// <summary>
        /// True when the last medical record built has files to list (the report then shows its
        /// file table).
        /// </summary>
        private static bool IsImageViewShow;

        /// <summary>
        /// True when the HTML of the last note converted to tables says "border:none;" somewhere.
        /// </summary>
        private static bool IsTableBordercollapse;

        /// <summary>
        /// Id of the audit log entry made for the chart being exported (the upload links to it).
        /// </summary>
        private static Guid pAuditLogID = Guid.Empty;

        /// <summary>
        /// One column a public instance property of T, typed as the property (a nullable property
        /// gives its underlying type; a null value is stored as DBNull), and one row an item. A null
        /// list gives the columns and no rows. A list of strings gives string columns, each holding
        /// the string itself.
        /// </summary>
        internal static DataTable ToDataTable<T>(List<T> items)
        {
            var table = new DataTable(typeof(T).Name);
            bool isString = typeof(T) == typeof(string);
            PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo property in properties)
            {
                Type columnType = isString
                    ? typeof(string)
                    : Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                table.Columns.Add(property.Name, columnType);
            }

            if (items == null)
            {
                return table;
            }

            foreach (T item in items)
            {
                var values = new object[properties.Length];
                for (int i = 0; i < properties.Length; i++)
                {
                    if (item == null)
                    {
                        values[i] = DBNull.Value;
                    }
                    else if (isString)
                    {
                        values[i] = item;
                    }
                    else
                    {
                        values[i] = properties[i].GetIndexParameters().Length == 0
                            ? properties[i].GetValue(item, null) ?? DBNull.Value
                            : DBNull.Value;
                    }
                }

                table.Rows.Add(values);
            }

            return table;
        }

        /// <summary>
        /// The part of the image inside its near-white margin, as a new bitmap. An image that is
        /// all white is returned whole (copied).
        /// </summary>
        internal static Bitmap CropWhiteSpace(Bitmap image)
        {
            int left = image.Width, top = image.Height, right = -1, bottom = -1;
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    Color pixel = image.GetPixel(x, y);
                    bool background = pixel.A == 0 || (pixel.R >= WhiteLimit && pixel.G >= WhiteLimit && pixel.B >= WhiteLimit);
                    if (background)
                    {
                        continue;
                    }

                    if (x < left) left = x;
                    if (x > right) right = x;
                    if (y < top) top = y;
                    if (y > bottom) bottom = y;
                }
            }

            if (right < 0)
            {
                return new Bitmap(image);
            }

            var area = new Rectangle(left, top, right - left + 1, bottom - top + 1);
            return image.Clone(area, image.PixelFormat);
        }

        /// <summary>
        /// A note kept as RTF, as HTML the report can show: one line a paragraph, the text
        /// HTML-encoded, lines joined by &lt;br/&gt;. Text that is not RTF (plain text or HTML
        /// already) is returned as it is; null or empty gives an empty string.
        /// </summary>
        private static string convertRtfToHTML(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
            {
                return string.Empty;
            }

            if (!rtf.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal))
            {
                return rtf;
            }

            var document = new FlowDocument();
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(rtf)))
            {
                range.Load(stream, System.Windows.DataFormats.Rtf);
            }

            string text = range.Text.TrimEnd('\r', '\n');
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            var html = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                {
                    html.Append("<br/>");
                }

                html.Append(WebUtility.HtmlEncode(lines[i]));
            }

            return html.ToString();
        }

        /// <summary>
        /// Report HTML of a note in the subset the report's text boxes render: paragraphs become
        /// divisions, line breaks are written &lt;br/&gt;, and bare line ends become line breaks.
        /// </summary>
        private static string FormatedNotes(string notes)
        {
            if (string.IsNullOrEmpty(notes))
            {
                return notes;
            }

            string html = Regex.Replace(notes, @"<p(\s[^>]*)?>", "<div$1>", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"</p\s*>", "</div>", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<br\s*/?>", "<br/>", RegexOptions.IgnoreCase);
            html = html.Replace("\r\n", "<br/>").Replace("\n", "<br/>");
            return html;
        }
    }
}
