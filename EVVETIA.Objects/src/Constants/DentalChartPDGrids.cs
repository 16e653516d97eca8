namespace EVVETIA.Objects.Constants
{
    /// <summary>
    /// Positions of the rows in a dental chart's extra details (DentalChartToothDetails.OtherDetails),
    /// in the order that list is built: GBI, FE, Mobility, GI, PD, Diagnosis, Procedure, AL.
    /// The chart screen indexes the list with these values.
    /// </summary>
    public enum DentalChartPDGrids
    {
        /// <summary>
        /// The gingival bleeding index (GBI) row.
        /// </summary>
        GBIRuler = 0,
        /// <summary>
        /// The furcation exposure (FE) row.
        /// </summary>
        Fe = 1,
        /// <summary>
        /// The mobility row.
        /// </summary>
        Mobility = 2,
        /// <summary>
        /// The gingivitis index (GI) row.
        /// </summary>
        GI = 3,
        /// <summary>
        /// The periodontal disease (PD) row.
        /// </summary>
        PD = 4,
        /// <summary>
        /// The row that holds each tooth's diagnoses.
        /// </summary>
        PlaqueIndex = 5,
        /// <summary>
        /// The row that holds each tooth's procedures.
        /// </summary>
        PlaqueScore = 6,
        /// <summary>
        /// The attachment loss (AL) row, added last.
        /// </summary>
        AddDetails = 7
    }
}
