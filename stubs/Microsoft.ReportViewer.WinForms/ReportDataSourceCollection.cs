// Stand-in for Microsoft.Reporting.WinForms.ReportDataSourceCollection (Report Viewer): the data sources of a report.
using System.Collections.ObjectModel;

namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
        internal ReportDataSourceCollection()
        {
        }
    }
}
