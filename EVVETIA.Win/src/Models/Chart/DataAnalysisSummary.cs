namespace EVVETIA.Win.Models.Chart
{
    /// <summary>
    /// One row of the data analysis summary (_DataAnalysis): for an abbreviation, how many teeth,
    /// charts and patients have it, and the charts and patients as a share (%) of all those found.
    /// </summary>
    public class DataAnalysisSummary
    {
        public string Abbreviation { get; set; }
        public int ToothCount { get; set; }
        public int ChartCount { get; set; }
        public double PerChart { get; set; }
        public int PatientCount { get; set; }
        public double PerPatient { get; set; }
    }
}
