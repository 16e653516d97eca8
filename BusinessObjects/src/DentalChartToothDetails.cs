/*
 * Seeds the default layout of one tooth in a dental chart: a new DentalChartToothDetails holds
 * four probing-site entries and eight other-detail entries in a fixed order. Both lists are public
 * settable properties, so callers can replace or extend them after construction. System.Windows is
 * imported for the WPF Visibility value passed to each site entry.
 */
using System.Collections.Generic;
using System.Windows;
using BusinessObjects;
using BusinessObjects.Model;

namespace BusinessObjects.Model.Chart
{
    public class DentalChartToothDetails
    {
        public List<DentalChartPALPPDDetail> PALPPDDetails { get; set; }
        public List<DentalChartOtherDetail> OtherDetails { get; set; }

        /// <summary>
        /// The constructor seeds only Mesial, Buccal, Distal and Palatal, so PALPPDType.lingual and
        /// Broots get no entry here.
        /// </summary>
        public DentalChartToothDetails()
        {
            PALPPDDetails = new List<DentalChartPALPPDDetail>();
            // Mesial and Palatal pass empty strings where Buccal and Distal pass their PAL and PPD
            // labels and descriptions.
            PALPPDDetails.Add(new DentalChartPALPPDDetail("M", PALPPDType.Mesial, "mesial (towards midline of dental arch)", "", "",
                "M", "mesial (towards midline of dental arch)", "20,0,0,0", "M", Visibility.Visible, "Horizontal"));
            // The PAL (Left) attachment-loss label rides on the Buccal site entry.
            PALPPDDetails.Add(new DentalChartPALPPDDetail("B/LAB", PALPPDType.Buccal, "buccal or labial (towards cheek or lip)",
                "PAL (Left)", "clinical periodontal attachment loss measured in mm from the cementoenamel junction to the base of the pocket on probing",
                "B/LAB", "buccal or labial (towards cheek or lip)", "20,0,0,0", "B/LAB", Visibility.Visible, "Horizontal"));
            // The PPD (Right) probing-depth label rides on the Distal site entry.
            PALPPDDetails.Add(new DentalChartPALPPDDetail("D", PALPPDType.Distal, "distal (away from midline of dental arch)",
                "PPD (Right)", "clinical periodontal probing depth measured in mm from the free gingival margin to the base of pocket; may be greater than the actual pocket depth if there is a diseased epithelial attachment",
                "D", "distal (away from midline of dental arch)", "20,0,0,0", "D", Visibility.Visible, "Horizontal"));
            // This entry keeps the P code and palatal text in its first fields and supplies L with
            // lingual text as the second label.
            PALPPDDetails.Add(new DentalChartPALPPDDetail("P", PALPPDType.Palatal, "palatal or lingual (towards the palate in the maxilla or towards the tongue in the mandible)",
                "", "", "L", "lingual (towards tongue in mandible)", "20,0,0,0", "P", Visibility.Visible, "Horizontal"));

            OtherDetails = new List<DentalChartOtherDetail>();

            // The integer arguments run 1, 3, 4, 5, 6, 7, 8, 9, with no entry using 2.
            OtherDetails.Add(new DentalChartOtherDetail("GBI", OtherDetailType.Gingivalbleedingindex, 1));           
            OtherDetails.Add(new DentalChartOtherDetail("FE", OtherDetailType.FurcationExposure, 3));
            OtherDetails.Add(new DentalChartOtherDetail("Mobility", OtherDetailType.Mobility, 4));
            OtherDetails.Add(new DentalChartOtherDetail("GI", OtherDetailType.GingivitisIndex, 5));
            OtherDetails.Add(new DentalChartOtherDetail("PD", OtherDetailType.PeriodontalDisease, 6));
            OtherDetails.Add(new DentalChartOtherDetail("Diagnosis", OtherDetailType.Diagnosis, 7));
            OtherDetails.Add(new DentalChartOtherDetail("Procedure", OtherDetailType.Procedure, 8));
            OtherDetails.Add(new DentalChartOtherDetail("AL", OtherDetailType.AttachmentLoss, 9));
        }
    }
}
