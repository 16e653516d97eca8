using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Chart;
using Xunit;

namespace EVVETIA.Tests.Charts
{
    /// <summary>
    /// The dental chart screen reaches the rows of the tooth grid by DentalChartPDGrids position.
    /// </summary>
    public class DentalChartGridTests
    {
        [Fact]
        public void GridPositionsNameTheRowsTheChartWritesTo()
        {
            var grid = new DentalChartToothDetails();

            Assert.Equal(OtherDetailType.Gingivalbleedingindex, grid.OtherDetails[(int)DentalChartPDGrids.GBIRuler].FieldType);
            Assert.Equal(OtherDetailType.FurcationExposure, grid.OtherDetails[(int)DentalChartPDGrids.Fe].FieldType);
            Assert.Equal(OtherDetailType.Mobility, grid.OtherDetails[(int)DentalChartPDGrids.Mobility].FieldType);
            Assert.Equal(OtherDetailType.PeriodontalDisease, grid.OtherDetails[(int)DentalChartPDGrids.PD].FieldType);
            Assert.Equal(OtherDetailType.Diagnosis, grid.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].FieldType);
            Assert.Equal(OtherDetailType.Procedure, grid.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].FieldType);
            Assert.Equal(OtherDetailType.AttachmentLoss, grid.OtherDetails[(int)DentalChartPDGrids.AddDetails].FieldType);
        }
    }
}
