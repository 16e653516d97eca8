namespace EVVETIA.Objects.Proxies.Charts
{
    /// <summary>
    /// The PAL and PPD readings of one tooth of a dental chart, as the chart service returns them.
    /// </summary>
    public class DentalChartDetailsProxy
    {
        public int Tooth { get; set; }
        public string MesialPAL { get; set; }
        public string MesialPPD { get; set; }
        public string BuccalPAL { get; set; }
        public string BuccalPPD { get; set; }
        public string DistalPAL { get; set; }
        public string DistalPPD { get; set; }
        public string PalatalPAL { get; set; }
        public string PalatalPPD { get; set; }
    }
}
