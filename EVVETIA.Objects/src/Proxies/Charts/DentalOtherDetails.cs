namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// One diagnosis or procedure recorded against a tooth of a dental chart, by its abbreviation.
    /// </summary>
    public class DentalOtherDetails
    {
        public int Tooth { get; set; }
        public string Abbreviation { get; set; }
    }
}
