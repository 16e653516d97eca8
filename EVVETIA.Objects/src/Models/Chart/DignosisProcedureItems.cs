/*
 * Pairs one tooth number with its diagnosis and procedure text; it has no behavior.
 */
namespace EVVETIA.Objects.Models.Chart
{
    public class DignosisProcedureItems
    {
        public int Tooth { get; set; }
        public string Diagnosis { get; set; }
        public string Procedure { get; set; }
    }
}
