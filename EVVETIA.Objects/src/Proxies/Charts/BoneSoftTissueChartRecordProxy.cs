namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// One diagnosis or procedure of a bone and soft tissue chart, as its report lists it.
    /// </summary>
    public class BoneSoftTissueChartRecordProxy
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
