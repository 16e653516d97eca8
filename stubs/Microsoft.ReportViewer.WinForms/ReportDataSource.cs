// Stand-in for Microsoft.Reporting.WinForms.ReportDataSource (Report Viewer): the data of one report data set, by name.
using System.Data;

namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportDataSource
    {
        public ReportDataSource(string name, DataTable dataSourceValue)
        {
            this.Name = name;
            this.Value = dataSourceValue;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }
}
