namespace EVVETIA.Win.ReportModels
{
    /// <summary>
    /// What the dental chart report is opened on: a dental chart of a patient.
    /// </summary>
    public interface IDentalChartRpt
    {
    }
}
