// Part of the stand-in for the Report Viewer (Microsoft.Reporting.WinForms): what this plain renderer reads from a
// report definition (.rdlc) - its page size, the data sets it expects, and the subreports it names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    internal sealed class ReportDefinition
    {
        private ReportDefinition(string path)
        {
            this.Path = path;
        }

        public string Path { get; }

        public PageSize PageSize { get; private set; }

        public List<string> DataSets { get; } = new List<string>();

        public List<string> Subreports { get; } = new List<string>();

        public static ReportDefinition Load(string path)
        {
            XDocument document = XDocument.Load(path);
            var definition = new ReportDefinition(path);
            XElement root = document.Root;

            foreach (XElement dataSet in root.Descendants().Where(e => e.Name.LocalName == "DataSet"))
            {
                string name = (string)dataSet.Attribute("Name");
                if (!string.IsNullOrEmpty(name) && !definition.DataSets.Contains(name, StringComparer.OrdinalIgnoreCase))
                {
                    definition.DataSets.Add(name);
                }
            }

            foreach (XElement subreport in root.Descendants().Where(e => e.Name.LocalName == "Subreport"))
            {
                string name = subreport.Elements().FirstOrDefault(e => e.Name.LocalName == "ReportName")?.Value.Trim();
                if (!string.IsNullOrEmpty(name) && !definition.Subreports.Contains(name, StringComparer.OrdinalIgnoreCase))
                {
                    definition.Subreports.Add(name);
                }
            }

            // The page size is under <Page> (RDL 2010 and later) or directly under <Report> (RDL 2008).
            XElement page = root.Descendants().FirstOrDefault(e => e.Name.LocalName == "Page") ?? root;
            string width = page.Elements().FirstOrDefault(e => e.Name.LocalName == "PageWidth")?.Value;
            string height = page.Elements().FirstOrDefault(e => e.Name.LocalName == "PageHeight")?.Value;
            definition.PageSize = PageSize.FromSizes(width, height);
            return definition;
        }
    }
}
