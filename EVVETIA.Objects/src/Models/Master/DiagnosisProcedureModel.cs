using EVVETIA.Objects.Constants;
using System;

namespace EVVETIA.Objects.Models.Master
{
    /// <summary>
    /// A diagnosis or procedure of the practice's master list: its abbreviation, its medical and
    /// plain-language descriptions, its category and the chart it belongs to.
    /// </summary>
    public class DiagnosisProcedureModel : BaseClass
    {
        public Guid ID { get; set; }

        public string Abbreviation { get; set; }

        public string DescriptionMedical { get; set; }

        public string DescriptionLayman { get; set; }

        public int CategoryID { get; set; }

        public string CategoryName { get; set; }

        /// <summary>
        /// A ChartType value.
        /// </summary>
        public int ChartTypeID { get; set; }

        public DiagnosisProcedureType Type { get; set; }

        public int TypeId { get; set; }

        public int DisplayOrder { get; set; }

        public int Priority { get; set; }

        /// <summary>
        /// When the entry was last changed.
        /// </summary>
        public DateTime ModifiedDate { get; set; }

        #region View state

        public bool IsChecked { get; set; }

        public bool IsSelected { get; set; }

        public bool Tempchecked { get; set; }

        #endregion
    }
}
