/*
 * Builds the fixed row definitions for the periodontal chart. Each instance gets its own new
 * lists: four surface rows of DentalChartPALPPDDetail and eight DentalChartOtherDetail entries, so
 * editing one instance's rows never touches another's. The rows carry labels and codes only; the
 * tooth readings are left for other code to fill.
 */
using System.Collections.Generic;

namespace EVVETIA.Objects.Models.Chart
{
    public class DentalChartToothDetails
    {
        public List<DentalChartPALPPDDetail> PALPPDDetails { get; set; }

        public List<DentalChartOtherDetail> OtherDetails { get; set; }

        /// <summary>
        /// Rows are added in the order Mesial, Buccal, Distal, Palatal, and the list keeps that
        /// order for anything that walks it by index.
        /// </summary>
        public DentalChartToothDetails()
        {
            PALPPDDetails = new List<DentalChartPALPPDDetail>();

            // Arguments map by position: "M" becomes FieldCode, "20,0,0,0" becomes FieldCode3, and
            // the second "M" becomes ToolTipTex, following the constructor's parameter order.
            PALPPDDetails.Add(new DentalChartPALPPDDetail("M", Constants.PALPPDType.Mesial,
                "Mesial (towards the midline of the dental arch)",
                "",
                "",
                "M",
                "Mesial (towards the midline of the dental arch)", "20,0,0,0",
                "M",
                System.Windows.Visibility.Visible,
                "Horizontal"));
            // Apart from Distal, the only row with Field2 values; it carries the PAL label and its
            // definition.
            PALPPDDetails.Add(new DentalChartPALPPDDetail("B/LAB", Constants.PALPPDType.Buccal,
                "Buccal or Labial (towards the cheek or lip)",
                "PAL (Left)",
                "Clinical periodontal attachment loss measured in mm from the cementoenamel junction to the base of the pocket on probing",
                "B/LAB",
                "Buccal or Labial (towards the cheek or lip)", "20,0,0,0",
                "B/LAB",
                System.Windows.Visibility.Visible,
                "Horizontal"));
            PALPPDDetails.Add(new DentalChartPALPPDDetail("D", Constants.PALPPDType.Distal,
                "Distal (away from the midline of the dental arch)",
                "PPD (Right)",
                "Clinical periodontal probing depth measured in mm from the free gingival margin to the base of pocket; may be greater than the actual pocket depth if there is a diseased epithelial attachment",
                "D",
                "Distal (away from the midline of the dental arch)", "20,0,0,0",
                "D",
                System.Windows.Visibility.Visible, "Horizontal"));
            // Unlike the other rows, the left code and text name the lingual surface, "L", while
            // FieldCode stays "P".
            PALPPDDetails.Add(new DentalChartPALPPDDetail("P", Constants.PALPPDType.Palatal,
                "Palatal (towards the palate in the maxilla)",
                "",
                "",
                "L",
                "Lingual (towards the tongue in mandible)", "20,0,0,0",
                "P",
                System.Windows.Visibility.Visible, "Horizontal"));
            // The third arguments are 1 to 8 with no repeats, but AL's 2 is added last. The list
            // order is therefore GBI, FE, Mobility, GI, PD, Diagnosis, Procedure, AL, so sort by
            // that value when numeric order is needed.
            OtherDetails = new List<DentalChartOtherDetail>();
            OtherDetails.Add(new DentalChartOtherDetail("GBI", Constants.OtherDetailType.Gingivalbleedingindex, 1));
            OtherDetails.Add(new DentalChartOtherDetail("FE", Constants.OtherDetailType.FurcationExposure, 3));
            OtherDetails.Add(new DentalChartOtherDetail("Mobility", Constants.OtherDetailType.Mobility, 4));
            OtherDetails.Add(new DentalChartOtherDetail("GI", Constants.OtherDetailType.GingivitisIndex, 5));
            OtherDetails.Add(new DentalChartOtherDetail("PD", Constants.OtherDetailType.PeriodontalDisease, 6));
            OtherDetails.Add(new DentalChartOtherDetail("Diagnosis", Constants.OtherDetailType.Diagnosis, 7));
            OtherDetails.Add(new DentalChartOtherDetail("Procedure", Constants.OtherDetailType.Procedure, 8));
            OtherDetails.Add(new DentalChartOtherDetail("AL", Constants.OtherDetailType.AttachmentLoss, 2));
        }
    }
}
