namespace BusinessObjects.Model.Master
{
    /// <summary>
    /// A diagnosis or procedure of the practice's master list, as picked on a dental chart.
    /// </summary>
    public class DiagnosisProcedureModel
    {
    }
}
