// Stand-in for Microsoft.Reporting.WinForms.LocalReport (Report Viewer): a report processed on this machine from a
// report definition file (ReportPath) and the data sources and parameters the caller gives. This stand-in does not
// lay out the report's design: Render reads the definition for its page size, data sets and subreports, asks the
// caller for each subreport's data (SubreportProcessing), and writes a plain PDF listing the parameters and data.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Reporting.WinForms
{
    public sealed class LocalReport : Report, IDisposable
    {
        private const string PdfFormat = "PDF";

        private bool disposed;

        public LocalReport()
        {
        }

        public event SubreportProcessingEventHandler SubreportProcessing;

        public string ReportPath { get; set; }

        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        public bool EnableExternalImages { get; set; }

        public bool EnableHyperlinks { get; set; }

        public override RenderingExtension[] ListRenderingExtensions()
        {
            // PDF is the one format this stand-in renders, so it is the one it lists.
            return new[] { new RenderingExtension(PdfFormat, true) };
        }

        public override void Refresh()
        {
            this.ThrowIfDisposed();
        }

        public override byte[] Render(
            string format,
            string deviceInfo,
            out string mimeType,
            out string encoding,
            out string fileNameExtension,
            out string[] streams,
            out Warning[] warnings)
        {
            this.ThrowIfDisposed();
            if (!string.Equals(format, PdfFormat, StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException($"The rendering format '{format}' is not supported; this report viewer renders PDF only.");
            }

            ReportListing listing = this.Process();
            PageSize page = PageSize.FromDeviceInfo(deviceInfo) ?? listing.Definition?.PageSize ?? PageSize.Default;
            byte[] pdf = PdfListingWriter.Write(listing, page);

            mimeType = "application/pdf";
            encoding = null;
            fileNameExtension = "pdf";
            streams = new string[0];
            warnings = listing.Warnings.ToArray();
            return pdf;
        }

        public void ReleaseSandboxAppDomain()
        {
            // Reports are processed in this AppDomain; there is no sandbox to release.
        }

        public void Dispose()
        {
            this.disposed = true;
        }

        /// <summary>
        /// Gathers what the report was given: its parameters, its data sources, and for each subreport named in the
        /// definition the data sources the SubreportProcessing handlers add.
        /// </summary>
        internal ReportListing Process()
        {
            var listing = new ReportListing
            {
                Title = string.IsNullOrEmpty(this.ReportPath) ? "Report" : Path.GetFileNameWithoutExtension(this.ReportPath),
                ReportPath = this.ReportPath,
                EnableExternalImages = this.EnableExternalImages,
            };
            listing.Parameters.AddRange(this.Parameters);
            listing.DataSources.AddRange(this.DataSources);

            if (string.IsNullOrEmpty(this.ReportPath))
            {
                listing.Warnings.Add(new Warning("No report definition was given (ReportPath is empty)."));
            }
            else if (!File.Exists(this.ReportPath))
            {
                listing.Warnings.Add(new Warning($"The report definition '{this.ReportPath}' was not found."));
            }
            else
            {
                try
                {
                    listing.Definition = ReportDefinition.Load(this.ReportPath);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
                {
                    listing.Warnings.Add(new Warning($"The report definition '{this.ReportPath}' could not be read: {ex.Message}"));
                }
            }

            if (listing.Definition != null)
            {
                this.CheckAgainstDefinition(listing, listing.Definition, this.DataSources);
                var visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                this.ProcessSubreports(listing, listing.Definition, visited);
            }

            return listing;
        }

        private void ProcessSubreports(ReportListing listing, ReportDefinition definition, HashSet<string> visited)
        {
            foreach (string subreportName in definition.Subreports)
            {
                if (!visited.Add(subreportName))
                {
                    continue;
                }

                var args = new SubreportProcessingEventArgs(subreportName);
                this.SubreportProcessing?.Invoke(this, args);
                var subreport = new SubreportListing { Name = subreportName };
                subreport.DataSources.AddRange(args.DataSources);
                listing.Subreports.Add(subreport);

                // A subreport's definition lies beside the main report's, under its name.
                string subreportPath = Path.Combine(Path.GetDirectoryName(definition.Path) ?? string.Empty, subreportName + ".rdlc");
                if (!File.Exists(subreportPath))
                {
                    continue;
                }

                try
                {
                    ReportDefinition subDefinition = ReportDefinition.Load(subreportPath);
                    this.CheckAgainstDefinition(listing, subDefinition, args.DataSources);
                    this.ProcessSubreports(listing, subDefinition, visited);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException)
                {
                    listing.Warnings.Add(new Warning($"The subreport definition '{subreportPath}' could not be read: {ex.Message}"));
                }
            }
        }

        private void CheckAgainstDefinition(ReportListing listing, ReportDefinition definition, IEnumerable<ReportDataSource> given)
        {
            var givenNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (ReportDataSource source in given)
            {
                givenNames.Add(source.Name ?? string.Empty);
            }

            foreach (string dataSet in definition.DataSets)
            {
                if (!givenNames.Contains(dataSet))
                {
                    listing.Warnings.Add(new Warning($"{Path.GetFileName(definition.Path)}: no data source was given for the data set '{dataSet}'."));
                }
            }
        }

        private void ThrowIfDisposed()
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException(nameof(LocalReport));
            }
        }
    }
}
