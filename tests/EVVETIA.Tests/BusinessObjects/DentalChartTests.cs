using System.Collections.Generic;
using System.Linq;
using BusinessObjects.Model.Chart;
using Xunit;

namespace EVVETIA.Tests.BusinessObjects
{
    public class DentalChartTests
    {
        [Fact]
        public void ToothDetailsRoundTripKeepsOnlyTeethThatHoldData()
        {
            var chart = new DentalChart
            {
                DentalChartDetails = new List<DentalChartDetail>
                {
                    new DentalChartDetail { Tooth = 101, BuccalPAL = "3", MobilityID = 2 },
                    new DentalChartDetail { Tooth = 204 },
                    new DentalChartDetail { Tooth = 999, MesialPAL = "1" },
                },
            };

            DentalChartToothDetails grid = chart.ToothDetails;
            Assert.Equal("3", grid.PALPPDDetails.Single(p => p.FieldType == global::BusinessObjects.Model.PALPPDType.Buccal).Tooth101PAL);

            grid.PALPPDDetails.Single(p => p.FieldType == global::BusinessObjects.Model.PALPPDType.Distal).Tooth305PPD = "4";
            chart.ToothDetails = grid;

            Assert.Equal(new[] { 101, 305 }, chart.DentalChartDetails.Select(d => d.Tooth));
            DentalChartDetail first = chart.DentalChartDetails[0];
            Assert.Equal("3", first.BuccalPAL);
            Assert.Equal(2, first.MobilityID);
            Assert.Equal("4", chart.DentalChartDetails[1].DistalPPD);
        }
    }
}
