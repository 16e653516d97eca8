// Part of the stand-in for the Report Viewer (Microsoft.Reporting.WinForms): one line of the plain listing a report
// renders to - a heading, a line of text, or an external image a parameter points at.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Microsoft.Reporting.WinForms
{
    internal sealed class ListingLine
    {
        private const int MaxRowsPerTable = 1000;
        private const int MaxValueLength = 200;

        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

        private ListingLine(ListingLineKind kind, string text, string imagePath = null)
        {
            this.Kind = kind;
            this.Text = text;
            this.ImagePath = imagePath;
        }

        public ListingLineKind Kind { get; }

        public string Text { get; }

        public string ImagePath { get; }

        public static List<ListingLine> Build(ReportListing listing)
        {
            var lines = new List<ListingLine>
            {
                new ListingLine(ListingLineKind.Title, listing.Title),
                new ListingLine(ListingLineKind.Text, "Report definition: " + (string.IsNullOrEmpty(listing.ReportPath) ? "(none)" : listing.ReportPath)),
                new ListingLine(ListingLineKind.Text, "Rendered: " + DateTime.Now.ToString("g", CultureInfo.CurrentCulture)),
                new ListingLine(ListingLineKind.Heading, "Parameters"),
            };

            if (listing.Parameters.Count == 0)
            {
                lines.Add(new ListingLine(ListingLineKind.Text, "(none)"));
            }

            foreach (ReportParameter parameter in listing.Parameters)
            {
                string[] values = parameter.Values.Cast<string>().ToArray();
                lines.Add(new ListingLine(ListingLineKind.Text, parameter.Name + " = " + string.Join(", ", values.Select(v => Shorten(v ?? "(null)")))));
                foreach (string value in values)
                {
                    string imagePath = ExternalImagePath(value);
                    if (imagePath == null)
                    {
                        continue;
                    }

                    if (listing.EnableExternalImages)
                    {
                        lines.Add(new ListingLine(ListingLineKind.Image, imagePath, imagePath));
                    }
                    else
                    {
                        listing.Warnings.Add(new Warning($"The parameter '{parameter.Name}' points at an external image, but external images are not enabled."));
                    }
                }
            }

            lines.Add(new ListingLine(ListingLineKind.Heading, "Data sources"));
            AddDataSources(lines, listing.DataSources);

            foreach (SubreportListing subreport in listing.Subreports)
            {
                lines.Add(new ListingLine(ListingLineKind.Heading, "Subreport " + subreport.Name));
                AddDataSources(lines, subreport.DataSources);
            }

            if (listing.Warnings.Count > 0)
            {
                lines.Add(new ListingLine(ListingLineKind.Heading, "Warnings"));
                lines.AddRange(listing.Warnings.Select(w => new ListingLine(ListingLineKind.Text, w.Message)));
            }

            return lines;
        }

        private static void AddDataSources(List<ListingLine> lines, List<ReportDataSource> sources)
        {
            if (sources.Count == 0)
            {
                lines.Add(new ListingLine(ListingLineKind.Text, "(none)"));
            }

            foreach (ReportDataSource source in sources)
            {
                if (source.Value is DataTable table)
                {
                    lines.Add(new ListingLine(ListingLineKind.SubHeading, $"{source.Name}: {table.Rows.Count} row(s)"));
                    string[] columns = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
                    lines.Add(new ListingLine(ListingLineKind.Text, "Columns: " + string.Join(", ", columns)));
                    // This stub lists only the first 1000 rows and then a count of the rest,
                    // unlike a real report table, which renders every row.
                    int shown = Math.Min(table.Rows.Count, MaxRowsPerTable);
                    for (int i = 0; i < shown; i++)
                    {
                        DataRow row = table.Rows[i];
                        IEnumerable<string> cells = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName + " = " + FormatValue(row[c]));
                        lines.Add(new ListingLine(ListingLineKind.Text, $"{i + 1}. " + string.Join("; ", cells)));
                    }

                    if (table.Rows.Count > shown)
                    {
                        lines.Add(new ListingLine(ListingLineKind.Text, $"... and {table.Rows.Count - shown} more row(s)"));
                    }
                }
                else if (source.Value is IEnumerable items && !(source.Value is string))
                {
                    object[] list = items.Cast<object>().ToArray();
                    lines.Add(new ListingLine(ListingLineKind.SubHeading, $"{source.Name}: {list.Length} item(s)"));
                    lines.AddRange(list.Take(MaxRowsPerTable).Select((item, i) => new ListingLine(ListingLineKind.Text, $"{i + 1}. " + FormatValue(item))));
                }
                else
                {
                    lines.Add(new ListingLine(ListingLineKind.SubHeading, source.Name + ": " + FormatValue(source.Value)));
                }
            }
        }

        private static string FormatValue(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return string.Empty;
                case byte[] bytes:
                    return $"[{bytes.Length} bytes]";
                case IFormattable formattable:
                    return Shorten(formattable.ToString(null, CultureInfo.CurrentCulture));
                default:
                    return Shorten(value.ToString());
            }
        }

        private static string Shorten(string text)
        {
            text = text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
            return text.Length <= MaxValueLength ? text : text.Substring(0, MaxValueLength) + "...";
        }

        /// <summary>The local file a parameter value names, when it is an existing image given as a file URI or path.</summary>
        private static string ExternalImagePath(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            string path = null;
            if (Uri.TryCreate(value.Trim(), UriKind.Absolute, out Uri uri) && uri.IsFile)
            {
                path = uri.LocalPath;
            }

            if (path == null || !ImageExtensions.Contains(Path.GetExtension(path).ToLowerInvariant()))
            {
                return null;
            }

            return File.Exists(path) ? path : null;
        }
    }
}
