/*
 * Turns a dental chart's diagnosis, procedure and measurement data into DataTables for a report.
 * Diagnosis and procedure strings are paired by their three-digit tooth prefix, and their leading
 * digits are rewritten depending on the dentition type. Per-tooth measurement rows are built one
 * field at a time as single-row tables, with a "Tooth{n}PAL" or "Tooth{n}ValueCode" column for
 * each tooth. GetPALPPDDataTable merges those single rows into one table. It also reads the
 * current user and the "UserSetting" application property, and from them sets the
 * IsCrownHeightRow, IsWorstPDScoreRow and IsRADtakenRow flags as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies.Charts;

namespace EVVETIA.Win.Views.Partial.Reports
{
    /// <summary>
    /// Interaction logic for DentalChartReport.xaml
    /// </summary>
    public partial class _DentalChartReport
    {
        /// <summary>
        /// Returns a two-column Diagnosis/Procedure table with one row per paired item, sorted by
        /// tooth number. Each input string must start with three digits, because Convert.ToInt32 on
        /// those characters throws for shorter or non-numeric text. Null lists are treated as
        /// empty, and two empty lists give a table with columns but no rows.
        /// </summary>
        private DataTable GetDiagnosisProcedureDataTable(Guid chartID, int pDentitionID, List<string> objDecList, List<string> objProcedureList)
        {
            if (objProcedureList == null)
            {
                objProcedureList = new List<string>();
            }
            if (objDecList == null)
            {
                objDecList = new List<string>();
            }

            // Each item holds one diagnosis and/or one procedure for a tooth. Items with no
            // diagnosis or no procedure hold string.Empty rather than null, so the StartsWith and
            // Contains calls below are safe on them.
            List<DignosisProcedureItems> lstItems = new List<DignosisProcedureItems>();

            foreach (string desc in objDecList)
            {
                int tooth = Convert.ToInt32(desc.Substring(0, 3));

                lstItems.Add(new DignosisProcedureItems { Tooth = tooth, Diagnosis = desc, Procedure = string.Empty });
            }

            foreach (string desc in objProcedureList)
            {
                string str = desc.Substring(0, 3);
                int tooth = Convert.ToInt32(str);

                // A procedure is attached to the first diagnosis with the same three-character
                // prefix that has no procedure yet. Otherwise it gets a row of its own with an
                // empty diagnosis. Example: diagnoses "104A", "104B" and procedures "104X",
                // "104Y", "104Z" give (104A,104X), (104B,104Y) and ("",104Z). Procedure-only rows
                // never take a second procedure, because "" does not start with the prefix.
                DignosisProcedureItems obj = lstItems.FirstOrDefault(x => x.Diagnosis.StartsWith(str) && string.IsNullOrEmpty(x.Procedure));
                if (obj != null && string.IsNullOrEmpty(obj.Procedure))
                {
                    obj.Procedure = desc;
                }
                else
                {
                    lstItems.Add(new DignosisProcedureItems { Tooth = tooth, Diagnosis = string.Empty, Procedure = desc });
                }
            }

            // OrderBy is a stable sort, so rows for the same tooth keep insertion order:
            // diagnosis-based rows come before procedure-only rows.
            lstItems = lstItems.OrderBy(x => x.Tooth).ToList();
            DataTable dt1 = new DataTable();

            dt1.Columns.Add("Diagnosis");
            dt1.Columns.Add("Procedure");

            if (lstItems != null && lstItems.Count > 0)
            {
                // Collects every tooth whose diagnosis or procedure text contains "Yes" anywhere.
                // A tooth appears once even if several of its rows match.
                List<int> lstIsBabyToothDec = lstItems.Where(x => x.Diagnosis.Contains("Yes")).Select(x => x.Tooth).ToList();
                List<int> lstIsBabyToothProc = lstItems.Where(x => x.Procedure.Contains("Yes")).Select(x => x.Tooth).ToList();
                var lstIsBabyToothDiapro = lstIsBabyToothDec.Concat(lstIsBabyToothProc).Distinct().ToList();
                
                for (int i = 0; i < lstItems.Count; i++)
                {
                    // Rows.Add() appends an empty row, so row i of the table always lines up with
                    // lstItems[i].
                    dt1.Rows.Add();
                    if (pDentitionID == (int)DentitionType.Permanent)
                    {
                        string str = string.Empty; 
                        string desc = string.Empty;
                        str = lstItems[i].Diagnosis;
                        // The predicate ignores x, so this is true exactly when the current row's
                        // tooth is in the flagged set and lstItems is non-empty, which it is
                        // inside this branch.
                        if (lstItems.Where(x => lstIsBabyToothDiapro.Contains(lstItems[i].Tooth)).Count() > 0)
                        {
                            if (!string.IsNullOrEmpty(str))
                            {
                                // The trailing "Yes" is cut only when it is the last three
                                // characters. For flagged teeth the prefix is then renumbered.
                                if (str.Substring(str.Length - 3) == "Yes")
                                {
                                    str = str.Substring(0, str.Length - 3);
                                }
                                // Tooth numbers below 500 get 400 added, while 500 and above are
                                // kept. Example: "104 CAYes" becomes "504 CA", and "504 CA" stays
                                // "504 CA".
                                var tooth = lstItems[i].Tooth >= 500 ? lstItems[i].Tooth.ToString() : (lstItems[i].Tooth + 400).ToString();
                                // string.Replace swaps every occurrence of the three prefix
                                // characters in the text, not only the leading one.
                                str = str.Replace(str.Substring(0, 3), tooth);
                                dt1.Rows[i]["Diagnosis"] = str;
                            }
                            else
                            {
                                dt1.Rows[i]["Diagnosis"] = str;
                            }
                        }
                        else
                        {
                            dt1.Rows[i]["Diagnosis"] = str;
                        }

                        // The procedure column goes through the same trailing-"Yes" removal and
                        // renumbering as the diagnosis column, using the same tooth test.
                        desc = lstItems[i].Procedure;
                        if (lstItems.Where(x => lstIsBabyToothDiapro.Contains(lstItems[i].Tooth)).Count() > 0)
                        {
                            if (!string.IsNullOrEmpty(desc))
                            {
                                if (desc.Substring(desc.Length - 3) == "Yes")
                                {
                                    desc = desc.Substring(0, desc.Length - 3);
                                }
                                var tooth = lstItems[i].Tooth >= 500 ? lstItems[i].Tooth.ToString() : (lstItems[i].Tooth + 400).ToString();
                                desc = desc.Replace(desc.Substring(0, 3), tooth);
                                dt1.Rows[i]["Procedure"] = desc;
                            }
                            else
                            {
                                dt1.Rows[i]["Procedure"] = desc;
                            }
                        }
                        else
                        {
                            dt1.Rows[i]["Procedure"] = desc;
                        }
                    }
                    else
                    {
                        // For non-permanent dentition, a leading digit 1–4 becomes 5–8. Example:
                        // "204 FX" becomes "604 FX". If neither text starts with 1–4, both cells
                        // stay empty.
                        string procedureAbbr = string.Empty;
                        string diagnosisAbbr = string.Empty;
                        // The branch is chosen if either text starts with the digit, and then both
                        // texts are rewritten with the same new digit. A procedure of "301 X" on a
                        // row whose diagnosis starts with "1" is first written as "501 X" and then
                        // overwritten to "701 X" by the later branch.
                        if (lstItems[i].Diagnosis.StartsWith("1") || lstItems[i].Procedure.StartsWith("1"))
                        {
                            if (!string.IsNullOrEmpty(lstItems[i].Diagnosis))
                            {
                                diagnosisAbbr = "5" + lstItems[i].Diagnosis.Substring(1);
                            }
                            if (!string.IsNullOrEmpty(lstItems[i].Procedure))
                            {
                                procedureAbbr = "5" + lstItems[i].Procedure.Substring(1);
                            }
                        }
                        if (lstItems[i].Diagnosis.StartsWith("2") || lstItems[i].Procedure.StartsWith("2"))
                        {
                            if (!string.IsNullOrEmpty(lstItems[i].Diagnosis))
                            {
                                diagnosisAbbr = "6" + lstItems[i].Diagnosis.Substring(1);
                            }
                            if (!string.IsNullOrEmpty(lstItems[i].Procedure))
                            {
                                procedureAbbr = "6" + lstItems[i].Procedure.Substring(1);
                            }
                        }
                        if (lstItems[i].Diagnosis.StartsWith("3") || lstItems[i].Procedure.StartsWith("3"))
                        {
                            if (!string.IsNullOrEmpty(lstItems[i].Diagnosis))
                            {
                                diagnosisAbbr = "7" + lstItems[i].Diagnosis.Substring(1);
                            }
                            if (!string.IsNullOrEmpty(lstItems[i].Procedure))
                            {
                                procedureAbbr = "7" + lstItems[i].Procedure.Substring(1);
                            }
                        }
                        if (lstItems[i].Diagnosis.StartsWith("4") || lstItems[i].Procedure.StartsWith("4"))
                        {
                            if (!string.IsNullOrEmpty(lstItems[i].Diagnosis))
                            {
                                diagnosisAbbr = "8" + lstItems[i].Diagnosis.Substring(1);
                            }
                            if (!string.IsNullOrEmpty(lstItems[i].Procedure))
                            {
                                procedureAbbr = "8" + lstItems[i].Procedure.Substring(1);
                            }
                        }
                        // Removes every "Yes" in the text, wherever it occurs, not only a trailing
                        // one.
                        dt1.Rows[i]["Diagnosis"] = diagnosisAbbr.Replace("Yes", "");
                        dt1.Rows[i]["Procedure"] = procedureAbbr.Replace("Yes", "");
                    }
                }
            }
            return dt1;
        }

        /// <summary>
        /// Builds a one-column Diagnosis table with one row per string, in input order. A null list
        /// gives a table with a column and no rows. Permanent codes are copied unchanged, and no
        /// "Yes" stripping or tooth renumbering happens here.
        /// </summary>
        private DataTable GetDiagnosisDataTable(Guid chartID, int pDentitionID, List<string> objDecList)
        {
            DataTable dt1 = new DataTable();

            dt1.Columns.Add("Diagnosis");

            if (objDecList != null)
            {
                for (int i = 0; i < objDecList.Count; i++)
                {
                    dt1.Rows.Add();
                    if (pDentitionID == (int)DentitionType.Permanent)
                    {
                        dt1.Rows[i]["Diagnosis"] = objDecList[i].ToString();
                    }
                    else
                    {
                        string str = string.Empty;

                        if (objDecList[i].ToString().StartsWith("1"))
                        {
                            // A char added to a string concatenates, so '5' + "04 X" gives "504
                            // X".
                            str = '5' + objDecList[i].ToString().ToString().Substring(1);
                            dt1.Rows[i]["Diagnosis"] = str;
                        }
                        if (objDecList[i].ToString().StartsWith("2"))
                        {
                            str = '6' + objDecList[i].ToString().ToString().Substring(1);
                            dt1.Rows[i]["Diagnosis"] = str;
                        }
                        if (objDecList[i].ToString().StartsWith("3"))
                        {
                            str = '7' + objDecList[i].ToString().ToString().Substring(1);
                            dt1.Rows[i]["Diagnosis"] = str;
                        }
                        if (objDecList[i].ToString().StartsWith("4"))
                        {
                            str = '8' + objDecList[i].ToString().ToString().Substring(1);
                            dt1.Rows[i]["Diagnosis"] = str;
                        }

                        // Writes the result of whichever branch matched last. A code not starting
                        // with 1–4 ends up as an empty string.
                        dt1.Rows[i]["Diagnosis"] = str;
                    }
                }
            }

            return dt1;
        }

        /// <summary>
        /// Procedure counterpart of GetDiagnosisDataTable: permanent codes are copied as they are,
        /// and other codes have a leading 1–4 mapped to 5–8 or become empty.
        /// </summary>
        private DataTable GetProcedureDataTable(Guid chartID, int pDentitionID, List<string> objProcedureList)
        {
            DataTable dt1 = new DataTable();

            dt1.Columns.Add("Procedure");

            if (objProcedureList != null)
            {
                for (int i = 0; i < objProcedureList.Count; i++)
                {
                    dt1.Rows.Add();
                    if (pDentitionID == (int)DentitionType.Permanent)
                    {
                        dt1.Rows[i]["Procedure"] = objProcedureList[i].ToString();
                    }
                    else
                    {
                        string str = string.Empty;

                        if (objProcedureList[i].ToString().StartsWith("1"))
                        {
                            str = '5' + objProcedureList[i].ToString().ToString().Substring(1);
                            dt1.Rows[i]["Procedure"] = str;
                        }
                        if (objProcedureList[i].ToString().StartsWith("2"))
                        {
                            str = '6' + objProcedureList[i].ToString().ToString().Substring(1);
                            dt1.Rows[i]["Procedure"] = str;
                        }
                        if (objProcedureList[i].ToString().StartsWith("3"))
                        {
                            str = '7' + objProcedureList[i].ToString().ToString().Substring(1);
                            dt1.Rows[i]["Procedure"] = str;
                        }
                        if (objProcedureList[i].ToString().StartsWith("4"))
                        {
                            str = '8' + objProcedureList[i].ToString().ToString().Substring(1);
                            dt1.Rows[i]["Procedure"] = str;
                        }

                        dt1.Rows[i]["Procedure"] = str;
                    }
                }
            }

            return dt1;
        }

        /// <summary>
        /// Returns the merged PAL/PPD table for every field in dental.ToothDetails.PALPPDDetails,
        /// one row per field that is not skipped. Returns null when there are no fields or all of
        /// them are skipped.
        /// </summary>
        private DataTable GetPALPPDDataTable(Guid chartId, DentalChart dental, List<DentalChartDetailsProxy> palPPDdetails)
        {
            bool isBrownShow = false;
            UserSetting tmpuserSettings = System.Windows.Application.Current.Properties["UserSetting"] as UserSetting;
            bool isPALshowsetting = false;
            // A ResearchDate left at DateTime.MinValue counts as unset, which disables every
            // research-only row below.
            if (currentUser.CurrentUser.ResearchDate != DateTime.MinValue)
                isPALshowsetting = true;
            // The research condition needs all of these: a research user, a set ResearchDate on or
            // before the chart's creation date, permanent dentition, SpeciesID 1, and the matching
            // user setting. The && chain stops early, so tmpuserSettings is read only once the
            // chart checks pass, and a missing "UserSetting" property throws only then.
            if (currentUser.CurrentUser.IsResearch && isPALshowsetting && currentUser.CurrentUser.ResearchDate <= dental.CreatedDate
            && dental.DentitionID == (int)DentitionType.Permanent && dental.SpeciesID == 1 && tmpuserSettings.IsPALBRSelected)
            {
                isBrownShow = false;
            }
            else
            {
                // When isBrownShow is true, NORMAL-type fields are left out of the result in the
                // loop below.
                isBrownShow = true;
            }
            if (currentUser.CurrentUser.IsResearch && isPALshowsetting && currentUser.CurrentUser.ResearchDate <= dental.CreatedDate
                    && dental.DentitionID == (int)DentitionType.Permanent && dental.SpeciesID == 1 && tmpuserSettings.IsCHSelected)
            {
               // These flags are instance state set as a side effect of building the table. They
               // take fresh values on every call.
               IsCrownHeightRow = true ;
            }
            else
            {
                IsCrownHeightRow = false;
            }
            if (currentUser.CurrentUser.IsResearch && isPALshowsetting && currentUser.CurrentUser.ResearchDate <= dental.CreatedDate
                    && dental.DentitionID == (int)DentitionType.Permanent && dental.SpeciesID == 1 && tmpuserSettings.IsWorstPDScore)
            {
                IsWorstPDScoreRow = true;
            }
            else
            {
                IsWorstPDScoreRow = false;
            }
            if (currentUser.CurrentUser.IsResearch && isPALshowsetting && currentUser.CurrentUser.ResearchDate <= dental.CreatedDate
                    && dental.DentitionID == (int)DentitionType.Permanent && dental.SpeciesID == 1 && tmpuserSettings.IsRADtaken)
            {
                IsRADtakenRow = true;
            }
            else
            {
                IsRADtakenRow = false;
            }
            DataTable resultTable = null;

            // Get toothmaster
            List<int> tmpToothMaster = dental.ToothMaster;

            foreach (DentalChartPALPPDDetail field in dental.ToothDetails.PALPPDDetails)
            {
                // NORMAL fields are included only when the research condition and IsPALBRSelected
                // both hold.
                if (field.FieldType == PALPPDType.NORMAL && isBrownShow)
                {
                    continue;
                }
                string fieldCode = field.FieldCode;
                string leftfieldCode = field.LeftFieldCode;
                string fieldName = field.FieldType.ToString();
                DataTable palPPDDataTable = GetPALPPDDataTableForType(chartId, fieldCode, leftfieldCode, fieldName, tmpToothMaster, palPPDdetails);
                // The first field's table becomes the result, and each later field's single row is
                // imported into it. ImportRow matches columns by name, and every per-field table
                // has the same columns because all of them are built from the same tooth list.
                if (resultTable == null)
                {
                    resultTable = palPPDDataTable;
                }
                else
                {
                    resultTable.ImportRow(palPPDDataTable.Rows[0]);
                }
            }

            return resultTable;
        }

        /// <summary>
        /// Builds a one-row table with FieldCode, LeftFieldCode and a "Tooth{n}PAL" column for
        /// every tooth in toothMaster, in that order. A column is added even for teeth with no
        /// data, which keeps the column set the same across fields. A repeated tooth number would
        /// make Columns.Add throw DuplicateNameException.
        /// </summary>
        private DataTable GetPALPPDDataTableForType(Guid chartId, string fieldCode, string leftfieldCode, string fieldName, List<int> toothMaster, List<DentalChartDetailsProxy> palPPDdetails)
        {
            DataTable detailTable = new DataTable();
            detailTable.Columns.Add("FieldCode");
            detailTable.Columns.Add("LeftFieldCode");
            detailTable.Rows.Add();
            detailTable.Rows[0]["FieldCode"] = fieldCode;
            detailTable.Rows[0]["LeftFieldCode"] = leftfieldCode;

            string columnName = "Tooth{0}PAL";

            foreach (int tmpooth in toothMaster)
            {
                string columnData = string.Format(columnName, tmpooth.ToString());
                detailTable.Columns.Add(columnData);
                DentalChartDetailsProxy obj = palPPDdetails.FirstOrDefault(x => x.Tooth == tmpooth);
                if (obj != null)
                {
                    // fieldName is the PALPPDType name. Only Mesial, Buccal, Distal and Palatal
                    // fill cells, and any other type gives a row whose tooth cells are all empty.
                    switch (fieldName + "PAL")
                    {
                        case "MesialPAL":
                            // Shows "PAL/PPD" when both are present, such as "3/5". Otherwise it
                            // shows PAL when present, else PPD, which may itself be empty.
                            detailTable.Rows[0][columnData] = !string.IsNullOrEmpty(obj.MesialPAL) && !string.IsNullOrEmpty(obj.MesialPPD) ? obj.MesialPAL.ToString() + "/" + obj.MesialPPD.ToString()
                           : !string.IsNullOrEmpty(obj.MesialPAL) ? obj.MesialPAL.ToString() : obj.MesialPPD;
                            break;

                        case "BuccalPAL":
                            detailTable.Rows[0][columnData] = !string.IsNullOrEmpty(obj.BuccalPAL) && !string.IsNullOrEmpty(obj.BuccalPPD) ? obj.BuccalPAL.ToString() + "/" + obj.BuccalPPD.ToString()
                          : !string.IsNullOrEmpty(obj.BuccalPAL) ? obj.BuccalPAL.ToString() : obj.BuccalPPD;
                            break;

                        case "DistalPAL":
                            detailTable.Rows[0][columnData] = !string.IsNullOrEmpty(obj.DistalPAL) && !string.IsNullOrEmpty(obj.DistalPPD) ? obj.DistalPAL.ToString() + "/" + obj.DistalPPD.ToString()
                          : !string.IsNullOrEmpty(obj.DistalPAL) ? obj.DistalPAL.ToString() : obj.DistalPPD;
                            break;

                        case "PalatalPAL":
                            detailTable.Rows[0][columnData] = !string.IsNullOrEmpty(obj.PalatalPAL) && !string.IsNullOrEmpty(obj.PalatalPPD) ? obj.PalatalPAL.ToString() + "/" + obj.PalatalPPD.ToString()
                          : !string.IsNullOrEmpty(obj.PalatalPAL) ? obj.PalatalPAL.ToString() : obj.PalatalPPD;
                            break;

                    }
                }
            }
            return detailTable;
        }

        /// <summary>
        /// Same layout as the PAL table but with "Tooth{n}ValueCode" columns. The cell content
        /// depends on fieldCode: GBI and AL combine two codes, FE, Mobility, GI and PD copy one
        /// code, and any other code leaves the tooth cells empty.
        /// </summary>
        private DataTable GetOtherDetailDataTableForType(Guid chartId, string fieldCode, List<int> toothMaster, List<DentalChartMasterDetailsProxy> masterData)
        {
            DataTable detailTable = new DataTable();
            detailTable.Columns.Add("FieldCode");
            detailTable.Rows.Add();
            detailTable.Rows[0]["FieldCode"] = fieldCode;

            string columnName = "Tooth{0}ValueCode";

            foreach (int tmpooth in toothMaster)
            {
                string columnData = string.Format(columnName, tmpooth.ToString());
                detailTable.Columns.Add(columnData);
                DentalChartMasterDetailsProxy obj = masterData.FirstOrDefault(x => x.Tooth == tmpooth);
                if (obj != null)
                {
                    switch (fieldCode)
                    {
                        case "GBI":
                            // Two codes are joined as "first/second". If the first is empty, the
                            // second is used alone.
                            detailTable.Rows[0][columnData] = !string.IsNullOrEmpty(obj.GBICode) && !string.IsNullOrEmpty(obj.GBICode2) ? obj.GBICode.ToString() + "/" + obj.GBICode2.ToString()
                           : !string.IsNullOrEmpty(obj.GBICode) ? obj.GBICode.ToString() : obj.GBICode2;
                            break;
                        case "AL":
                            detailTable.Rows[0][columnData] = !string.IsNullOrEmpty(obj.ALCode) && !string.IsNullOrEmpty(obj.ALCode2) ? obj.ALCode.ToString() + "/" + obj.ALCode2.ToString()
                           : !string.IsNullOrEmpty(obj.ALCode) ? obj.ALCode.ToString() : obj.ALCode2;
                            break;
                        case "FE":
                            detailTable.Rows[0][columnData] = obj.FECode;
                            break;
                        case "Mobility":
                            detailTable.Rows[0][columnData] = obj.MobilityCode;
                            break;
                        case "GI":
                            detailTable.Rows[0][columnData] = obj.GICode;
                            break;
                        case "PD":
                            detailTable.Rows[0][columnData] = obj.PDCode;
                            break;
                    }
                }
            }
            return detailTable;
        }

        /// <summary>
        /// Builds a one-row table whose cell for each tooth joins the Abbreviation of all its
        /// details with ", ". Example: two details "CA" and "FX" give "CA, FX". Unlike the other
        /// per-tooth tables, a column is added only for teeth that have details, so the column set
        /// depends on the data. A null otherDetails gives just the FieldCode column.
        /// </summary>
        private DataTable GetDiagProcDetailDataTableForType(Guid chartId, string fieldCode, string tablename, List<int> toothMaster, List<DentalOtherDetails> otherDetails)
        {

            DataTable detailTable = new DataTable();
            detailTable.Columns.Add("FieldCode");
            detailTable.Rows.Add();
            detailTable.Rows[0]["FieldCode"] = fieldCode;

            string columnName = "Tooth{0}ValueCode";
            foreach (int tmpooth in toothMaster)
            {
                if (otherDetails != null)
                {
                    var lstOtherDetails = otherDetails.Where(x => x.Tooth == tmpooth).ToList();
                    if(lstOtherDetails.Count > 0)
                    {
                        string splitor = string.Empty;
                        string diaAtt = string.Empty;
                        foreach (DentalOtherDetails tmpDetails in lstOtherDetails)
                        {
                            // splitor is empty before the first abbreviation and ", " after it, so
                            // no separator leads the text.
                            diaAtt = diaAtt + splitor + tmpDetails.Abbreviation.ToString();
                            splitor = ", ";
                        }
                        string columnData = string.Format(columnName, tmpooth.ToString());
                        detailTable.Columns.Add(columnData);
                        detailTable.Rows[0][columnData] = diaAtt;
                    }
                }
            }
            return detailTable;
        }
        /// <summary>
        /// Returns a table with the same column names as detailTable, holding a copy of
        /// detailTable's fifth row. For permanent dentition, the ValueCode cell is set to "1" for
        /// each tooth whose diagnosis or procedure text contains "Yes". A null detailTable throws
        /// when its columns are copied.
        /// </summary>
        private DataTable GetToothHeaderTable(DataTable detailTable, int pDentitionID, List<string> objDecList,
            List<string> objProcedureList)
        {
            DataTable newTable = new DataTable();

            foreach (DataColumn dc in detailTable.Columns)
            {
                // Columns are copied by name only, so they take the default string type, and
                // ImportRow then fills them by name.
                newTable.Columns.Add(dc.ToString());
            }

            if (objProcedureList == null)
            {
                objProcedureList = new List<string>();
            }
            if (objDecList == null)
            {
                objDecList = new List<string>();
            }

            // Builds the same diagnosis/procedure pairing as GetDiagnosisProcedureDataTable, and
            // with it the same three-digit prefix rule. Here it is used only to find the teeth
            // flagged by "Yes".
            List<DignosisProcedureItems> lstItems = new List<DignosisProcedureItems>();

            foreach (string desc in objDecList)
            {
                int tooth = Convert.ToInt32(desc.Substring(0, 3));

                lstItems.Add(new DignosisProcedureItems { Tooth = tooth, Diagnosis = desc, Procedure = string.Empty });
            }

            foreach (string desc in objProcedureList)
            {
                string str = desc.Substring(0, 3);
                int tooth = Convert.ToInt32(str);

                DignosisProcedureItems obj = lstItems.FirstOrDefault(x => x.Diagnosis.StartsWith(str) && string.IsNullOrEmpty(x.Procedure));
                if (obj != null && string.IsNullOrEmpty(obj.Procedure))
                {
                    obj.Procedure = desc;
                }
                else
                {
                    lstItems.Add(new DignosisProcedureItems { Tooth = tooth, Diagnosis = string.Empty, Procedure = desc });
                }
            }

            lstItems = lstItems.OrderBy(x => x.Tooth).ToList();


            List<int> lstIsBTStart = new List<int>();
            if (lstItems != null && lstItems.Count > 0)
            {
                List<int> lstIsBabyToothDec = lstItems.Where(x => x.Diagnosis.Contains("Yes")).Select(x => x.Tooth).ToList();
                List<int> lstIsBabyToothProc = lstItems.Where(x => x.Procedure.Contains("Yes")).Select(x => x.Tooth).ToList();
                lstIsBTStart = lstIsBabyToothDec.Concat(lstIsBabyToothProc).Distinct().ToList();
            }
            if (detailTable != null && detailTable.Rows.Count > 0)
            {
                foreach (DataRow row in detailTable.Rows)
                {
                    if (row != null)
                    {
                        // Always takes index 4, whichever row the loop is on, so detailTable needs
                        // at least five rows or the indexer throws. The break below means exactly
                        // one row is imported.
                        DataRow newrow = detailTable.Rows[4];
                        if (pDentitionID == (int)DentitionType.Permanent)
                        {

                            newTable.ImportRow(newrow);
                            foreach (int tmptooth in lstIsBTStart)
                            {
                                string columnNameVC = "Tooth" + tmptooth.ToString() + "ValueCode";
                                if(newTable.Columns.Contains(columnNameVC))
                                {
                                    // Row 0 of newTable is the row just imported. Teeth with no
                                    // matching ValueCode column, such as those missing from the
                                    // tooth list, are skipped.
                                    newTable.Rows[0][columnNameVC] = (object)"1";

                                }
                            }
                        }
                        else
                        {
                            newTable.ImportRow(newrow);

                        }
                        break;
                    }
                }
            }
            return newTable;
        }

    }
}
