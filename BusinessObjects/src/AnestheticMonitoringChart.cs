/*
 * Holds one anesthetic monitoring chart: the header fields, the drug rows (AnestheticChartDetail)
 * and the timed-reading rows. Equals(object) passes to the typed Equals, which pairs drug rows by
 * ID, checks each pair with AnestheticChartDetail's content-only Equals, and then compares a
 * chosen set of header fields. GetHashCode uses only PatientID and Date. The typed Equals requires
 * both of those to match, so charts that compare equal also hash alike. FormattedDate reads
 * DateFormat on every access, so DateFormat should be set before a view binds to it.
 */
namespace BusinessObjects.Model.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Header record for an anesthetic monitoring chart. It holds patient, client and staff
    /// details, induction and pre-medication entries, and the drug and timed-reading rows.
    /// </summary>
    public class AnestheticMonitoringChart : BaseClass
    {
        /// <summary>
        /// ID is not compared in Equals. Two charts with different IDs but the same compared
        /// content count as equal.
        /// </summary>
        public System.Guid ID
        {
            get; set;
        }
        public System.Guid PracticeID
        {
            get; set;
        }
        public System.Guid PatientID
        {
            get; set;
        }
        public System.Guid VetID
        {
            get; set;
        }
        public System.Guid ReferringVet
        {
            get; set;
        }
        public System.Guid AnesthetistUserID
        {
            get; set;
        }

        #region Props to store Name associated with IDs:Start

        /// <summary>
        /// Display names for the IDs above. They are not part of equality.
        /// </summary>
        public string VetName
        {
            get; set;
        }
        public string AnesthetistName
        {
            get; set;
        }
        public string PracticeName
        {
            get; set;
        }

        #endregion

        #region Patient Details Props
        public string PatientWeight
        {
            get; set;
        }
        public string PatientName
        {
            get; set;
        }
        public string PatientCode
        {
            get; set;
        }
        public string ClientName
        {
            get; set;
        }
        public System.Guid ClientID
        {
            get; set;
        }
        public string Species
        {
            get; set;
        }
        public string Breed
        {
            get; set;
        }
        public string Color
        {
            get; set;
        }
        public string Sex
        {
            get; set;
        }
        /// <summary>
        /// Not nullable, so an unset birth date reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DOB
        {
            get; set;
        }
        #endregion

        /// <summary>
        /// Feeds FormattedDate, GetHashCode and Equals. DateTime == compares ticks only, so two
        /// values that differ only in Kind still compare equal.
        /// </summary>
        public System.DateTime Date
        {
            get; set;
        }

        #region Props to store Guid of associated Names:Start

        /// <summary>
        /// Equals compares the numeric InhalantID and CircuitID, not InhalantName or CircuitName.
        /// Changing only the display names leaves two charts equal.
        /// </summary>
        public int InhalantID
        {
            get; set;
        }
        public string ETTubeSize
        {
            get; set;
        }
        public int CircuitID
        {
            get; set;
        }
       
        /// <summary>
        /// PracticeUOM and TemperatureUOM are not compared in Equals.
        /// </summary>
        public string PracticeUOM
        {
            get; set;
        }
        public string TemperatureUOM
        {
            get; set;
        }
        public string CRI1
        {
            get; set;
        }
        public string CRI2
        {
            get; set;
        }

        #endregion

        public string InhalantName
        {
            get; set;
        }
        public string CircuitName
        {
            get; set;
        }
        public string PreanestheticNotes
        {
            get; set;
        }
        public int ASACategoryID
        {
            get; set;
        }
        /// <summary>
        /// Only ASACategoryID takes part in Equals. ASACategoryCode can differ between two equal
        /// charts.
        /// </summary>
        public int ASACategoryCode
        {
            get; set;
        }
        /// <summary>
        /// Pattern read by FormattedDate. It is not compared in Equals.
        /// </summary>
        public string DateFormat
        {
            get; set;
        }
        public string IDCode
        {
            get; set;
        }
        public string SedationValueCode
        {
            get; set;
        }
        public string CatheterLocationCode
        {
            get; set;
        }
        public string CatheterLocationCode2
        {
            get; set;
        }
        public string FluidTherapy
        {
            get; set;
        }
        public string LocalAnesthesia1
        {
            get; set;
        }
        public string LocalAnesthesia2
        {
            get; set;
        }
        /// <summary>
        /// Equals compares this integer. SedationValueCode is not compared.
        /// </summary>
        public int SedationValue
        {
            get; set;
        }
        public string CatheterGauge
        {
            get; set;
        }
        public int CatheterLocationID
        {
            get; set;
        }

        public string CatheterGauge2
        {
            get; set;
        }
        public int CatheterLocationID2
        {
            get; set;
        }
        public string BloodVessel
        {
            get; set;
        }
        public string BloodVessel2
        {
            get; set;
        }
        public string OxygenRate
        {
            get; set;
        }
        public string TidalVolume
        {
            get; set;
        }
        public string Rate
        {
            get; set;
        }
        public string IER
        {
            get; set;
        }
        /// <summary>
        /// PreMedicationTime and InductionTime are DateTime values compared in Equals. The numbered
        /// PreMedicationTime1 to PreMedicationTime6 strings are not compared.
        /// </summary>
        public System.DateTime PreMedicationTime
        {
            get; set;
        }
        public System.DateTime InductionTime
        {
            get; set;
        }

        #region Pre Medication Details
        public string PreMedication1
        {
            get; set;
        }
        public string PreMedication2
        {
            get; set;
        }
        public string PreMedication3
        {
            get; set;
        }
        public string PreMedication4
        {
            get; set;
        }
        public string PreMedication5
        {
            get; set;
        }
        public string PreMedication6
        {
            get; set;
        }

        public string PreMedicationTime1
        {
            get; set;
        }
        public string PreMedicationTime2
        {
            get; set;
        }
        public string PreMedicationTime3
        {
            get; set;
        }
        public string PreMedicationTime4
        {
            get; set;
        }
        public string PreMedicationTime5
        {
            get; set;
        }
        public string PreMedicationTime6
        {
            get; set;
        }
        #endregion

        #region Induction Details
        public string Induction1
        {
            get; set;
        }
        public string Induction2
        {
            get; set;
        }
        public string Induction3
        {
            get; set;
        }

        #endregion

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
        public bool IsActive
        {
            get; set;
        }
        public bool IsDeleted
        {
            get; set;
        }
        public int CRI1ID
        {
            get; set;
        }
        public int CRI2ID
        {
            get; set;
        }

        #region View Level Props
        /// <summary>
        /// Formats Date with DateFormat. A null or empty DateFormat gives the general date/time
        /// format. An invalid pattern throws FormatException.
        /// </summary>
        public string FormattedDate
        {
            get
            {
                // No format provider is passed, so the current culture applies. A "/" in the
                // pattern becomes that culture's date separator, whereas
                // EVVETIAHelper.GetFormattedDate uses the invariant culture.
                return Date.ToString(this.DateFormat);
            }
        }

        /// <summary>
        /// WPF Visibility used directly by the view to show or hide the edit and delete actions.
        /// </summary>
        public Visibility IsEditDeletePermision { get; set; }
        #endregion

        #region Associated Lists

        /// <summary>
        /// Must be non-null on both charts for Equals ever to return true. Two empty lists pass the
        /// row checks and leave the result to the header fields.
        /// </summary>
        public List<AnestheticChartDetail> ChartDetails { get; set; }
        public List<AnestheticChartTimeDetail> ChartTimeDetails { get; set; }

        /// <summary>
        /// Compared with ordinal string ==, so null and empty count as different, and so does a
        /// difference in case.
        /// </summary>
        public string Procedure { get; set; }

        #endregion

        #region IEquatable<AnestheticMonitoringChart> Members

        /// <summary>
        /// Any null or non-chart argument is unequal. Everything else goes to the typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var anestheticMonitoringChart = obj as AnestheticMonitoringChart;
            if (anestheticMonitoringChart == null)
            {
                return false;
            }
            // The argument's static type selects the virtual typed overload, so a subclass that
            // overrides it also changes this path.
            return Equals(anestheticMonitoringChart);
        }

        public override int GetHashCode()
        {
            // Hashes of PatientID and Date are combined with XOR. If either changes while the
            // chart is a key in a hashed collection, lookups no longer find it.
            return PatientID.GetHashCode() ^ Date.GetHashCode();
        }

        /// <summary>
        /// Change detection before saving. If either side's ChartDetails is null, the charts are
        /// unequal, even when both are null. Unequal counts also make them unequal.
        /// </summary>
        public virtual bool Equals(AnestheticMonitoringChart obj)
        {
            // The count check is what rejects extra rows on obj, because the loop below only looks
            // up this chart's rows. Example: 2 rows here and 3 on obj return false before any
            // lookup.
            if (obj == null || this.ChartDetails == null || obj.ChartDetails == null || this.ChartDetails.Count != obj.ChartDetails.Count)
            {
                return false;
            }
            // Drug rows are paired by ID, so list order does not matter. If a row has no partner
            // with the same ID, FirstOrDefault returns null and the charts compare unequal.
            foreach (var chartDetail in this.ChartDetails)
            {
                // When obj holds several rows with the same ID, only the first of them is used as
                // the partner.
                var tempChartDetil = obj.ChartDetails.FirstOrDefault(a => a.ID == chartDetail.ID);
                // tempChartDetil is typed AnestheticChartDetail, so the typed overload runs and
                // compares drug, dose, route id, type and unit id. A null partner fails its null
                // check.
                if (!chartDetail.Equals(tempChartDetil))
                {
                    return false;
                }
            }
            // Only these header fields take part. ChartTimeDetails, the display names, the patient
            // and client details, ReferringVet, the pre-medication and induction entries, the CRI
            // fields and the audit fields are not compared. Edits confined to those leave the
            // charts equal.
            return PracticeID == obj.PracticeID && PatientID == obj.PatientID
                  && VetID == obj.VetID && AnesthetistUserID == obj.AnesthetistUserID && Date == obj.Date
                  && InhalantID == obj.InhalantID && ETTubeSize == obj.ETTubeSize && CircuitID == obj.CircuitID
                  && FluidTherapy == obj.FluidTherapy && LocalAnesthesia1 == obj.LocalAnesthesia1
                  && LocalAnesthesia2 == obj.LocalAnesthesia2 && SedationValue == obj.SedationValue
                  && CatheterGauge == obj.CatheterGauge && CatheterGauge2 == obj.CatheterGauge2
                  && CatheterLocationID == obj.CatheterLocationID && CatheterLocationID2 == obj.CatheterLocationID2
                  && OxygenRate == obj.OxygenRate && TidalVolume == obj.TidalVolume && Rate == obj.Rate
                  && IER == obj.IER && PreMedicationTime == obj.PreMedicationTime
                  && InductionTime == obj.InductionTime && BloodVessel == obj.BloodVessel && BloodVessel2 == obj.BloodVessel2
                  && Procedure == obj.Procedure
                  && PreanestheticNotes == obj.PreanestheticNotes && ASACategoryID == obj.ASACategoryID;
        }
        #endregion
    }
}
