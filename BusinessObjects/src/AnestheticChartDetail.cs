/*
 * Holds one drug line of an anesthetic chart: drug, dose, dose unit, route and entry type, plus
 * audit fields. Equality and hashing consider only the five clinical values Drug, Dose, RouteID,
 * Type and DoseUOMID. ID, ChartID, the unit and route display names, DisplayString and the audit
 * fields are ignored, so two rows with different IDs but the same drug, dose, route, type and unit
 * are treated as equal by hash-based collections and by Distinct.
 */
namespace BusinessObjects.Model.Chart
{
    using System;

    public class AnestheticChartDetail
    {
        public System.Guid ID
        {
            get; set;
        }
        public System.Guid ChartID
        {
            get; set;
        }
        public string Drug
        {
            get; set;
        }
        public string Dose
        {
            get; set;
        }
        public int DoseUOMID
        {
            get; set;
        }
        public string DoseUOM
        {
            get; set;
        }
        public int RouteID
        {
            get; set;
        }
        public string Route
        {
            get; set;
        }
        public AnestheticChartDetailType Type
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
        public string DisplayString
        {
            get; set;
        }

        #region IEquatable<AnestheticChartDetail> Members

        /// <summary>
        /// Returns false for null or for any object that is not an AnestheticChartDetail or a
        /// subclass of it, then defers to the typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var anestheticChartDetail = obj as AnestheticChartDetail;
            if (anestheticChartDetail == null)
            {
                return false;
            }
            return Equals(anestheticChartDetail);
        }

        /// <summary>
        /// Mixes the same five fields that the typed Equals compares, so equal details always hash
        /// alike. Any field added to one method must be added to the other. A null string
        /// contributes 0, and unchecked lets the multiply-by-31 chain wrap on overflow instead of
        /// throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (Drug == null ? 0 : Drug.GetHashCode());
                hash = hash * 31 + (Dose == null ? 0 : Dose.GetHashCode());
                hash = hash * 31 + RouteID;
                hash = hash * 31 + Type.GetHashCode();
                hash = hash * 31 + DoseUOMID;
                return hash;
            }
        }

        /// <summary>
        /// String fields are compared with ==, which is ordinal and case-sensitive, so "5" and
        /// "5.0", or "Propofol" and "propofol", differ. Two null Drug values count as equal.
        /// </summary>
        public virtual bool Equals(AnestheticChartDetail obj)
        {
            return obj != null && Drug == obj.Drug
                && Dose == obj.Dose && RouteID == obj.RouteID
                && Type == obj.Type && DoseUOMID == obj.DoseUOMID;
        }
        #endregion
    }
}
