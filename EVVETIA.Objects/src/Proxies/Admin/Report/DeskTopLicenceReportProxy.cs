using System;

namespace EVVETIA.Objects.Proxies.Admin.Report
{
    /// <summary>
    /// One row of the remote desktop licence report. The Excel export reads its cells by property
    /// name, so the names are the keys of the export's column list.
    /// </summary>
    public class DeskTopLicenceReportProxy
    {
        public Guid PracticeID { get; set; }

        public string PracticeName { get; set; }

        public string SubDomain { get; set; }

        public int NoOfActiveRemoteUsers { get; set; }

        public DateTime BillingDate { get; set; }
    }
}
