// Stand-in for Telerik UI for WPF: GridViewDocumentExportOptions, what RadGridView's ExportToXlsx writes.
namespace Telerik.Windows.Controls
{
    public class GridViewDocumentExportOptions
    {
        /// <summary>Write the column headers as the first row.</summary>
        public bool ShowColumnHeaders { get; set; } = true;

        /// <summary>Write the column footers (the stand-in's columns have none, so nothing is written for them).</summary>
        public bool ShowColumnFooters { get; set; }

        /// <summary>Write group footers (the stand-in's grid does not group, so there are none).</summary>
        public bool ShowGroupFooters { get; set; }

        /// <summary>Write the header row in bold.</summary>
        public bool ExportDefaultStyles { get; set; }

        /// <summary>Size each column to its longest text.</summary>
        public bool AutoFitColumnsWidth { get; set; }
    }
}
