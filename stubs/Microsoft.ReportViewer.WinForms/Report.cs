// Stand-in for Microsoft.Reporting.WinForms.Report (Report Viewer): what every report offers - its parameters, the
// formats it renders to, and rendering.
using System;
using System.Collections.Generic;

namespace Microsoft.Reporting.WinForms
{
    public abstract class Report
    {
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        internal Report()
        {
        }

        internal IList<ReportParameter> Parameters => this.parameters;

        public abstract RenderingExtension[] ListRenderingExtensions();

        public void SetParameters(ReportParameter parameter)
        {
            this.SetParameters(new[] { parameter });
        }

        /// <summary>
        /// Sets each given parameter; one set before under the same name (names compare without case) is replaced.
        /// Empty slots of a parameter array are passed over.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            foreach (ReportParameter parameter in parameters)
            {
                if (parameter == null)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(parameter.Name))
                {
                    throw new ArgumentException("A report parameter needs a name.", nameof(parameters));
                }

                this.parameters.RemoveAll(p => string.Equals(p.Name, parameter.Name, StringComparison.OrdinalIgnoreCase));
                this.parameters.Add(parameter);
            }
        }

        public abstract void Refresh();

        public abstract byte[] Render(
            string format,
            string deviceInfo,
            out string mimeType,
            out string encoding,
            out string fileNameExtension,
            out string[] streams,
            out Warning[] warnings);
    }
}
