using System;

namespace EVVETIA.Objects.Models.Chart
{
    /// <summary>
    /// The readings of an anaesthetic monitoring chart at one point in time.
    /// </summary>
    public class AnestheticChartTimeDetail
    {
        public Guid ID { get; set; }

        public Guid ChartID { get; set; }

        public DateTime Time { get; set; }

        // The readings as typed; one not taken is empty.
        public string InhalantPercentage { get; set; }
        public string Oxygen { get; set; }
        public string Temperature { get; set; }
        public string SystolicBP { get; set; }
        public string MeanBP { get; set; }
        public string DiastolicBP { get; set; }
        public string HeartRate { get; set; }
        public string RespRate { get; set; }
        public string ETCO2 { get; set; }
        public string SPO2 { get; set; }
        public string CRI1Value { get; set; }
        public string CRI2Value { get; set; }
    }
}
