// Stand-in for Telerik UI for WPF: the Excel export of RadGridView, written as a plain Office Open XML workbook (one sheet, text and numbers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls.GridView.Export
{
    internal static class XlsxWriter
    {
        public static void Write(DataGrid grid, Stream stream, GridViewDocumentExportOptions options)
        {
            var columns = grid.Columns.Where(c => c.Visibility == Visibility.Visible).OrderBy(c => c.DisplayIndex).ToList();
            var rows = new List<List<object>>();
            if (options.ShowColumnHeaders) rows.Add(columns.Select(c => (object)(c.Header?.ToString() ?? string.Empty)).ToList());
            foreach (object item in grid.Items)
            {
                if (item == CollectionView.NewItemPlaceholder) continue;
                rows.Add(columns.Select(c => ValueOf(c, item)).ToList());
            }

            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, leaveOpen: true))
            {
                Add(zip, "[Content_Types].xml",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                    "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                    "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
                    "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>" +
                    "<Override PartName=\"/xl/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml\"/></Types>");
                Add(zip, "_rels/.rels",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Add(zip, "xl/workbook.xml",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                    "<sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Add(zip, "xl/_rels/workbook.xml.rels",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/>" +
                    "<Relationship Id=\"rId2\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/></Relationships>");
                Add(zip, "xl/styles.xml",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><styleSheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\">" +
                    "<fonts count=\"2\"><font><sz val=\"11\"/><name val=\"Calibri\"/></font><font><b/><sz val=\"11\"/><name val=\"Calibri\"/></font></fonts>" +
                    "<fills count=\"2\"><fill><patternFill patternType=\"none\"/></fill><fill><patternFill patternType=\"gray125\"/></fill></fills>" +
                    "<borders count=\"1\"><border><left/><right/><top/><bottom/><diagonal/></border></borders>" +
                    "<cellStyleXfs count=\"1\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\"/></cellStyleXfs>" +
                    "<cellXfs count=\"2\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\"/><xf numFmtId=\"0\" fontId=\"1\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyFont=\"1\"/></cellXfs>" +
                    "</styleSheet>");
                Add(zip, "xl/worksheets/sheet1.xml", Sheet(rows, columns.Count, options));
            }
        }

        private static string Sheet(List<List<object>> rows, int columnCount, GridViewDocumentExportOptions options)
        {
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\">");
            if (options.AutoFitColumnsWidth && columnCount > 0)
            {
                xml.Append("<cols>");
                for (int c = 0; c < columnCount; c++)
                {
                    int longest = rows.Select(r => Text(r[c]).Length).DefaultIfEmpty(0).Max();
                    xml.Append($"<col min=\"{c + 1}\" max=\"{c + 1}\" width=\"{Math.Min(255, longest + 2).ToString(CultureInfo.InvariantCulture)}\" customWidth=\"1\"/>");
                }
                xml.Append("</cols>");
            }
            xml.Append("<sheetData>");
            for (int r = 0; r < rows.Count; r++)
            {
                // With ExportDefaultStyles set, this stub only makes the header row bold, while
                // Telerik's export also writes the grid's default fills and borders.
                bool bold = r == 0 && options.ShowColumnHeaders && options.ExportDefaultStyles;
                xml.Append($"<row r=\"{r + 1}\">");
                for (int c = 0; c < rows[r].Count; c++)
                {
                    string reference = ColumnName(c) + (r + 1).ToString(CultureInfo.InvariantCulture);
                    string style = bold ? " s=\"1\"" : string.Empty;
                    object value = rows[r][c];
                    if (value is IConvertible number && IsNumber(value))
                        xml.Append($"<c r=\"{reference}\"{style}><v>{number.ToString(CultureInfo.InvariantCulture)}</v></c>");
                    else
                        xml.Append($"<c r=\"{reference}\"{style} t=\"inlineStr\"><is><t xml:space=\"preserve\">{SecurityElement.Escape(Text(value))}</t></is></c>");
                }
                xml.Append("</row>");
            }
            xml.Append("</sheetData></worksheet>");
            return xml.ToString();
        }

        private static object ValueOf(DataGridColumn column, object item)
        {
            BindingBase binding = (column as GridViewBoundColumnBase)?.DataMemberBinding ?? (column as DataGridBoundColumn)?.Binding;
            if (binding == null) return string.Empty;
            var probe = new Probe { DataContext = item };
            BindingOperations.SetBinding(probe, Probe.ValueProperty, binding);
            object value = probe.GetValue(Probe.ValueProperty);
            BindingOperations.ClearBinding(probe, Probe.ValueProperty);
            return value == DependencyProperty.UnsetValue ? string.Empty : value;
        }

        private static bool IsNumber(object value) =>
            value is byte || value is short || value is int || value is long || value is float || value is double || value is decimal;

        private static string Text(object value) => value is DateTime date ? date.ToString(CultureInfo.CurrentCulture) : Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;

        private static string ColumnName(int index)
        {
            string name = string.Empty;
            for (index++; index > 0; index = (index - 1) / 26) name = (char)('A' + (index - 1) % 26) + name;
            return name;
        }

        private static void Add(ZipArchive zip, string name, string content)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                writer.Write(content);
        }

        /// <summary>An element that only exists to evaluate a column's binding against an item.</summary>
        private sealed class Probe : FrameworkElement
        {
            public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(Probe));
        }
    }
}
