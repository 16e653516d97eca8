// Part of the stand-in for the Report Viewer (Microsoft.Reporting.WinForms): one subreport and the data sources its
// SubreportProcessing handlers gave it.
using System.Collections.Generic;

namespace Microsoft.Reporting.WinForms
{
    internal sealed class SubreportListing
    {
        public string Name { get; set; }

        public List<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();
    }
}
