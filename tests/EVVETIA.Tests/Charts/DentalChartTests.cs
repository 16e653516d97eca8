using System.Collections.Generic;
using System.Linq;
using BusinessObjects.Model;
using BusinessObjects.Model.Chart;
using Xunit;

namespace EVVETIA.Tests.Charts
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
            Assert.Equal("3", grid.PALPPDDetails.Single(p => p.FieldType == PALPPDType.Buccal).Tooth101PAL);

            grid.PALPPDDetails.Single(p => p.FieldType == PALPPDType.Distal).Tooth305PPD = "4";
            chart.ToothDetails = grid;

            Assert.Equal(new[] { 101, 305 }, chart.DentalChartDetails.Select(d => d.Tooth));
            DentalChartDetail first = chart.DentalChartDetails[0];
            Assert.Equal("3", first.BuccalPAL);
            Assert.Equal(2, first.MobilityID);
            Assert.Equal("4", chart.DentalChartDetails[1].DistalPPD);
        }

        [Fact]
        public void ToothDetailsKeepsTeethWithOnlyADiagnosisAndIgnoresAGridWithoutRows()
        {
            var chart = new DentalChart { DentalChartDetails = new List<DentalChartDetail>() };
            DentalChartToothDetails grid = chart.ToothDetails;
            grid.OtherDetails.Single(o => o.FieldType == OtherDetailType.Diagnosis).Tooth410DiagProcDetails =
                new List<DentalChartDiagProcDetail> { new DentalChartDiagProcDetail() };
            chart.ToothDetails = grid;
            Assert.Equal(410, chart.DentalChartDetails.Single().Tooth);

            List<DentalChartDetail> kept = chart.DentalChartDetails;
            chart.ToothDetails = new DentalChartToothDetails { PALPPDDetails = new List<DentalChartPALPPDDetail>() };
            Assert.Same(kept, chart.DentalChartDetails);
        }

        [Fact]
        public void AnaestheticTimeRowIsValidOnceAReadingOrNoteIsEntered()
        {
            var row = new AnestheticChartTimeDetail();
            Assert.False(row.IsValid);
            Assert.Equal(string.Empty, row.Notes);

            row.NoteDetail = new NotesModel { Notes = "calm" };
            Assert.True(row.IsValid);
            Assert.True(new AnestheticChartTimeDetail { HeartRate = "90" }.IsValid);
        }
    }
}
