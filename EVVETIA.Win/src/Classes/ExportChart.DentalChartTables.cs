/*
 * Turns dental chart data into DataTables with one row per charted field and one column per tooth,
 * named Tooth{n}PAL or Tooth{n}ValueCode after the numbers in the chart's tooth master list.
 * GetPALPPDDataTable and GetOtherDetailDataTable walk the chart's configured field list. For each
 * field a ForType helper builds a one-row table, and those rows are stacked under the first table
 * built. GetDiagnosisProcedureDataTable and GetToothHeaderTable each parse the same diagnosis and
 * procedure code strings, whose first three characters are a tooth number and which may carry a
 * "Yes" marker. They pair the codes by tooth, then renumber or flag marked teeth according to the
 * dentition type. The methods share no state; each builds and returns new tables.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies.Charts;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {

        /// <summary>
        /// Builds a two-column Diagnosis/Procedure table, one row per pairing of codes, sorted by
        /// tooth, with tooth prefixes rewritten according to the dentition.
        /// </summary>
        private static DataTable GetDiagnosisProcedureDataTable(Guid chartID, int pDentitionID, List<string> objDecList, List<string> objProcedureList)
        {
            // A null list is treated as empty, so two null lists give a table with columns and no
            // rows.
            if (objProcedureList == null)
            {
                objProcedureList = new List<string>();
            }
            if (objDecList == null)
            {
                objDecList = new List<string>();
            }

            List<DignosisProcedureItems> lst = new List<DignosisProcedureItems>();
            foreach (string d in objDecList)
            {
                // Each entry must start with three digits, otherwise Substring or Convert.ToInt32
                // throws; for example "118..." gives tooth 118.
                int tooth = Convert.ToInt32(d.Substring(0, 3));
                lst.Add(new DignosisProcedureItems() { Tooth = tooth, Diagnosis = d, Procedure = string.Empty });
            }
            foreach (string p in objProcedureList)
            {
                //Procedure is always created with diagnosis code
                string desc = p.Substring(0, 3);
                int tooth = Convert.ToInt32(desc);
                //find diagnosis with same tooth and with empty procedure
                DignosisProcedureItems obj = lst.FirstOrDefault(x => x.Diagnosis.StartsWith(desc) && string.IsNullOrEmpty(x.Procedure));
                // Each diagnosis takes at most one procedure, so two procedures for tooth 118
                // against one diagnosis give one paired row and one procedure-only row.
                if (obj != null && string.IsNullOrEmpty(obj.Procedure))
                {
                    obj.Procedure = p;
                }
                else
                {
                    lst.Add(new DignosisProcedureItems() { Tooth = tooth, Diagnosis = string.Empty, Procedure = p });
                }
            }
            // OrderBy is stable, so within one tooth the diagnosis rows, with their paired
            // procedures, stay ahead of procedure-only rows.
            lst = lst.OrderBy(x => x.Tooth).ToList();

            DataTable dt = new DataTable();
            dt.Columns.Add("Diagnosis");
            dt.Columns.Add("Procedure");

            if (lst != null)
            {
                if (lst.Count > 0)
                {
                    // Collects every tooth whose diagnosis or procedure contains "Yes" anywhere;
                    // these are the teeth renumbered in the permanent branch.
                    List<int> diagonosisToothLst = lst.Where(x => x.Diagnosis.Contains("Yes")).Select(x => x.Tooth).ToList();
                    List<int> procedurToothLst = lst.Where(x => x.Procedure.Contains("Yes")).Select(x => x.Tooth).ToList();
                    List<int> lstIsBabyToothDiapro = diagonosisToothLst.Concat(procedurToothLst).Distinct().ToList();

                    for (int r = 0; r < lst.Count; r++)
                    {
                        // Rows are added one per list entry in the same order, so dt.Rows[r]
                        // always corresponds to lst[r].
                        dt.Rows.Add();

                        if (pDentitionID == (int)DentitionType.Permanent)
                        {
                            string diapro = string.Empty;
                            string diababyTooth = string.Empty;

                            diapro = lst[r].Diagnosis;
                            // The predicate ignores x and lst is non-empty here, so the test is
                            // simply whether this row's tooth is in the marked list.
                            if (lst.Where(x => lstIsBabyToothDiapro.Contains(lst[r].Tooth)).Count() > 0)
                            {
                                if (!string.IsNullOrEmpty(diapro))
                                {
                                    // Only a "Yes" at the very end is stripped here; one elsewhere
                                    // in the code stays in the output.
                                    if (diapro.Substring(diapro.Length - 3) == "Yes")
                                    {
                                        diapro = diapro.Substring(0, diapro.Length - 3);
                                    }
                                    // Teeth below 500 are shifted by 400, e.g. 118 becomes 518,
                                    // while 512 stays 512.
                                    diababyTooth = (lst[r].Tooth >= 500 ? lst[r].Tooth : lst[r].Tooth + 400).ToString();
                                    // Replace swaps every occurrence of the three-character
                                    // prefix, not only the leading one, e.g. "118A" becomes
                                    // "518A".
                                    diapro = diapro.Replace(diapro.Substring(0, 3), diababyTooth);
                                    dt.Rows[r]["Diagnosis"] = diapro;
                                }
                                else
                                {
                                    dt.Rows[r]["Diagnosis"] = diapro;
                                }
                            }
                            else
                            {
                                dt.Rows[r]["Diagnosis"] = diapro;
                            }

                            diapro = string.Empty;
                            diababyTooth = string.Empty;

                            // The procedure goes through the same steps, so a marker on either the
                            // diagnosis or the procedure of a tooth renumbers both.
                            diapro = lst[r].Procedure;
                            if (lst.Where(x => lstIsBabyToothDiapro.Contains(lst[r].Tooth)).Count() > 0)
                            {
                                if (!string.IsNullOrEmpty(diapro))
                                {
                                    if (diapro.Substring(diapro.Length - 3) == "Yes")
                                    {
                                        diapro = diapro.Substring(0, diapro.Length - 3);
                                    }
                                    diababyTooth = (lst[r].Tooth >= 500 ? lst[r].Tooth : lst[r].Tooth + 400).ToString();
                                    diapro = diapro.Replace(diapro.Substring(0, 3), diababyTooth);
                                    dt.Rows[r]["Procedure"] = diapro;
                                }
                                else
                                {
                                    dt.Rows[r]["Procedure"] = diapro;
                                }
                            }
                            else
                            {
                                dt.Rows[r]["Procedure"] = diapro;
                            }
                        }
                        else
                        {
                            // For any dentition other than permanent, the leading digit 1 to 4 is
                            // mapped to 5 to 8, e.g. "214ABC" becomes "614ABC".
                            string procedure = string.Empty;
                            string diagnosis = string.Empty;
                            // Paired strings share their three-character prefix, so both get the
                            // same new digit; if neither starts with 1 to 4, both cells stay
                            // empty.
                            if (lst[r].Diagnosis.StartsWith("1") || lst[r].Procedure.StartsWith("1"))
                            {
                                if (!string.IsNullOrEmpty(lst[r].Diagnosis))
                                {

                                    diagnosis = '5' + lst[r].Diagnosis.Substring(1);
                                }
                                if (!string.IsNullOrEmpty(lst[r].Procedure))
                                {

                                    procedure = '5' + lst[r].Procedure.Substring(1);
                                }
                            }
                            if (lst[r].Diagnosis.StartsWith("2") || lst[r].Procedure.StartsWith("2"))
                            {
                                if (!string.IsNullOrEmpty(lst[r].Diagnosis))
                                {
                                    diagnosis = '6' + lst[r].Diagnosis.Substring(1);
                                }
                                if (!string.IsNullOrEmpty(lst[r].Procedure))
                                {
                                    procedure = '6' + lst[r].Procedure.Substring(1);
                                }
                            }
                            if (lst[r].Diagnosis.StartsWith("3") || lst[r].Procedure.StartsWith("3"))
                            {
                                if (!string.IsNullOrEmpty(lst[r].Diagnosis))
                                {
                                    diagnosis = '7' + lst[r].Diagnosis.Substring(1);
                                }
                                if (!string.IsNullOrEmpty(lst[r].Procedure))
                                {
                                    procedure = '7' + lst[r].Procedure.Substring(1);
                                }
                            }
                            if (lst[r].Diagnosis.StartsWith("4") || lst[r].Procedure.StartsWith("4"))
                            {
                                if (!string.IsNullOrEmpty(lst[r].Diagnosis))
                                {
                                    diagnosis = '8' + lst[r].Diagnosis.Substring(1);
                                }
                                if (!string.IsNullOrEmpty(lst[r].Procedure))
                                {
                                    procedure = '8' + lst[r].Procedure.Substring(1);
                                }
                            }
                            // Here "Yes" is removed wherever it appears in the string, unlike the
                            // permanent branch, which strips only a trailing one.
                            dt.Rows[r]["Diagnosis"] = diagnosis.Replace("Yes", "");
                            dt.Rows[r]["Procedure"] = procedure.Replace("Yes", "");
                        }
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Stacks one row per configured PAL/PPD field into a single table; returns null when the
        /// chart has no PAL/PPD fields.
        /// </summary>
        private static DataTable GetPALPPDDataTable(Guid chartId, DentalChart o, List<DentalChartDetailsProxy> palPPDdetails)
        {
            // Get the table columns
            DataTable palPPDTable = null;
            List<int> toothMaster = o.ToothMaster;
            foreach (DentalChartPALPPDDetail dcp in o.ToothDetails.PALPPDDetails)
            {
                string sqlFieldCode = dcp.FieldCode;
                string leftsqlFieldCode = dcp.LeftFieldCode;
                string fieldType = dcp.FieldType.ToString();
                // FieldType is passed as its enum name, which the helper matches against names
                // like "Mesial".
                DataTable dt = GetPALPPDDataTableForType(chartId, sqlFieldCode, leftsqlFieldCode, fieldType, toothMaster, palPPDdetails);
                if (palPPDTable == null)
                {
                    palPPDTable = dt;
                }
                else
                {
                    // ImportRow copies the helper's single row without changing the schema; the
                    // columns line up because every helper table is built from the same
                    // toothMaster.
                    palPPDTable.ImportRow(dt.Rows[0]);
                }
            }
            return palPPDTable;
        }

        /// <summary>
        /// Returns a one-row table holding the field codes and a Tooth{n}PAL cell per tooth,
        /// combining the PAL and PPD readings for the given surface.
        /// </summary>
        private static DataTable GetPALPPDDataTableForType(
            Guid chartId,
            string fieldCode,
            string leftfieldCode,
            string fieldName,
            List<int> toothMaster,
            List<DentalChartDetailsProxy> palPPDdetails)
        {
            // Convert the list of possibly available PAL PPD into a datatable row
            string output = "Tooth{0}PAL";
            DataTable dt = new DataTable();
            dt.Columns.Add("FieldCode");
            dt.Columns.Add("LeftFieldCode");
            dt.Rows.Add();
            dt.Rows[0]["FieldCode"] = fieldCode;
            dt.Rows[0]["LeftFieldCode"] = leftfieldCode;
            // A column is added for every tooth even without data; a repeated tooth number in
            // toothMaster would make Columns.Add throw DuplicateNameException.
            foreach (int toothNumber in toothMaster)
            {
                string colname = string.Format(output, toothNumber.ToString());
                dt.Columns.Add(colname);
                // Only the first detail record for a tooth is used.
                var item = palPPDdetails.FirstOrDefault(x => x.Tooth == toothNumber);
                if (item != null)
                {
                    // With PAL "3" and PPD "2" the cell is "3/2"; with only one of them set, that
                    // value alone; with neither, the empty or null PPD value.
                    switch (fieldName + "PAL")
                    {
                        case "MesialPAL":
                            dt.Rows[0][colname] = !string.IsNullOrEmpty(item.MesialPAL) && !string.IsNullOrEmpty(item.MesialPPD) ? item.MesialPAL + "/" + item.MesialPPD : !string.IsNullOrEmpty(item.MesialPAL) ? item.MesialPAL : item.MesialPPD;
                            break;
                        case "BuccalPAL":
                            dt.Rows[0][colname] = !string.IsNullOrEmpty(item.BuccalPAL) && !string.IsNullOrEmpty(item.BuccalPPD) ? item.BuccalPAL + "/" + item.BuccalPPD : !string.IsNullOrEmpty(item.BuccalPAL) ? item.BuccalPAL : item.BuccalPPD;
                            break;
                        case "DistalPAL":
                            dt.Rows[0][colname] = !string.IsNullOrEmpty(item.DistalPAL) && !string.IsNullOrEmpty(item.DistalPPD) ? item.DistalPAL + "/" + item.DistalPPD : !string.IsNullOrEmpty(item.DistalPAL) ? item.DistalPAL : item.DistalPPD;
                            break;
                        case "PalatalPAL":
                            dt.Rows[0][colname] = !string.IsNullOrEmpty(item.PalatalPAL) && !string.IsNullOrEmpty(item.PalatalPPD) ? item.PalatalPAL + "/" + item.PalatalPPD : !string.IsNullOrEmpty(item.PalatalPAL) ? item.PalatalPAL : item.PalatalPPD;
                            break;
                        // Field types other than the four surfaces leave every tooth cell empty.
                        default:
                            break;
                    }
                }
            }
            return dt;
        }


        /// <summary>
        /// Stacks one row per configured other-detail field, taking values from master data or from
        /// the diagnosis or procedure lists according to the field type.
        /// </summary>
        private static DataTable GetOtherDetailDataTable(
            Guid chartId,
            DentalChart o,
            List<DentalOtherDetails> Diagnosis,
            List<DentalOtherDetails> Procedure,
            List<DentalChartMasterDetailsProxy> masterData
            )
        {
            // Get the table columns
            DataTable otherDetailTable = null;
            List<int> toothMaster = o.ToothMaster;
            foreach (DentalChartOtherDetail dc in o.ToothDetails.OtherDetails)
            {
                string sqlFieldCode = dc.FieldCode;

                string tablename = string.Empty;
                DataTable dt = null;

                // Fields that are neither Procedure nor Diagnosis read their codes from
                // masterData; the other two read abbreviations from the matching list.
                if (dc.FieldType != OtherDetailType.Procedure && dc.FieldType != OtherDetailType.Diagnosis)
                {
                    dt = GetOtherDetailDataTableForType(chartId, sqlFieldCode, toothMaster, masterData);
                }
                else
                {
                    if (dc.FieldType == OtherDetailType.Procedure)
                    {
                        dt = GetDiagProcDetailDataTableForType(chartId, sqlFieldCode, tablename, toothMaster, Procedure);
                    }
                    else
                    {
                        dt = GetDiagProcDetailDataTableForType(chartId, sqlFieldCode, tablename, toothMaster, Diagnosis);
                    }
                }

                if (otherDetailTable == null)
                {
                    otherDetailTable = dt;
                }
                else
                {
                    // ImportRow adds no columns, so the first table built fixes the result's tooth
                    // columns, and diagnosis/procedure tables carry columns only for teeth with
                    // records.
                    otherDetailTable.ImportRow(dt.Rows[0]);
                }
            }
            return otherDetailTable;
        }

        /// <summary>
        /// Returns a one-row table with a Tooth{n}ValueCode cell for each tooth that has records,
        /// holding their abbreviations joined by commas.
        /// </summary>
        private static DataTable GetDiagProcDetailDataTableForType(
            Guid chartId,
            string fieldCode,
            string tablename,
            List<int> toothMaster,
            List<DentalOtherDetails> otherDetails)
        {
            // Convert the list of possibly available Diagnosis Procedure into a datatable row
            string output = "Tooth{0}ValueCode";
            DataTable dt = new DataTable();
            dt.Columns.Add("FieldCode");
            dt.Rows.Add();
            dt.Rows[0]["FieldCode"] = fieldCode;

            foreach (int toothNumber in toothMaster)
            {
                // With a null list the loop adds nothing, leaving only the FieldCode column.
                if (otherDetails != null)
                {
                    List<DentalOtherDetails> records = otherDetails.Where(x => x.Tooth == toothNumber).ToList();
                    if (records.Count > 0)
                    {
                        string concatSeparator = string.Empty;
                        string value = string.Empty;
                        foreach (DentalOtherDetails record in records)
                        {
                            // The separator is empty before the first record, so abbreviations
                            // "CA" and "FX" give "CA, FX".
                            value += concatSeparator + record.Abbreviation.ToString();
                            concatSeparator = ", ";
                        }
                        // The column is created only here, so teeth without records get no column
                        // at all.
                        string colname = string.Format(output, toothNumber.ToString());
                        dt.Columns.Add(colname);
                        dt.Rows[0][colname] = value;
                    }
                }
            }
            return dt;
        }


        /// <summary>
        /// Builds a one-row header table with the detail table's column names, copied from its
        /// fifth row and, for permanent dentition, marking teeth whose codes carry "Yes".
        /// </summary>
        private static DataTable GetToothHeaderTable(DataTable detailTable, int pDentitionID, List<string> objDecList, List<string> objProcedureList)
        {
            DataTable dt = new DataTable();
            foreach (DataColumn c in detailTable.Columns)
            {
                // Only column names are copied, so the header can take rows from detailTable by
                // matching names.
                dt.Columns.Add(c.ToString());
            }

            if (objProcedureList == null)
            {
                objProcedureList = new List<string>();
            }
            if (objDecList == null)
            {
                objDecList = new List<string>();
            }

            // Repeats the pairing from GetDiagnosisProcedureDataTable so both methods mark the
            // same teeth.
            List<DignosisProcedureItems> lst = new List<DignosisProcedureItems>();
            foreach (string d in objDecList)
            {
                int tooth = Convert.ToInt32(d.Substring(0, 3));
                lst.Add(new DignosisProcedureItems() { Tooth = tooth, Diagnosis = d, Procedure = string.Empty });
            }
            foreach (string p in objProcedureList)
            {
                //Procedure is always created with diagnosis code
                string desc = p.Substring(0, 3);
                int tooth = Convert.ToInt32(desc);
                //find diagnosis with same tooth and with empty procedure
                DignosisProcedureItems obj = lst.FirstOrDefault(x => x.Diagnosis.StartsWith(desc) && string.IsNullOrEmpty(x.Procedure));
                if (obj != null && string.IsNullOrEmpty(obj.Procedure))
                {
                    obj.Procedure = p;
                }
                else
                {
                    lst.Add(new DignosisProcedureItems() { Tooth = tooth, Diagnosis = string.Empty, Procedure = p });
                }
            }
            lst = lst.OrderBy(x => x.Tooth).ToList();

            List<int> lstIsBabyToothDiapro = new List<int>();
            if (lst != null)
            {
                if (lst.Count > 0)
                {
                    List<int> diagonosisToothLst = lst.Where(x => x.Diagnosis.Contains("Yes")).Select(x => x.Tooth).ToList();
                    List<int> procedurToothLst = lst.Where(x => x.Procedure.Contains("Yes")).Select(x => x.Tooth).ToList();
                    // Teeth whose diagnosis or procedure contains "Yes"; left empty when there are
                    // no codes.
                    lstIsBabyToothDiapro = diagonosisToothLst.Concat(procedurToothLst).Distinct().ToList();
                }
            }

            if (detailTable != null)
            {
                if (detailTable.Rows.Count > 0)
                {
                    // Uses the fifth row of the detail table, so a non-empty table needs at least
                    // five rows or Rows[4] throws IndexOutOfRangeException.
                    DataRow row = detailTable.Rows[4];

                    if (pDentitionID == (int)DentitionType.Permanent)
                    {
                        // After copying the row, each marked tooth's cell is overwritten with "1".
                        dt.ImportRow(row);
                        foreach (int colname in lstIsBabyToothDiapro)
                        {
                            // The name follows the Tooth{n}ValueCode format of the other-detail
                            // tables; marked teeth without such a column are skipped.
                            string toothOut = "Tooth" + colname.ToString() + "ValueCode";
                            if (dt.Columns.Contains(toothOut))
                            {
                                dt.Rows[0][toothOut] = "1";
                            }
                        }
                    }
                    else
                    {
                        // Other dentitions copy the fifth row unchanged.
                        dt.ImportRow(row);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns a one-row table with a Tooth{n}ValueCode cell per tooth, filled from that
        /// tooth's master record according to the field code.
        /// </summary>
        private static DataTable GetOtherDetailDataTableForType(
            Guid chartId,
            string fieldCode,
            List<int> toothMaster,
            List<DentalChartMasterDetailsProxy> masterData)
        {
            // Convert the list of possibly available other details into a datatable row
            string output = "Tooth{0}ValueCode";

            DataTable dt = new DataTable();
            dt.Columns.Add("FieldCode");
            dt.Rows.Add();
            dt.Rows[0]["FieldCode"] = fieldCode;

            foreach (int toothNumber in toothMaster)
            {
                string colname = string.Format(output, toothNumber.ToString());
                dt.Columns.Add(colname);

                // Only the first master record for a tooth is used; teeth without one keep an
                // empty cell.
                DentalChartMasterDetailsProxy info = masterData.FirstOrDefault(x => x.Tooth == toothNumber);
                if (info != null)
                {
                    // Field codes other than FE, Mobility, GI and PD leave every cell empty.
                    switch (fieldCode)
                    {
                        case "FE":
                            dt.Rows[0][colname] = info.FECode;
                            break;
                        case "Mobility":
                            dt.Rows[0][colname] = info.MobilityCode;
                            break;
                        case "GI":
                            dt.Rows[0][colname] = info.GICode;
                            break;
                        case "PD":
                            dt.Rows[0][colname] = info.PDCode;
                            break;
                    }
                }
            }
            return dt;
        }

    }
}
