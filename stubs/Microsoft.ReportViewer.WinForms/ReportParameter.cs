// Stand-in for Microsoft.Reporting.WinForms.ReportParameter (Report Viewer): a named report parameter and its values.
using System.Collections.Specialized;

namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            this.Name = name;
            this.Values.Add(value);
        }

        public string Name { get; set; }

        public StringCollection Values { get; } = new StringCollection();
    }
}
