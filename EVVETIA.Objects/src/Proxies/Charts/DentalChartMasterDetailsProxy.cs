namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// The coded other-detail values of one tooth of a dental chart (furcation, mobility, gingivitis,
    /// periodontal disease, bleeding and attachment loss), as the chart service returns them.
    /// </summary>
    public class DentalChartMasterDetailsProxy
    {
        public int Tooth { get; set; }
        public string FECode { get; set; }
        public string MobilityCode { get; set; }
        public string GICode { get; set; }
        public string PDCode { get; set; }
        public string GBICode { get; set; }
        public string GBICode2 { get; set; }
        public string ALCode { get; set; }
        public string ALCode2 { get; set; }
    }
}
