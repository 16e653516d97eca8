using System;
using System.Collections.Generic;
using System.Windows;

namespace EVVETIA.Objects.Models.Chart
{
    /// <summary>
    /// An anaesthetic monitoring chart of a patient as the chart list shows it: the record, its
    /// drug rows, and the row's display state (formatted dates, which buttons show).
    /// </summary>
    public class AnestheticMonitoringChart : BaseClass
    {
        public Guid ID { get; set; }
        public Guid PatientID { get; set; }
        public Guid ClientID { get; set; }
        public Guid VetID { get; set; }
        public DateTime Date { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime AutoSaveModiFiedDate { get; set; }
        public string Workstation { get; set; }
        public bool IsDisplayAlert { get; set; }
        public bool IsClientDisplayAlert { get; set; }

        /// <summary>
        /// When the chart locks (UTC); null while no lock is set.
        /// </summary>
        public DateTime? LockDate { get; set; }

        public List<AnestheticChartDetail> ChartDetails { get; set; }

        /// <summary>
        /// The time grid's saved rows, and the CRI drugs their CRI readings are of.
        /// </summary>
        public List<AnestheticChartTimeDetail> ChartTimeDetails { get; set; }
        public int CRI1ID { get; set; }
        public int CRI2ID { get; set; }

        #region View state, set by the list for display

        public string FormattedDate { get; set; }
        public string FormattedModifiedDate { get; set; }
        public Visibility IsExclamation { get; set; }
        public Visibility RecordLocked { get; set; }
        public Visibility RecordUnlocked { get; set; }
        public Visibility IsAdd { get; set; }
        public Visibility IsEdit { get; set; }
        public Visibility IsDelete { get; set; }
        public Visibility IsView { get; set; }
        public bool IsViewOnly { get; set; }

        #endregion
    }
}
