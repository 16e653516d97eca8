// Stand-in for Telerik UI for WPF: GridViewDataControl, the grid behaviour of RadGridView (scrolling to a row, export to Excel).
using System.IO;
using Telerik.Windows.Controls.GridView.Export;

namespace Telerik.Windows.Controls.GridView
{
    public abstract class GridViewDataControl : DataControl
    {
        /// <summary>Scrolls the row at the index (in view order) into view; an index outside the rows does nothing.</summary>
        public void ScrollIndexIntoView(int index)
        {
            if (index < 0 || index >= Items.Count) return;
            object item = Items[index];
            UpdateLayout();
            ScrollIntoView(item);
        }

        /// <summary>Writes the grid's visible columns and rows to the stream as an Excel (.xlsx) workbook; the stream stays open.</summary>
        public void ExportToXlsx(Stream stream, GridViewDocumentExportOptions options)
        {
            XlsxWriter.Write(this, stream, options ?? new GridViewDocumentExportOptions());
        }
    }
}
