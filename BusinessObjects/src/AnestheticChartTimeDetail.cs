/*
 * Holds one timed reading row of an anesthetic chart: inhalant percentage, temperature, two CRI
 * values, blood pressures, heart and respiration rates, ETCO2 and SpO2. The readings are kept as
 * strings, with separate integer properties alongside some of them. The notes text is not stored
 * on the row. It is read through the attached NotesModel, and IsValid uses both the readings and
 * that notes text to decide whether the row holds any data.
 */
namespace BusinessObjects.Model.Chart
{
    using System;

    public class AnestheticChartTimeDetail
    {
        public System.Guid ID
        {
            get; set;
        }
        public System.Guid ChartID
        {
            get; set;
        }
        public System.DateTime Time
        {
            get; set;
        }
        /// <summary>
        /// The readings are free strings, so null, empty and non-numeric text are all accepted
        /// without checks.
        /// </summary>
        public string InhalantPercentage
        {
            get; set;
        }
        public string Temperature
        {
            get; set;
        }
        public string CRI1Value
        {
            get; set;
        }
        public string CRI2Value
        {
            get; set;
        }
        public string SystolicBP
        {
            get; set;
        }
        public string MeanBP
        {
            get; set;
        }
        public string DiastolicBP
        {
            get; set;
        }
        public string HeartRate
        {
            get; set;
        }
        public string RespRate
        {
            get; set;
        }
        public string ETCO2
        {
            get; set;
        }
        public string SPO2
        {
            get; set;
        }
        /// <summary>
        /// This property is read-only and derived. It yields the attached NoteDetail's Notes, or an
        /// empty string when no NoteDetail is set. To change it, set or modify NoteDetail.
        /// </summary>
        public string Notes
        {
            get
            {
                if (this.NoteDetail != null)
                {
                    return this.NoteDetail.Notes;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// NoteID and NoteDetail are separate. Nothing in this class keeps NoteID matching the
        /// attached NoteDetail.
        /// </summary>
        public System.Guid NoteID
        {
            get; set;
        }
        public bool IsActive
        {
            get; set;
        }
        public bool IsDeleted
        {
            get; set;
        }
        public System.Guid CreatedBy
        {
            get; set;
        }
        public System.DateTime CreatedDate
        {
            get; set;
        }
        public System.Guid ModifiedBy
        {
            get; set;
        }
        public System.DateTime ModifiedDate
        {
            get; set;
        }
        public NotesModel NoteDetail
        {
            get; set;
        }

        /// <summary>
        /// To identify whether the record is ready for saving
        /// </summary>
        public bool IsValid
        {
            // True as soon as any single reading or the notes text is non-empty. For example, with
            // every field null except HeartRate = "80", the result is true. A whitespace-only
            // value such as " " also counts, because IsNullOrEmpty does not trim.
            get
            {
                return
                    !string.IsNullOrEmpty(this.InhalantPercentage)
                    || !string.IsNullOrEmpty(this.Temperature)
                    || !string.IsNullOrEmpty(this.CRI1Value)
                    || !string.IsNullOrEmpty(this.CRI2Value)
                    || !string.IsNullOrEmpty(this.SystolicBP)
                    || !string.IsNullOrEmpty(this.MeanBP)
                    || !string.IsNullOrEmpty(this.DiastolicBP)
                    || !string.IsNullOrEmpty(this.HeartRate)
                    || !string.IsNullOrEmpty(this.RespRate)
                    || !string.IsNullOrEmpty(this.ETCO2)
                    || !string.IsNullOrEmpty(this.SPO2)
                    || !string.IsNullOrEmpty(this.Notes);
            }
        }

        /// <summary>
        /// These integer properties are independent of their string counterparts. Nothing here
        /// parses the strings into them, and they default to 0, so 0 can mean either unset or a
        /// real zero.
        /// </summary>
        public int SystolicBPInt
        {
            get; set;
        }
        public int MeanBPInt
        {
            get; set;
        }
        public int DiastolicBPInt
        {
            get; set;
        }
        public int HeartRateInt
        {
            get; set;
        }
        public int RespRateInt
        {
            get; set;
        }
        public int ETCO2Int
        {
            get; set;
        }
        public int SPO2Int
        {
            get; set;
        }
    }
}
