/*
 * Builds the occlusal dental chart export as a DataSet. The chart is fetched from the app service
 * by id, its dental data becomes one table, and its diagnosis and procedure lists become
 * one-column description tables. When the dentition is not permanent, a leading 1–4 in each code
 * is shifted to 5–8 before it is stored, while permanent codes pass through unchanged. The three
 * tables are named after they are built and returned together.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Charts;
using BusinessObjects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Security.Cryptography;
using System.Windows.Markup;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        static DataSet OcclusalDentalChart(Guid chartId)
        {
            // The request parameters go in an ExpandoObject, so the helper receives a property
            // named id that carries the chart's Guid.
            dynamic param = new ExpandoObject();
            param.id = chartId;

            var chartData = APIHelper<OcclusalDentalChartProxy>.GetJsonAsync(
                ServiceRouteData.App.Chart.GET_APP_OCCLUSAL_DENTAL_CHART,
                SourceIdenfifier.Proxy,
                param);

            // Both description tables start empty, so the returned set holds three tables even
            // when the chart has no diagnosis or procedure list. The names below are set whichever
            // branch ran.
            DataTable diagnosis = new DataTable();
            DataTable procedure = new DataTable();

            DataTable dataTable = ToDataTable(chartData.Dental);

            if (chartData.Diagnosis != null)
            {
                // This table is built only when a diagnosis list exists, and it is given both the
                // diagnosis and the procedure lists.
                diagnosis = GetDiagnosisProcedureDataTable(chartId, chartData.DentitionID, chartData.Diagnosis, chartData.Procedure);
            }

            if (chartData.Procedure != null)
            {
                procedure = GetProcedureDataTable(chartId, chartData.DentitionID, chartData.Procedure);
            }
            dataTable.TableName = "Dental_Chart";
            diagnosis.TableName = "Dental_Chart_Diagnosis_Desc";
            procedure.TableName = "Dental_Chart_Procedure_Desc";

            // The tables appear in the set in this order: dental, diagnosis, procedure.
            return new DataSet { Tables = { dataTable, diagnosis, procedure } };
        }

        /// <summary>
        /// Returns a table with one Diagnosis column and one row per list entry. A null list yields
        /// a table with the column and no rows.
        /// </summary>
        private static DataTable GetDiagnosisDataTable(Guid chartID, int pDentitionID, List<string> objDecList)
        {

            DataTable objDataTable = new DataTable();
            objDataTable.Columns.Add("Diagnosis");

            if (objDecList != null)
            {
                for (int i = 0; i < objDecList.Count; i++)
                {
                    // The table starts empty and gets one row per entry, so row i always matches
                    // list index i.
                    objDataTable.Rows.Add();

                    if (pDentitionID == (int)DentitionType.Permanent)
                    {

                        objDataTable.Rows[i]["Diagnosis"] = objDecList[i].ToString();
                    }
                    else
                    {
                        // Only the first character is rewritten: 1, 2, 3 and 4 become 5, 6, 7 and
                        // 8, and the rest is kept, so "36" becomes "76". The closing assignment
                        // stores sDescValue, which stays empty for codes starting with any other
                        // character.
                        string sDescValue = string.Empty;
                        if (objDecList[i].ToString().StartsWith("1"))
                        {
                            // Substring(1) drops the leading digit, so a one-character code "2"
                            // becomes "6".
                            sDescValue = "5" + objDecList[i].ToString().ToString().Substring(1);
                            objDataTable.Rows[i]["Diagnosis"] = sDescValue;
                        }
                        if (objDecList[i].ToString().StartsWith("2"))
                        {
                            sDescValue = "6" + objDecList[i].ToString().ToString().Substring(1);
                            objDataTable.Rows[i]["Diagnosis"] = sDescValue;
                        }
                        if (objDecList[i].ToString().StartsWith("3"))
                        {
                            sDescValue = "7" + objDecList[i].ToString().ToString().Substring(1);
                            objDataTable.Rows[i]["Diagnosis"] = sDescValue;
                        }
                        if (objDecList[i].ToString().StartsWith("4"))
                        {
                            sDescValue = "8" + objDecList[i].ToString().ToString().Substring(1);
                            objDataTable.Rows[i]["Diagnosis"] = sDescValue;
                        }
                        objDataTable.Rows[i]["Diagnosis"] = sDescValue;
                    }

                }
            }
            return objDataTable;
        }

        /// <summary>
        /// Applies the same mapping as the diagnosis table, writing into a single Procedure column.
        /// Codes for permanent dentition are stored as given.
        /// </summary>
        private static DataTable GetProcedureDataTable(Guid chartID, int pDentitionID, List<string> objProcedureList)
        {

            DataTable objDataTable = new DataTable();
            objDataTable.Columns.Add("Procedure");

            if (objProcedureList != null)
            {
                for (int i = 0; i < objProcedureList.Count; i++)
                {
                    objDataTable.Rows.Add();

                    if (pDentitionID == (int)DentitionType.Permanent)
                    {

                        objDataTable.Rows[i]["Procedure"] = objProcedureList[i].ToString();
                    }
                    else
                    {
                        // For example, "14" gives "54", while an entry starting with 0 or 9 ends
                        // up as an empty string after the closing assignment.
                        string sDescValue = string.Empty;
                        if (objProcedureList[i].ToString().StartsWith("1"))
                        {
                            sDescValue = "5" + objProcedureList[i].ToString().ToString().Substring(1);
                            objDataTable.Rows[i]["Procedure"] = sDescValue;
                        }
                        if (objProcedureList[i].ToString().StartsWith("2"))
                        {
                            sDescValue = "6" + objProcedureList[i].ToString().ToString().Substring(1);
                            objDataTable.Rows[i]["Procedure"] = sDescValue;
                        }
                        if (objProcedureList[i].ToString().StartsWith("3"))
                        {
                            sDescValue = "7" + objProcedureList[i].ToString().ToString().Substring(1);
                            objDataTable.Rows[i]["Procedure"] = sDescValue;
                        }
                        if (objProcedureList[i].ToString().StartsWith("4"))
                        {
                            sDescValue = "8" + objProcedureList[i].ToString().ToString().Substring(1);
                            objDataTable.Rows[i]["Procedure"] = sDescValue;
                        }
                        objDataTable.Rows[i]["Procedure"] = sDescValue;
                    }

                }
            }
            return objDataTable;
        }
    }
}
