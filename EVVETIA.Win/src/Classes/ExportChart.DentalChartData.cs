/*
 * Builds the data for a dental chart export. It requests one chart by its id from the app chart
 * route, turns each part of the response into a named DataTable, and gathers all six tables into
 * one DataSet. Each table comes from a helper method in the same partial class. The tooth header
 * table is built last because it takes the finished other-detail table as input.
 */
using System;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models;
using System.Data;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        private static DataSet DentalChart(Guid chartId)
        {
             // Get Dental Chart Data
                dynamic jsonParms = new System.Dynamic.ExpandoObject();
                // The request parameters are a dynamic object that carries only the chart id.
                jsonParms.id = chartId;
                // The response is used directly as the parsed proxy, and its members such as
                // Dental, PALPPD and DentitionID feed the tables below.
                var response = APIHelper<DentalChartProxy>.GetJsonAsync(ServiceRouteData.App.Chart.GET_APP_DENTAL_CHART, SourceIdenfifier.Dental, jsonParms);

                DataSet ds = new DataSet();

                // Convert Dental Chart Master
                Objects.Models.Chart.DentalChart chartModel = new Objects.Models.Chart.DentalChart();
                DataTable dtDentalChart = ToDataTable(response.Dental);
                dtDentalChart.TableName = "Dental_Chart";
                ds.Tables.Add(dtDentalChart);

                ds.Tables["Dental_Chart"].Rows[0]["PatientName"].ToString();
                ds.Tables["Dental_Chart"].Rows[0]["ClientName"].ToString();
                ds.Tables["Dental_Chart"].Rows[0]["PracticeID"].ToString();
                ds.Tables["Dental_Chart"].Rows[0]["PatientID"].ToString();

                // Convert Dental Chart Detail
                DataTable dtPALPPDDetail = GetPALPPDDataTable(chartId, chartModel, response.PALPPD);
                dtPALPPDDetail.TableName = "Dental_Chart_PALPPD_Detail";
                ds.Tables.Add(dtPALPPDDetail);

                // Set other chart both master and detail
                DataTable dtOtherDetail = GetOtherDetailDataTable(chartId, chartModel, response.OtherDetailDiagnosis, response.OtherDetailProcedure, response.MasterOtherDetailDiagnosisProcedure);
                dtOtherDetail.TableName = "Dental_Chart_Other_Detail";
                ds.Tables.Add(dtOtherDetail);

                // Both the diagnosis and procedure lists go into the diagnosis description table,
                // while the next table gets only the procedures.
                DataTable tblDiagnosisDesc = GetDiagnosisProcedureDataTable(chartId, response.DentitionID, response.Diagnosis, response.Procedure);
                tblDiagnosisDesc.TableName = "Dental_Chart_Diagnosis_Desc";
                ds.Tables.Add(tblDiagnosisDesc);

                DataTable dtProcedureDesc = GetProcedureDataTable(chartId, response.DentitionID, response.Procedure);
                dtProcedureDesc.TableName = "Dental_Chart_Procedure_Desc";
                ds.Tables.Add(dtProcedureDesc);

                // This must run after the other-detail table is created, since that table is an
                // input here along with the dentition id and both lists.
                DataTable dtToothHeader = GetToothHeaderTable(dtOtherDetail, response.DentitionID, response.Diagnosis, response.Procedure);
                dtToothHeader.TableName = "Dental_Chart_Tooth_Header";
                ds.Tables.Add(dtToothHeader);

                return ds;
            
        }
    }
}
