/*
 * Builds a DataSet of dental chart data for one chart id, fetched through APIHelper from the app
 * chart route. The first Dental record supplies the history note kept in pHistoryNotes and a
 * DentalChart entity that is passed to the detail-table builders. Each helper returns a DataTable
 * that is renamed and added in turn. The tooth header table is derived from the other-detail table
 * built before it.
 */
using System;
using System.Data;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Extensions;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Win.ViewModels.Base.Interface;
using BusinessObjects;
using Microsoft.Reporting.WinForms;
using Telerik.Windows;
using Telerik.Windows.Media.Imaging;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Reports
{
    /// <summary>
    /// Interaction logic for _DentalChartReport.xaml
    /// </summary>
    public partial class _DentalChartReport : UserControl, IGenericView
    {
        DataSet DentalChart(Guid chartId)
        {
            // The route parameters travel as a dynamic object whose single property, id, carries
            // the chart id.
            dynamic param = new ExpandoObject();
            param.id = chartId;

            var result = APIHelper<DentalChartProxy>
                    .GetJsonAsync(ServiceRouteData.App.Chart.GET_APP_DENTAL_CHART, SourceIdenfifier.Patient, param);

            DataSet dsDentalChart = new DataSet();
            DentalChart entity = new DentalChart();
            // Rows are read at index zero below, so an empty Dental list makes this method throw.
            DataTable chart = ToDataTable(result.Dental);
            chart.TableName = "Dental_Chart";
            dsDentalChart.Tables.Add(chart);

            string patientName = dsDentalChart.Tables["Dental_Chart"].Rows[0]["PatientName"].ToString();
            string clientName = dsDentalChart.Tables["Dental_Chart"].Rows[0]["ClientName"].ToString();
            string practiceID = dsDentalChart.Tables["Dental_Chart"].Rows[0]["PracticeID"].ToString();
            string patientID = dsDentalChart.Tables["Dental_Chart"].Rows[0]["PatientID"].ToString();

            pHistoryNotes = string.Empty;
            // Convert.ToString turns a DBNull note into an empty string.
            pHistoryNotes = Convert.ToString(dsDentalChart.Tables["Dental_Chart"].Rows[0]["Note"]);
            // Only these three values come from the first record, and the entity feeds only the
            // PALPPD and other-detail builders.
            entity.CreatedDate = result.Dental[0].CreatedDate;
            entity.DentitionID = result.Dental[0].DentitionID;
            entity.SpeciesID = result.Dental[0].SpeciesID;

            DataTable palppd = GetPALPPDDataTable(chartId, entity, result.PALPPD);
            palppd.TableName = "Dental_Chart_PALPPD_Detail";
            dsDentalChart.Tables.Add(palppd);

            DataTable otherDetail = GetOtherDetailDataTable(chartId, entity, result.OtherDetailDiagnosis,
                result.OtherDetailProcedure, result.MasterOtherDetailDiagnosisProcedure);
            otherDetail.TableName = "Dental_Chart_Other_Detail";
            dsDentalChart.Tables.Add(otherDetail);

            DataTable diagnosis = GetDiagnosisProcedureDataTable(chartId, result.DentitionID, result.Diagnosis,
                result.Procedure);
            diagnosis.TableName = "Dental_Chart_Diagnosis_Desc";
            dsDentalChart.Tables.Add(diagnosis);

            DataTable procedure = GetProcedureDataTable(chartId, result.DentitionID, result.Procedure);
            procedure.TableName = "Dental_Chart_Procedure_Desc";
            dsDentalChart.Tables.Add(procedure);

            // This must run after the other-detail table is built, because that table is one of
            // its inputs.
            DataTable dt = GetToothHeaderTable(otherDetail,
                result.DentitionID,
                result.Diagnosis, result.Procedure);
            dt.TableName = "Dental_Chart_Tooth_Header";
            dsDentalChart.Tables.Add(dt);

            // The set holds five tables, each found by the name assigned above.
            return dsDentalChart;
        }
    }
}
