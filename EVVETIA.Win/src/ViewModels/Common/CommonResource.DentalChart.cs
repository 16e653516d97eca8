using EVVETIA.Objects.Models;

namespace EVVETIA.Win.ViewModels.Common
{
    /// <summary>
    /// The score lists of the dental chart's plaque and calculus indices.
    /// </summary>
    public static partial class CommonResource
    {
        /// <summary>
        /// Ids the plaque index scores are stored under (DentalChart.PlaqueIndexID, PlaqueIndexID2).
        /// </summary>
        public const int PlaqueIndex0 = 270, PlaqueIndex1 = 271, PlaqueIndex2 = 272, PlaqueIndex3 = 273, PlaqueIndexBlank = 274;

        /// <summary>
        /// Ids the calculus index scores are stored under (DentalChart.CalculusIndexID, CalculusIndexID2).
        /// </summary>
        public const int CalculusIndex0 = 280, CalculusIndex1 = 281, CalculusIndex2 = 282, CalculusIndex3 = 283, CalculusIndexBlank = 284;

        public static ListCommonIdModel BindDropdownWithCodePI(ref ListCommonIdModel list)
        {
            list = new ListCommonIdModel();
            list.Add(new CommonIdModel() { Name = "0", ID = PlaqueIndex0, Text = "No observable plaque" });
            list.Add(new CommonIdModel() { Name = "1", ID = PlaqueIndex1, Text = "Scattered plaque covering less than one third of the buccal tooth surface" });
            list.Add(new CommonIdModel() { Name = "2", ID = PlaqueIndex2, Text = "Plaque covering between one and two thirds of the buccal tooth surface" });
            list.Add(new CommonIdModel() { Name = "3", ID = PlaqueIndex3, Text = "Plaque covering more than two thirds of the buccal tooth surface" });
            // As in the other periodontal lists, the empty-Name "Blank" entry clears the score.
            list.Add(new CommonIdModel() { Name = "", ID = PlaqueIndexBlank, Text = "Blank" });
            return list;
        }

        public static ListCommonIdModel BindDropdownWithCodeCI(ref ListCommonIdModel list)
        {
            list = new ListCommonIdModel();
            list.Add(new CommonIdModel() { Name = "0", ID = CalculusIndex0, Text = "No observable calculus" });
            list.Add(new CommonIdModel() { Name = "1", ID = CalculusIndex1, Text = "Scattered calculus covering less than one third of the buccal tooth surface" });
            list.Add(new CommonIdModel() { Name = "2", ID = CalculusIndex2, Text = "Calculus covering between one and two thirds of the buccal tooth surface with minimal subgingival deposition" });
            list.Add(new CommonIdModel() { Name = "3", ID = CalculusIndex3, Text = "Calculus covering more than two thirds of the buccal tooth surface and extending subgingivally" });
            list.Add(new CommonIdModel() { Name = "", ID = CalculusIndexBlank, Text = "Blank" });
            return list;
        }
    }
}
