/*
 * Builds a DataSet for exporting a bone and soft tissue chart: the chart record is fetched from
 * the API by id, and its main, diagnosis and procedure parts become named tables. A separate
 * helper downloads one chart image file through the shared resource downloader.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Win.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Data;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        private static DataSet BoneSoftTissueChart(Guid recordId)
        {
            dynamic apiValues = new System.Dynamic.ExpandoObject();
            apiValues.id = recordId;
            var boneSoftTissueChart = APIHelper<BoneSoftTissueChartProxy>.GetJsonAsync(ServiceRouteData.App.Chart.GET_APP_BONE_SOFT_TISSUE_CHART, SourceIdenfifier.APP, apiValues);


            var res = new DataTable();
            var procRes = new DataTable();
            DataTable boneSoft = ToDataTable(boneSoftTissueChart.BoneSoftTissue);

            // When the API returns no diagnosis or procedure list, the empty tables created above
            // are still named and added, so the DataSet holds three tables.
            if (boneSoftTissueChart.Diagnosis != null)
                res = ToDataTable(boneSoftTissueChart.Diagnosis);

            if (boneSoftTissueChart.Procedure != null)
                procRes = ToDataTable(boneSoftTissueChart.Procedure);

            DataSet dsCharting = new DataSet();
            boneSoft.TableName = ("Bone_Soft_Tissue_Chart");
            dsCharting.Tables.Add(boneSoft);

            // Reads the first chart row, so an empty main table makes this throw before the other
            // tables are added.
            var speciesName = Convert.ToInt32(dsCharting.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["SpeciesID"]);
            var dentitionID = Convert.ToInt32(dsCharting.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["DentitionID"]);

            // No value is set for LogoPath in this method.
            dsCharting.Tables["Bone_Soft_Tissue_Chart"].Columns.Add("LogoPath", typeof(string));

            res.TableName = ("Bone_Soft_Tissue_Chart_Diagnosis");
            dsCharting.Tables.Add(res);

            procRes.TableName = ("Bone_Soft_Tissue_Chart_Procedures");
            dsCharting.Tables.Add(procRes);

            return dsCharting;
        }

        private static void ImageDownloadFromServer(Guid chartFileId, string patientId, string chartId)
        {
            // Wraps the single id in a list, tagged with the BoneSoftTissue note type name.
            CommonResource.DownloadFiles(new List<Guid> { chartFileId }, NoteType.BoneSoftTissue.ToString(), patientId, chartId, false, false);
        }
    }
}
