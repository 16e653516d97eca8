/*
 * One tooth's entry in a dental chart, linked to its chart by DentalChartID and identified by
 * Tooth. It holds PAL and PPD text for the mesial, buccal, distal and palatal surfaces, integer
 * IDs with codes and names for several indices, attachment-loss values as strings, and diagnosis
 * and procedure lists. DentalChart reads and writes these properties by name through reflection,
 * so their names are part of that mapping.
 */
namespace BusinessObjects.Model.Chart
{
    using System;
    using System.Collections.Generic;
    public class DentalChartDetail
    {
        public System.Guid ID { get; set; }

        public System.Guid DentalChartID { get; set; }

        /// <summary>
        /// Tooth number as listed in DentalChart.ToothMaster, e.g. 101 or 411; it selects the
        /// ToothNNN grid columns this row maps to.
        /// </summary>
        public int Tooth { get; set; }

        public string MesialPAL { get; set; }

        public string MesialPPD { get; set; }

        public string BuccalPAL { get; set; }

        public string BuccalPPD { get; set; }

        public string DistalPAL { get; set; }

        public string DistalPPD { get; set; }

        public string PalatalPAL { get; set; }

        public string PalatalPPD { get; set; }

        public int GingivalbleedingindexID { get; set; }

        public string GingivalbleedingindexCode { get; set; }

        public string GingivalbleedingindexName { get; set; }

        public int Gingivalbleedingindex2ID { get; set; }
        public string Gingivalbleedingindex2Code { get; set; }

        public string Gingivalbleedingindex2Name { get; set; }

        /// <summary>
        /// Held as text, unlike the other index IDs, and filled from the grid's ToothNNNValue
        /// column.
        /// </summary>
        public string AttachmentLossID { get; set; }

        public string AttachmentLossCode { get; set; }

        public string AttachmentLossName { get; set; }

        public string AttachmentLoss2ID { get; set; }

        public string AttachmentLoss2Code { get; set; }

        public string AttachmentLoss2Name { get; set; }

        public int FurcationExposureID { get; set; }

        public int MobilityID { get; set; }

        public int GingivitisIndexID { get; set; }

        public int PeriodontalDiseaseID { get; set; }

        public bool IsActive { get; set; }

        public bool IsDeleted { get; set; }

        public System.Guid CreatedBy { get; set; }

        public System.DateTime CreatedDate { get; set; }

        public System.Guid ModifiedBy { get; set; }

        public System.DateTime ModifiedDate { get; set; }

        public string FurcationExposureName { get; set; }
        public string FurcationExposureCode { get; set; }

        public string MobilityName { get; set; }
        public string MobilityCode { get; set; }

        public string GingivitisIndexName { get; set; }
        public string GingivitisIndexCode { get; set; }

        public string PeriodontalDiseaseName { get; set; }
        public string PeriodontalDiseaseCode { get; set; }

        public List<DentalChartDiagProcDetail> DiagnosisDetails { get; set; }
        public List<DentalChartDiagProcDetail> ProcedureDetails { get; set; }

        /// <summary>
        /// True when any surface PAL/PPD is non-empty, any index ID is above zero, or either the
        /// diagnosis or the procedure list has entries. Attachment-loss values, codes and names are
        /// not checked, so a row holding only those counts as empty, and the DentalChart
        /// ToothDetails setter drops it.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (!string.IsNullOrEmpty(this.MesialPAL)
                    || !string.IsNullOrEmpty(this.MesialPPD)

                    || !string.IsNullOrEmpty(this.BuccalPAL)
                    || !string.IsNullOrEmpty(this.BuccalPPD)

                    || !string.IsNullOrEmpty(this.DistalPAL)
                    || !string.IsNullOrEmpty(this.DistalPPD)

                    || !string.IsNullOrEmpty(this.PalatalPAL)
                    || !string.IsNullOrEmpty(this.PalatalPPD)

                    || this.FurcationExposureID > 0
                    || this.MobilityID > 0
                    || this.GingivitisIndexID > 0
                    || this.PeriodontalDiseaseID > 0
                    || this.GingivalbleedingindexID > 0
                    || this.Gingivalbleedingindex2ID > 0
                    || (this.DiagnosisDetails != null && this.DiagnosisDetails.Count > 0)
                    || (this.ProcedureDetails != null && this.ProcedureDetails.Count > 0)
                    )
                {
                    return true;
                }
                return false;
            }
        }
    }
}
