/*
 * Rebuilds the diagnosis or procedure selection for each tooth currently marked on the chart panel
 * from the rows of the rgvDiagnosis grid, then writes it back to per-tooth list properties, button
 * styles and tooltips. Per tooth it starts from the stored chart detail, merges the list property
 * read by reflection, adds newly checked rows with staggered ModifiedDate values, drops unchecked
 * ones and builds the tooltip text in pValue. It then reconciles the ListDigProc markers, taking
 * the latest procedure before any diagnosis. pListType and pButtionname must be set before the
 * call.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.Views.Partial.Chart;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Creates the diag proc old.
        /// </summary>
        /// <param name="toothid">The toothid.</param>
        private void CreateDiagProcOld(string toothid)
        {
            // Runs first, before the popup closes and before any grid row is read, so whatever it
            // updates is already in place when the loops below enumerate the grid.
            UpdateAbbreviationByChartTypeIDandCategory("0");

            // Both casts give the same view object and the two names are used interchangeably
            // below; the explicit cast throws InvalidCastException if View is of another type.
            var addDentalChartPartialView = (_AddDentalChart)View;
            var dentalChartPartialView = (_AddDentalChart)View;
            // The grid rows are enumerated once for every selected tooth, so each tooth sees the
            // same checked and unchecked states.
            DataItemCollection items = dentalChartPartialView.rgvDiagnosis.Items;
            // categoryName is the separator written before the next tooltip line: empty before the
            // first entry and "\r\n" after it.
            string categoryName = string.Empty;
            // pValue is shared state holding the tooltip text; it is cleared here and again for
            // each tooth, so after the call it holds only the text built for the last tooth
            // processed.
            pValue = "";
            dentalChartPartialView.popup.IsOpen = false;
            // list is the working selection for the current tooth; it is what finally gets stored
            // in that tooth's list property and summarised in pValue.
            List<DentalChartDiagProcDetail> list = null;
            // obj is the stored chart detail for the current tooth, or null when there is none.
            DentalChartDetail obj = null;
            // Starts true and becomes false only when fewer than two teeth are selected; it takes
            // part in the removal test for unchecked rows.
            bool isAvailableRadio = true;
            // Template for the reflected property name: with pListType "Diagnosis" it is
            // "list{0}Diagnosis", and formatting it with "203" gives "list203Diagnosis".
            string listStr = "list{0}" + pListType;

            //Collect Data Radio Button Selection Only Start

            var listItemAvailable = addDentalChartPartialView.pnlDentalChart
                                    .ChildrenOfType<RadPathButton>()
                                    .Where(c => ((Button)c).IsDefault && !c.Name.StartsWith("btn"))
                                    .Select(rpb => rpb.Name.Substring(rpb.Name.Length - 3, 3))
                                    .Distinct().ToList();

            // The query above takes default buttons whose names do not start with "btn" and keeps
            // the last three characters, so "Rightmaxilla203" gives "203". When none is found,
            // buttons named with "btn" are used instead and characters 3 to 5 are read, so
            // "btn203Diagnosis" also gives "203". Distinct collapses the repeated ids that several
            // buttons of one tooth would produce. A name shorter than the slice makes Substring
            // throw ArgumentOutOfRangeException.
            if (listItemAvailable == null || listItemAvailable.Count == 0)
            {
                listItemAvailable = addDentalChartPartialView.pnlDentalChart
                                    .ChildrenOfType<RadPathButton>()
                                    .Where(c => ((Button)c).IsDefault && c.Name.StartsWith("btn"))
                                    .Select(rpb => rpb.Name.Substring(3, 3))
                                    .Distinct().ToList();
            }

            // With one selected tooth, or none, the flag becomes false; with zero teeth the loop
            // below does not run at all and nothing is stored or styled.
            if (listItemAvailable.Count < 2)
            {
                isAvailableRadio = false;
            }

            //Collect Data Radio Button Selection Only End

            foreach (string tooth in listItemAvailable)
            {
                // A fresh list is made for each tooth, unless obj supplies its own collection just
                // below.
                list = new List<DentalChartDiagProcDetail>();
                pValue = "";
                categoryName = "";
                if (ListDentalChartDetails != null)
                {
                    // Matches the stored detail by comparing Tooth's string form with the
                    // three-character id; when ListDentalChartDetails is null obj is never
                    // assigned and stays null.
                    obj = ListDentalChartDetails.FirstOrDefault(a => a.Tooth.ToString() == tooth);
                }
                if (pListType == "Diagnosis")
                {
                    if (obj != null && obj.DiagnosisDetails != null)
                    {
                        // list becomes the very List instance held by obj, not a copy, so every
                        // Add and Remove made through list below also changes
                        // obj.DiagnosisDetails.
                        list = obj.DiagnosisDetails;
                    }
                }
                else
                {
                    // Every pListType other than exactly "Diagnosis" takes this branch, so such a
                    // value is handled as procedures here, while the per-tooth blocks at the end
                    // act only on the exact strings "Diagnosis" and "Procedure".
                    if (obj != null && obj.ProcedureDetails != null)
                    {
                        // Same sharing as in the diagnosis branch: obj.ProcedureDetails is edited
                        // in place through list.
                        list = obj.ProcedureDetails;
                    }
                }

                // For tooth "110" and pListType "Procedure" this yields "list110Procedure".
                string strCommand = string.Format(listStr, tooth);

                // A public instance property with exactly this name must exist for every id in
                // listItemAvailable, since GetProperty returns null for an unknown name and
                // calling GetValue on that null throws. The explicit cast throws for a value of
                // any other type; a null value passes through and is skipped below.
                var listChecked = (List<DentalChartDiagProcDetail>)GetType().GetProperty(strCommand).GetValue(this);

                // Merges entries kept in that property into list, skipping any whose DiagProcID is
                // already present, so an id held by both obj and the property appears once.
                if (listChecked != null && listChecked.Count > 0)
                {
                    foreach (var item in listChecked)
                    {
                        if (!list.Exists(a => a.DiagProcID == item.DiagProcID))
                        {
                            list.Add(item);
                        }
                    }
                }

                // Holds the detail created for a newly checked row; it is reassigned for each such
                // row.
                DentalChartDiagProcDetail dentalChartDiagProcDetail = null;
                // CheckedList is replaced on every tooth pass; because the grid rows are the same
                // each pass, it ends up with the same IDs and types whichever tooth ran last.
                CheckedList = new List<DiagnosisProcedureModel>();

                // count and timeCount stagger ModifiedDate for rows added in this pass: the first
                // new row gets the converted current time, the second that time plus 1000 ms, the
                // third plus 1500 ms, and each later one 500 ms more. The offsets let the
                // OrderByDescending(ModifiedDate) picks below treat later grid rows as newer even
                // when they share the same clock reading.
                int count = 0;
                int timeCount = 500;

                // Rows are dynamic, so IsChecked, InitialChecked, ID, Abbreviation and
                // CategoryName are bound at run time; a row type lacking one of them throws
                // RuntimeBinderException when that member is reached.
                foreach (dynamic item in items)
                {
                    // The timestamp is taken for each row and converted to the zone named by the
                    // TimeZone app setting; FindSystemTimeZoneById throws
                    // TimeZoneNotFoundException for an unknown id and ArgumentNullException when
                    // the setting is absent.
                    DateTime time = DateTime.Now;
                    TimeZoneInfo cstZone = TimeZoneInfo.FindSystemTimeZoneById(ConfigurationManager.AppSettings["TimeZone"]);
                    DateTime cstTime = TimeZoneInfo.ConvertTime(time, cstZone);

                    // Comparing with true means a null IsChecked goes to the else branch instead
                    // of throwing.
                    if (item.IsChecked == true)
                    {
                        // Only rows whose ID is not yet in list create a detail; rows already
                        // present keep their existing entry and ModifiedDate, and count does not
                        // advance for them.
                        if (list.FirstOrDefault(x => x.DiagProcID == item.ID) == null)
                        {
                            count++;

                            // The new detail is typed as a diagnosis or procedure below, and that
                            // Type drives the split between procedures and diagnoses when markers
                            // are chosen later.
                            dentalChartDiagProcDetail = new DentalChartDiagProcDetail();
                            dentalChartDiagProcDetail.DiagProcID = item.ID;
                            ((DiagnosisProcedureModel)dentalChartDiagProcDetail).IsChecked = true;
                            // Convert.ToInt32 turns "203" into 203; since the id was cut from a
                            // button name, any non-digit character there throws FormatException.
                            dentalChartDiagProcDetail.ToothNumber = Convert.ToInt32(tooth);
                            // Abbreviation is copied from the grid row at this moment; later
                            // changes to the row do not reach the detail.
                            dentalChartDiagProcDetail.DiagProcAbbreviation = item.Abbreviation;

                            // For count 2, timeCount goes from 500 to 1000 and the date is one
                            // second after cstTime; for count 1 timeCount is left at 500 and
                            // unused.
                            if (count > 1)
                            {
                                timeCount = timeCount + 500;
                                // Each offset is added to this row's own freshly read time, not to
                                // the first row's, so the spacing is at least the stated offset.
                                dentalChartDiagProcDetail.ModifiedDate = cstTime.AddMilliseconds(timeCount);
                            }
                            else
                            {
                                dentalChartDiagProcDetail.ModifiedDate = cstTime;
                            }

                            if (pListType == "Diagnosis")
                            {
                                ((DiagnosisProcedureModel)dentalChartDiagProcDetail).Type = DiagnosisProcedureType.Diagnosis;
                            }
                            else
                            {
                                ((DiagnosisProcedureModel)dentalChartDiagProcDetail).Type = DiagnosisProcedureType.Procedure;
                            }

                            // Appended after any stored and reflected entries, so new rows sit at
                            // the end of list.
                            list.Add(dentalChartDiagProcDetail);
                        }

                        // CheckedList gets one entry for every checked row, including rows that
                        // were already in list and therefore created no new detail.
                        var checkedList = new DiagnosisProcedureModel
                        {
                            ID = item.ID,
                            IsChecked = true,
                        };

                        // The entry's Type follows pListType; any value other than "Diagnosis"
                        // marks it as a procedure.
                        if (pListType == "Diagnosis")
                        {
                            checkedList.Type = DiagnosisProcedureType.Diagnosis;
                        }
                        else
                        {
                            checkedList.Type = DiagnosisProcedureType.Procedure;
                        }

                        CheckedList.Add(checkedList);
                    }
                    else
                    {
                        // Read case by case with boolean IsChecked and InitialChecked: IsChecked
                        // is false in this branch, so the first clause covers a single selected
                        // tooth or an initially checked row, and the second covers several teeth
                        // with an initially unchecked row. Together they hold whenever list
                        // contains the row's ID, so every unchecked row present in list is
                        // dropped.
                        if ((list.Exists(a => a.DiagProcID == item.ID) && (!isAvailableRadio || item.InitialChecked)) ||
                            (list.Exists(a => a.DiagProcID == item.ID) && isAvailableRadio && (!item.IsChecked && !item.InitialChecked)))
                        {
                            // Only the first entry carrying that DiagProcID is taken and removed
                            // from list.
                            DentalChartDiagProcDetail dentalChartDiagProcDetail1 = list.FirstOrDefault(a => a.DiagProcID == item.ID);

                            list.Remove(dentalChartDiagProcDetail1);
                            // Removes the same object from obj's collection as well; when list
                            // already is that collection the entry is gone and Remove simply
                            // returns false.
                            if (obj != null)
                            {
                                if (pListType == "Diagnosis")
                                {
                                    obj.DiagnosisDetails?.Remove(dentalChartDiagProcDetail1);
                                }
                                else
                                {
                                    obj.ProcedureDetails?.Remove(dentalChartDiagProcDetail1);
                                }
                            }

                            // Clears the ListDigProc marker whose BtnId is the tooth id itself and
                            // whose DiagProcId and Type match this row; Type is compared with the
                            // raw pListType string, and only the first match is removed.
                            if (ListDigProc != null && ListDigProc.Exists(a => a.BtnId == tooth && a.DiagProcId == item.ID && a.Type == pListType))
                            {
                                var diagProc = ListDigProc.FirstOrDefault(a => a.BtnId == tooth && a.DiagProcId == item.ID && a.Type == pListType);
                                // Removing a marker here does not stop the reconciliation further
                                // down from creating or updating one for the same tooth.
                                ListDigProc.Remove(diagProc);
                            }
                            else if (Convert.ToInt32(dentalChartPartialView.rcbDentitionType.SelectedValue) == (int)DentitionType.Deciduous)
                            {
                                // Under Deciduous dentition the marker may be held under a mapped
                                // id instead, tried only when no direct match was found.
                                string checkTooth = string.Empty;
                                // The mapping keeps the last two digits and turns a first digit of
                                // 1, 2, 3 or 4 into 5, 6, 7 or 8, so "203" becomes "603". The
                                // chained Replace calls work on a one-character string, so at most
                                // one of them changes it; an id shorter than three characters
                                // makes Substring throw.
                                string restToothID = tooth.ToString().Substring(1, 2);
                                checkTooth = tooth.ToString().Substring(0, 1)
                                    .Replace('1', '5')
                                    .Replace('2', '6')
                                    .Replace('3', '7')
                                    .Replace('4', '8') + restToothID;

                                // Same match as the direct one, against the mapped id.
                                if (ListDigProc != null && ListDigProc.Exists(a => a.BtnId == checkTooth && a.DiagProcId == item.ID && a.Type == pListType))
                                {
                                    var diagProc = ListDigProc.FirstOrDefault(a => a.BtnId == checkTooth && a.DiagProcId == item.ID && a.Type == pListType);
                                    ListDigProc.Remove(diagProc);
                                }
                            }
                        }
                    }

                    // Runs for checked and unchecked rows alike after the edits above, so the
                    // tooltip lists exactly the rows whose ID remains in list, in grid order.
                    if (list.Exists(a => a.DiagProcID == item.ID))
                    {
                        // Each line reads "CategoryName:  Abbreviation" with two spaces; two
                        // matching rows give "A:  x\r\nB:  y", with no trailing newline.
                        pValue += categoryName + item.CategoryName + ":  " + item.Abbreviation;
                        categoryName = "\r\n";
                    }
                }

                // Second phase: reconciles ListDigProc with every stored chart detail, not only
                // the selected teeth, looking markers up by BtnId.
                if (ListDentalChartDetails != null)
                {
                    foreach (var item in ListDentalChartDetails)
                    {
                        // dp becomes the entry whose id and type the tooth's marker should show,
                        // or stays null when there is none.
                        DentalChartDiagProcDetail dp = null;
                        DiagnosisProcedure dprocItem = null;

                        //check listviewmodel 
                        if (ListDigProc.Exists(a => a.BtnId == item.Tooth.ToString()))
                        {
                            // Only the first marker with this BtnId is reused.
                            dprocItem = ListDigProc.FirstOrDefault(a => a.BtnId == item.Tooth.ToString());
                        }
                        else
                        {
                            // A new marker starts with no Type and no DiagProcId and is added to
                            // ListDigProc at once; if no dp is found for the tooth it is removed
                            // again further down.
                            dprocItem = new DiagnosisProcedure();

                            //here add for childTooth
                            if (Convert.ToInt32(dentalChartPartialView.rcbDentitionType.SelectedValue) == (int)DentitionType.Deciduous)
                            {
                                string forDeciduous = item.Tooth.ToString().Substring(1, 2);
                                // Same first-digit mapping as above, so tooth "104" gets BtnId
                                // "504".
                                dprocItem.BtnId = item.Tooth.ToString().Substring(0, 1)
                                    .Replace('1', '5')
                                    .Replace('2', '6')
                                    .Replace('3', '7')
                                    .Replace('4', '8') + forDeciduous;
                            }
                            else
                            {
                                dprocItem.BtnId = item.Tooth.ToString();
                            }
                            // Adding before dp is chosen means the remove calls below are what
                            // take an unneeded marker out again.
                            ListDigProc.Add(dprocItem);
                        }

                        // Procedures take precedence: a tooth with any stored procedure, or the
                        // toothid tooth when list holds a procedure, is resolved from procedures,
                        // and otherwise from diagnoses. For the toothid tooth, entries in list win
                        // over the stored ones; within the chosen source the entry with the latest
                        // ModifiedDate is taken.
                        if ((item.ProcedureDetails != null && item.ProcedureDetails.Count > 0) || (item.Tooth.ToString() == toothid && list.Exists(a => ((DiagnosisProcedureModel)a).Type == DiagnosisProcedureType.Procedure)))
                        {
                            // Only the tooth equal to toothid looks at list, because list was
                            // built for the tooth being processed rather than for the detail
                            // visited here.
                            if (item.Tooth.ToString() == toothid)
                            {
                                if (list.Exists(a => ((DiagnosisProcedureModel)a).Type == DiagnosisProcedureType.Procedure))
                                {
                                    // Example: new procedures stamped t and t+1000 ms give the
                                    // t+1000 ms one, the later row in grid order.
                                    dp = list.Where(a => ((DiagnosisProcedureModel)a).Type == DiagnosisProcedureType.Procedure).Select(a => a).OrderByDescending(a => a.ModifiedDate).FirstOrDefault();
                                }
                                else
                                {
                                    // Reached only when ProcedureDetails is non-empty: list held
                                    // no procedure, so the outer test must have passed on
                                    // ProcedureDetails.
                                    dp = item.ProcedureDetails.OrderByDescending(a => a.ModifiedDate).FirstOrDefault();
                                }
                            }
                            else
                            {
                                // Any other tooth uses only its own stored procedures.
                                dp = item.ProcedureDetails.OrderByDescending(a => a.ModifiedDate).FirstOrDefault();
                            }
                        }
                        else
                        {
                            // When neither list nor the stored diagnoses have entries, dp stays
                            // null and the marker is removed below unless it is a procedure
                            // marker.
                            if (item.Tooth.ToString() == toothid)
                            {
                                if (list.Exists(a => ((DiagnosisProcedureModel)a).Type == DiagnosisProcedureType.Diagnosis))
                                {
                                    dp = list.Where(a => ((DiagnosisProcedureModel)a).Type == DiagnosisProcedureType.Diagnosis).Select(a => a).OrderByDescending(a => a.ModifiedDate).FirstOrDefault();
                                }
                                else if (item.DiagnosisDetails != null && item.DiagnosisDetails.Count > 0)
                                {
                                    // Falls back to the stored diagnoses when list has no
                                    // diagnosis for this tooth.
                                    dp = item.DiagnosisDetails.OrderByDescending(a => a.ModifiedDate).FirstOrDefault();
                                }
                            }
                            else if (item.DiagnosisDetails != null && item.DiagnosisDetails.Count > 0)
                            {
                                dp = item.DiagnosisDetails.OrderByDescending(a => a.ModifiedDate).FirstOrDefault();
                            }
                        }

                        // Guards a procedure marker: a marker whose Type is "Procedure" is only
                        // rewritten by a procedure dp and is left as it is when dp is a diagnosis
                        // or null. Markers with an empty or "Diagnosis" Type are always updated or
                        // removed.
                        if (string.IsNullOrEmpty(dprocItem.Type) || (dprocItem.Type != "Procedure") || (dprocItem.Type == "Procedure" && dp != null && ((DiagnosisProcedureModel)dp).Type == DiagnosisProcedureType.Procedure))
                        {
                            if (dp != null)
                            {
                                // Under Deciduous dentition, if a marker under the mapped id
                                // already carries this DiagProcId, the marker found or created
                                // here is removed instead of being updated.
                                if (Convert.ToInt32(dentalChartPartialView.rcbDentitionType.SelectedValue) == (int)DentitionType.Deciduous)
                                {
                                    string pItemTooth = string.Empty;
                                    // Same first-digit mapping as above, applied to the detail's
                                    // own tooth.
                                    string restToothID = item.Tooth.ToString().Substring(1, 2);
                                    pItemTooth = item.Tooth.ToString().Substring(0, 1)
                                        .Replace('1', '5')
                                        .Replace('2', '6')
                                        .Replace('3', '7')
                                        .Replace('4', '8') + restToothID;

                                    if (ListDigProc.Exists(a => a.BtnId == pItemTooth && a.DiagProcId == dp.DiagProcID))
                                    {
                                        ListDigProc.Remove(dprocItem);
                                    }
                                    else
                                    {
                                        // The marker takes the chosen entry's id and a type string
                                        // that replaces whatever it held.
                                        dprocItem.DiagProcId = dp.DiagProcID;
                                        // Type is stored as the string "Procedure" or "Diagnosis",
                                        // the same strings matched against pListType when markers
                                        // are cleared above.
                                        dprocItem.Type = ((DiagnosisProcedureModel)dp).Type == DiagnosisProcedureType.Procedure ? "Procedure" : "Diagnosis";
                                    }
                                }
                                else
                                {
                                    // Permanent dentition updates the marker without the mapped-id
                                    // check.
                                    dprocItem.DiagProcId = dp.DiagProcID;
                                    dprocItem.Type = ((DiagnosisProcedureModel)dp).Type == DiagnosisProcedureType.Procedure ? "Procedure" : "Diagnosis";
                                }
                            }
                            else
                            {
                                // Nothing is left to show for this tooth, so its marker is
                                // dropped.
                                ListDigProc.Remove(dprocItem);
                            }
                        }
                    }
                }

                // Third phase: selected teeth without a stored chart detail get their marker from
                // the reflected list properties instead.
                if (listItemAvailable != null)
                {
                    foreach (string bmp in listItemAvailable)
                    {
                        // Overwrites the parameter; after this loop toothid holds the last entry
                        // of listItemAvailable, and that value is what later passes of the outer
                        // loop compare against in the dp selection above.
                        toothid = bmp;
                        if (ListDentalChartDetails != null)
                        {
                            // Teeth that have a stored detail were handled in the previous phase
                            // and are skipped here.
                            if (ListDentalChartDetails.Exists(a => a.Tooth.ToString() == toothid))
                                continue;
                        }
                        string cmd = string.Empty;
                        // With several selected teeth the id comes from the loop; with one it is
                        // cut from pButtionname, so "btn203Procedure" gives "203", which need not
                        // equal toothid.
                        if (listItemAvailable.Count > 1)
                        {
                            cmd = "list" + toothid;
                        }
                        else
                        {
                            // pButtionname must be at least six characters long here or Substring
                            // throws.
                            cmd = "list" + pButtionname.Substring(3, 3);
                        }

                        // The opposite list type is read: for pListType "Procedure" the property
                        // is, for example, "list203Diagnosis", and every other pListType reads the
                        // Procedure list.
                        if (pListType == "Procedure")
                        {
                            cmd = cmd + "Diagnosis";
                        }
                        else
                        {
                            cmd = cmd + "Procedure";
                        }

                        // The as cast gives null for a value of another type instead of throwing,
                        // but an unknown property name still makes GetValue on a null PropertyInfo
                        // throw.
                        var selectedValue = GetType().GetProperty(cmd).GetValue(this) as List<DentalChartDiagProcDetail>;

                        // Combines the opposite-type entries with list, so the marker can reflect
                        // both diagnoses and procedures.
                        List<DentalChartDiagProcDetail> listDiagProcDetail = new List<DentalChartDiagProcDetail>();

                        if (selectedValue != null && selectedValue.Count > 0)
                        {
                            // Reflected entries go first, which matters for ties in the date
                            // ordering below.
                            listDiagProcDetail.AddRange(selectedValue);
                        }

                        if (list != null && list.Count > 0)
                        {
                            // list is the one built for the current outer tooth, and it is added
                            // for each tooth visited in this inner loop.
                            listDiagProcDetail.AddRange(list);
                        }

                        // The marker is looked up by the same id it is created with. Under
                        // dentition type 419 that is the mapped id.
                        string markerId = toothid;
                        if (Convert.ToInt32(dentalChartPartialView.rcbDentitionType.SelectedValue) == (int)DentitionType.Deciduous)
                        {
                            // For example "104" becomes "504", and "311" becomes "711".
                            markerId = toothid.Substring(0, 1)
                                .Replace('1', '5')
                                .Replace('2', '6')
                                .Replace('3', '7')
                                .Replace('4', '8') + toothid.Substring(1, 2);
                        }
                        DiagnosisProcedure dprocItem = ListDigProc.FirstOrDefault(a => a.BtnId == markerId);

                        // listDiagProcDetail is never null here; only its count decides between
                        // setting and removing the marker.
                        if (listDiagProcDetail != null && listDiagProcDetail.Count > 0)
                        {
                            DentalChartDiagProcDetail dp = null;

                            // A missing marker is created under the same id used for the lookup
                            // and added before dp is chosen.
                            if (dprocItem == null)
                            {
                                dprocItem = new DiagnosisProcedure();
                                if (Convert.ToInt32(dentalChartPartialView.rcbDentitionType.SelectedValue) == (int)DentitionType.Deciduous)
                                {
                                    string forDeciduous = toothid.Substring(1, 2);
                                    dprocItem.BtnId = toothid.Substring(0, 1)
                                        .Replace('1', '5')
                                        .Replace('2', '6')
                                        .Replace('3', '7')
                                        .Replace('4', '8') + forDeciduous;
                                }
                                else
                                {
                                    dprocItem.BtnId = toothid;
                                }
                                ListDigProc.Add(dprocItem);
                            }

                            // Any procedure beats every diagnosis; within the chosen type the
                            // latest ModifiedDate wins, and because OrderByDescending is stable,
                            // equal dates resolve to the earlier entry, so reflected entries beat
                            // those from list.
                            if (listDiagProcDetail.Exists(a => ((DiagnosisProcedureModel)a).Type == DiagnosisProcedureType.Procedure))
                            {
                                dp = listDiagProcDetail.Where(a => ((DiagnosisProcedureModel)a).Type == DiagnosisProcedureType.Procedure).Select(a => a).OrderByDescending(a => a.ModifiedDate).FirstOrDefault();
                            }
                            else
                            {
                                // Reached when no procedure exists; only entries typed as
                                // diagnoses are considered.
                                dp = listDiagProcDetail.Where(a => ((DiagnosisProcedureModel)a).Type == DiagnosisProcedureType.Diagnosis).Select(a => a).OrderByDescending(a => a.ModifiedDate).FirstOrDefault();
                            }

                            // Unlike the previous phase there is no guard here, so a "Procedure"
                            // marker is overwritten by a diagnosis when that is all the combined
                            // list holds.
                            dprocItem.DiagProcId = dp.DiagProcID;
                            dprocItem.Type = ((DiagnosisProcedureModel)dp).Type == DiagnosisProcedureType.Procedure ? "Procedure" : "Diagnosis";
                        }
                        else
                        {
                            // With nothing selected for the tooth an existing marker is dropped,
                            // and a missing one is not created.
                            if (dprocItem != null)
                            {
                                ListDigProc.Remove(dprocItem);
                            }
                        }
                    }
                }

                // Last phase stores list and shows it on the tooth's buttons. Each id has its own
                // if block, so only the block whose id equals tooth runs, and an id outside
                // 101–110, 201–210, 301–311 and 401–411 is neither stored nor styled.
                if (pListType == "Diagnosis")
                {
                    if (tooth == "110")
                    {
                        // The block acts when the clicked button is this tooth's diagnosis button
                        // or when the tooth's chart button is default; a tooth found through its
                        // default chart button therefore always passes the second test.
                        if (pButtionname == "btn110Diagnosis" || dentalChartPartialView.Leftmaxilla110.IsDefault)
                        {
                            // The property receives the same List instance as list, which may be
                            // obj.DiagnosisDetails, so later edits through either name show in
                            // both. The style is set to NotEmptyData first and replaced by
                            // EmptyData when the list is empty.
                            list110Diagnosis = list; dentalChartPartialView.btn110Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            // Diagnosis tooltips go into the Content of the matching ttp element
                            // rather than into the button's ToolTip property.
                            dentalChartPartialView.ttp110Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn110Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    // Same pattern for tooth 109; the blocks differ only in the id, the button
                    // names and which chart button's IsDefault is read.
                    if (tooth == "109")
                    {
                        if (pButtionname == "btn109Diagnosis" || dentalChartPartialView.Leftmaxilla109.IsDefault)
                        {
                            // After this call list109Diagnosis refers to the list built for 109 in
                            // this pass, replacing the previous object instead of merging into it.
                            list109Diagnosis = list; dentalChartPartialView.btn109Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp109Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn109Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    // The Leftmaxilla group runs downward from 110 to 101, one block per id.
                    if (tooth == "108")
                    {
                        if (pButtionname == "btn108Diagnosis" || dentalChartPartialView.Leftmaxilla108.IsDefault)
                        {
                            list108Diagnosis = list; dentalChartPartialView.btn108Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp108Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn108Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "107")
                    {
                        if (pButtionname == "btn107Diagnosis" || dentalChartPartialView.Leftmaxilla107.IsDefault)
                        {
                            list107Diagnosis = list; dentalChartPartialView.btn107Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp107Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn107Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "106")
                    {
                        if (pButtionname == "btn106Diagnosis" || dentalChartPartialView.Leftmaxilla106.IsDefault)
                        {
                            list106Diagnosis = list; dentalChartPartialView.btn106Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp106Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn106Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "105")
                    {
                        if (pButtionname == "btn105Diagnosis" || dentalChartPartialView.Leftmaxilla105.IsDefault)
                        {
                            list105Diagnosis = list; dentalChartPartialView.btn105Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp105Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn105Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "104")
                    {
                        if (pButtionname == "btn104Diagnosis" || dentalChartPartialView.Leftmaxilla104.IsDefault)
                        {
                            list104Diagnosis = list; dentalChartPartialView.btn104Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp104Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn104Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "103")
                    {
                        if (pButtionname == "btn103Diagnosis" || dentalChartPartialView.Leftmaxilla103.IsDefault)
                        {
                            list103Diagnosis = list; dentalChartPartialView.btn103Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp103Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn103Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "102")
                    {
                        if (pButtionname == "btn102Diagnosis" || dentalChartPartialView.Leftmaxilla102.IsDefault)
                        {
                            list102Diagnosis = list; dentalChartPartialView.btn102Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp102Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn102Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "101")
                    {
                        if (pButtionname == "btn101Diagnosis" || dentalChartPartialView.Leftmaxilla101.IsDefault)
                        {
                            list101Diagnosis = list; dentalChartPartialView.btn101Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp101Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn101Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    // From 201 the gating chart buttons are the Rightmaxilla ones, ascending from
                    // 201 to 210.
                    if (tooth == "201")
                    {
                        if (pButtionname == "btn201Diagnosis" || dentalChartPartialView.Rightmaxilla201.IsDefault)
                        {
                            list201Diagnosis = list; dentalChartPartialView.btn201Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp201Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn201Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "202")
                    {
                        if (pButtionname == "btn202Diagnosis" || dentalChartPartialView.Rightmaxilla202.IsDefault)
                        {
                            list202Diagnosis = list; dentalChartPartialView.btn202Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp202Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn202Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "203")
                    {
                        if (pButtionname == "btn203Diagnosis" || dentalChartPartialView.Rightmaxilla203.IsDefault)
                        {
                            list203Diagnosis = list; dentalChartPartialView.btn203Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp203Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn203Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "204")
                    {
                        if (pButtionname == "btn204Diagnosis" || dentalChartPartialView.Rightmaxilla204.IsDefault)
                        {
                            list204Diagnosis = list; dentalChartPartialView.btn204Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp204Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn204Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "205")
                    {
                        if (pButtionname == "btn205Diagnosis" || dentalChartPartialView.Rightmaxilla205.IsDefault)
                        {
                            list205Diagnosis = list; dentalChartPartialView.btn205Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp205Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn205Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "206")
                    {
                        if (pButtionname == "btn206Diagnosis" || dentalChartPartialView.Rightmaxilla206.IsDefault)
                        {
                            list206Diagnosis = list; dentalChartPartialView.btn206Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp206Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn206Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "207")
                    {
                        if (pButtionname == "btn207Diagnosis" || dentalChartPartialView.Rightmaxilla207.IsDefault)
                        {
                            list207Diagnosis = list; dentalChartPartialView.btn207Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp207Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn207Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "208")
                    {
                        if (pButtionname == "btn208Diagnosis" || dentalChartPartialView.Rightmaxilla208.IsDefault)
                        {
                            list208Diagnosis = list; dentalChartPartialView.btn208Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp208Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn208Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "209")
                    {
                        if (pButtionname == "btn209Diagnosis" || dentalChartPartialView.Rightmaxilla209.IsDefault)
                        {
                            list209Diagnosis = list; dentalChartPartialView.btn209Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp209Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn209Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "210")
                    {
                        if (pButtionname == "btn210Diagnosis" || dentalChartPartialView.Rightmaxilla210.IsDefault)
                        {
                            list210Diagnosis = list; dentalChartPartialView.btn210Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp210Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn210Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    // The lower rows run from 411 down to 401 through the LeftMandible buttons and
                    // then from 301 up to 311 through the RightMandible buttons; these two groups
                    // have eleven ids each, against ten in the upper groups.
                    if (tooth == "411")
                    {
                        if (pButtionname == "btn411Diagnosis" || dentalChartPartialView.LeftMandible411.IsDefault)
                        {
                            list411Diagnosis = list; dentalChartPartialView.btn411Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp411Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn411Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "410")
                    {
                        if (pButtionname == "btn410Diagnosis" || dentalChartPartialView.LeftMandible410.IsDefault)
                        {
                            list410Diagnosis = list; dentalChartPartialView.btn410Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp410Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn410Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "409")
                    {
                        if (pButtionname == "btn409Diagnosis" || dentalChartPartialView.LeftMandible409.IsDefault)
                        {
                            list409Diagnosis = list; dentalChartPartialView.btn409Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp409Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn409Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "408")
                    {
                        if (pButtionname == "btn408Diagnosis" || dentalChartPartialView.LeftMandible408.IsDefault)
                        {
                            list408Diagnosis = list; dentalChartPartialView.btn408Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp408Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn408Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "407")
                    {
                        if (pButtionname == "btn407Diagnosis" || dentalChartPartialView.LeftMandible407.IsDefault)
                        {
                            list407Diagnosis = list; dentalChartPartialView.btn407Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp407Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn407Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "406")
                    {
                        if (pButtionname == "btn406Diagnosis" || dentalChartPartialView.LeftMandible406.IsDefault)
                        {
                            list406Diagnosis = list; dentalChartPartialView.btn406Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp406Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn406Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "405")
                    {
                        if (pButtionname == "btn405Diagnosis" || dentalChartPartialView.LeftMandible405.IsDefault)
                        {
                            list405Diagnosis = list; dentalChartPartialView.btn405Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp405Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn405Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "404")
                    {
                        if (pButtionname == "btn404Diagnosis" || dentalChartPartialView.LeftMandible404.IsDefault)
                        {
                            list404Diagnosis = list; dentalChartPartialView.btn404Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp404Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn404Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "403")
                    {
                        if (pButtionname == "btn403Diagnosis" || dentalChartPartialView.LeftMandible403.IsDefault)
                        {
                            list403Diagnosis = list; dentalChartPartialView.btn403Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp403Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn403Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "402")
                    {
                        if (pButtionname == "btn402Diagnosis" || dentalChartPartialView.LeftMandible402.IsDefault)
                        {
                            list402Diagnosis = list; dentalChartPartialView.btn402Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp402Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn402Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "401")
                    {
                        if (pButtionname == "btn401Diagnosis" || dentalChartPartialView.LeftMandible401.IsDefault)
                        {
                            list401Diagnosis = list; dentalChartPartialView.btn401Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp401Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn401Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    // RightMandible301 gates tooth 301, and so on up to 311.
                    if (tooth == "301")
                    {
                        if (pButtionname == "btn301Diagnosis" || dentalChartPartialView.RightMandible301.IsDefault)
                        {
                            list301Diagnosis = list; dentalChartPartialView.btn301Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp301Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn301Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "302")
                    {
                        if (pButtionname == "btn302Diagnosis" || dentalChartPartialView.RightMandible302.IsDefault)
                        {
                            list302Diagnosis = list; dentalChartPartialView.btn302Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp302Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn302Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "303")
                    {
                        if (pButtionname == "btn303Diagnosis" || dentalChartPartialView.RightMandible303.IsDefault)
                        {
                            list303Diagnosis = list; dentalChartPartialView.btn303Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp303Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn303Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "304")
                    {
                        if (pButtionname == "btn304Diagnosis" || dentalChartPartialView.RightMandible304.IsDefault)
                        {
                            list304Diagnosis = list; dentalChartPartialView.btn304Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp304Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn304Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "305")
                    {
                        if (pButtionname == "btn305Diagnosis" || dentalChartPartialView.RightMandible305.IsDefault)
                        {
                            list305Diagnosis = list; dentalChartPartialView.btn305Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp305Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn305Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "306")
                    {
                        if (pButtionname == "btn306Diagnosis" || dentalChartPartialView.RightMandible306.IsDefault)
                        {
                            list306Diagnosis = list; dentalChartPartialView.btn306Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp306Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn306Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "307")
                    {
                        if (pButtionname == "btn307Diagnosis" || dentalChartPartialView.RightMandible307.IsDefault)
                        {
                            list307Diagnosis = list; dentalChartPartialView.btn307Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp307Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn307Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "308")
                    {
                        if (pButtionname == "btn308Diagnosis" || dentalChartPartialView.RightMandible308.IsDefault)
                        {
                            list308Diagnosis = list; dentalChartPartialView.btn308Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp308Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn308Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "309")
                    {
                        if (pButtionname == "btn309Diagnosis" || dentalChartPartialView.RightMandible309.IsDefault)
                        {
                            list309Diagnosis = list; dentalChartPartialView.btn309Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp309Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn309Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "310")
                    {
                        if (pButtionname == "btn310Diagnosis" || dentalChartPartialView.RightMandible310.IsDefault)
                        {
                            list310Diagnosis = list; dentalChartPartialView.btn310Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp310Diagnosis.Content = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn310Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "311")
                    {
                        if (pButtionname == "btn311Diagnosis" || dentalChartPartialView.RightMandible311.IsDefault)
                        {
                            list311Diagnosis = list; dentalChartPartialView.btn311Diagnosis.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.ttp311Diagnosis.Content = pValue;
                            // An empty list still replaces the property, so unchecking every row
                            // clears the stored selection for the tooth.
                            if (list.Count == 0)
                                dentalChartPartialView.btn311Diagnosis.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                }

                // Procedure counterpart of the blocks above; it runs only when pListType is
                // exactly "Procedure", and both groups are skipped for any other value even though
                // the earlier phases treated such a value as procedures.
                if (pListType == "Procedure")
                {
                    if (tooth == "110")
                    {
                        // Matches pListType's button name, for example "btn110Procedure", against
                        // pButtionname.
                        if (pButtionname == "btn110Procedure" || dentalChartPartialView.Leftmaxilla110.IsDefault)
                        {
                            // Stores the shared list instance as with diagnoses; when it is
                            // obj.ProcedureDetails, both names refer to one list.
                            list110Procedure = list; dentalChartPartialView.btn110Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            // Unlike the diagnosis blocks, the text goes straight into the
                            // button's ToolTip property; pValue is a plain string with CRLF
                            // separators.
                            dentalChartPartialView.btn110Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn110Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "109")
                    {
                        if (pButtionname == "btn109Procedure" || dentalChartPartialView.Leftmaxilla109.IsDefault)
                        {
                            list109Procedure = list; dentalChartPartialView.btn109Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn109Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn109Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "108")
                    {
                        if (pButtionname == "btn108Procedure" || dentalChartPartialView.Leftmaxilla108.IsDefault)
                        {
                            list108Procedure = list; dentalChartPartialView.btn108Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn108Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn108Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "107")
                    {
                        if (pButtionname == "btn107Procedure" || dentalChartPartialView.Leftmaxilla107.IsDefault)
                        {
                            list107Procedure = list; dentalChartPartialView.btn107Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn107Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn107Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "106")
                    {
                        if (pButtionname == "btn106Procedure" || dentalChartPartialView.Leftmaxilla106.IsDefault)
                        {
                            list106Procedure = list; dentalChartPartialView.btn106Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn106Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn106Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "105")
                    {
                        if (pButtionname == "btn105Procedure" || dentalChartPartialView.Leftmaxilla105.IsDefault)
                        {
                            list105Procedure = list; dentalChartPartialView.btn105Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn105Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn105Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "104")
                    {
                        if (pButtionname == "btn104Procedure" || dentalChartPartialView.Leftmaxilla104.IsDefault)
                        {
                            list104Procedure = list; dentalChartPartialView.btn104Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn104Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn104Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "103")
                    {
                        if (pButtionname == "btn103Procedure" || dentalChartPartialView.Leftmaxilla103.IsDefault)
                        {
                            list103Procedure = list; dentalChartPartialView.btn103Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn103Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn103Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "102")
                    {
                        if (pButtionname == "btn102Procedure" || dentalChartPartialView.Leftmaxilla102.IsDefault)
                        {
                            list102Procedure = list; dentalChartPartialView.btn102Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn102Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn102Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "101")
                    {
                        if (pButtionname == "btn101Procedure" || dentalChartPartialView.Leftmaxilla101.IsDefault)
                        {
                            list101Procedure = list; dentalChartPartialView.btn101Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn101Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn101Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    // Upper right group, 201 to 210, gated by the Rightmaxilla buttons.
                    if (tooth == "201")
                    {
                        if (pButtionname == "btn201Procedure" || dentalChartPartialView.Rightmaxilla201.IsDefault)
                        {
                            list201Procedure = list; dentalChartPartialView.btn201Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn201Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn201Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "202")
                    {
                        if (pButtionname == "btn202Procedure" || dentalChartPartialView.Rightmaxilla202.IsDefault)
                        {
                            list202Procedure = list; dentalChartPartialView.btn202Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn202Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn202Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "203")
                    {
                        if (pButtionname == "btn203Procedure" || dentalChartPartialView.Rightmaxilla203.IsDefault)
                        {
                            list203Procedure = list; dentalChartPartialView.btn203Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn203Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn203Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "204")
                    {
                        if (pButtionname == "btn204Procedure" || dentalChartPartialView.Rightmaxilla204.IsDefault)
                        {
                            list204Procedure = list; dentalChartPartialView.btn204Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn204Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn204Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "205")
                    {
                        if (pButtionname == "btn205Procedure" || dentalChartPartialView.Rightmaxilla205.IsDefault)
                        {
                            list205Procedure = list; dentalChartPartialView.btn205Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn205Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn205Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "206")
                    {
                        if (pButtionname == "btn206Procedure" || dentalChartPartialView.Rightmaxilla206.IsDefault)
                        {
                            list206Procedure = list; dentalChartPartialView.btn206Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn206Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn206Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "207")
                    {
                        if (pButtionname == "btn207Procedure" || dentalChartPartialView.Rightmaxilla207.IsDefault)
                        {
                            list207Procedure = list; dentalChartPartialView.btn207Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn207Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn207Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "208")
                    {
                        if (pButtionname == "btn208Procedure" || dentalChartPartialView.Rightmaxilla208.IsDefault)
                        {
                            list208Procedure = list; dentalChartPartialView.btn208Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn208Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn208Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "209")
                    {
                        if (pButtionname == "btn209Procedure" || dentalChartPartialView.Rightmaxilla209.IsDefault)
                        {
                            list209Procedure = list; dentalChartPartialView.btn209Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn209Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn209Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "210")
                    {
                        if (pButtionname == "btn210Procedure" || dentalChartPartialView.Rightmaxilla210.IsDefault)
                        {
                            list210Procedure = list; dentalChartPartialView.btn210Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn210Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn210Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    // Lower left group, 411 down to 401, gated by the LeftMandible buttons.
                    if (tooth == "411")
                    {
                        if (pButtionname == "btn411Procedure" || dentalChartPartialView.LeftMandible411.IsDefault)
                        {
                            list411Procedure = list; dentalChartPartialView.btn411Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn411Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn411Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "410")
                    {
                        if (pButtionname == "btn410Procedure" || dentalChartPartialView.LeftMandible410.IsDefault)
                        {
                            list410Procedure = list; dentalChartPartialView.btn410Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn410Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn410Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "409")
                    {
                        if (pButtionname == "btn409Procedure" || dentalChartPartialView.LeftMandible409.IsDefault)
                        {
                            list409Procedure = list; dentalChartPartialView.btn409Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn409Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn409Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "408")
                    {
                        if (pButtionname == "btn408Procedure" || dentalChartPartialView.LeftMandible408.IsDefault)
                        {
                            list408Procedure = list; dentalChartPartialView.btn408Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn408Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn408Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "407")
                    {
                        if (pButtionname == "btn407Procedure" || dentalChartPartialView.LeftMandible407.IsDefault)
                        {
                            list407Procedure = list; dentalChartPartialView.btn407Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn407Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn407Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "406")
                    {
                        if (pButtionname == "btn406Procedure" || dentalChartPartialView.LeftMandible406.IsDefault)
                        {
                            list406Procedure = list; dentalChartPartialView.btn406Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn406Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn406Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "405")
                    {
                        if (pButtionname == "btn405Procedure" || dentalChartPartialView.LeftMandible405.IsDefault)
                        {
                            list405Procedure = list; dentalChartPartialView.btn405Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn405Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn405Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "404")
                    {
                        if (pButtionname == "btn404Procedure" || dentalChartPartialView.LeftMandible404.IsDefault)
                        {
                            list404Procedure = list; dentalChartPartialView.btn404Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn404Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn404Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "403")
                    {
                        if (pButtionname == "btn403Procedure" || dentalChartPartialView.LeftMandible403.IsDefault)
                        {
                            list403Procedure = list; dentalChartPartialView.btn403Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn403Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn403Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "402")
                    {
                        if (pButtionname == "btn402Procedure" || dentalChartPartialView.LeftMandible402.IsDefault)
                        {
                            list402Procedure = list; dentalChartPartialView.btn402Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn402Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn402Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "401")
                    {
                        if (pButtionname == "btn401Procedure" || dentalChartPartialView.LeftMandible401.IsDefault)
                        {
                            list401Procedure = list; dentalChartPartialView.btn401Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn401Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn401Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    // Lower right group, 301 to 311, gated by the RightMandible buttons.
                    if (tooth == "301")
                    {
                        if (pButtionname == "btn301Procedure" || dentalChartPartialView.RightMandible301.IsDefault)
                        {
                            list301Procedure = list; dentalChartPartialView.btn301Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn301Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn301Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "302")
                    {
                        if (pButtionname == "btn302Procedure" || dentalChartPartialView.RightMandible302.IsDefault)
                        {
                            list302Procedure = list; dentalChartPartialView.btn302Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn302Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn302Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "303")
                    {
                        if (pButtionname == "btn303Procedure" || dentalChartPartialView.RightMandible303.IsDefault)
                        {
                            list303Procedure = list; dentalChartPartialView.btn303Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn303Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn303Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "304")
                    {
                        if (pButtionname == "btn304Procedure" || dentalChartPartialView.RightMandible304.IsDefault)
                        {
                            list304Procedure = list; dentalChartPartialView.btn304Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn304Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn304Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "305")
                    {
                        if (pButtionname == "btn305Procedure" || dentalChartPartialView.RightMandible305.IsDefault)
                        {
                            list305Procedure = list; dentalChartPartialView.btn305Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn305Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn305Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "306")
                    {
                        if (pButtionname == "btn306Procedure" || dentalChartPartialView.RightMandible306.IsDefault)
                        {
                            list306Procedure = list; dentalChartPartialView.btn306Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn306Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn306Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "307")
                    {
                        if (pButtionname == "btn307Procedure" || dentalChartPartialView.RightMandible307.IsDefault)
                        {
                            list307Procedure = list; dentalChartPartialView.btn307Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn307Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn307Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "308")
                    {
                        if (pButtionname == "btn308Procedure" || dentalChartPartialView.RightMandible308.IsDefault)
                        {
                            list308Procedure = list; dentalChartPartialView.btn308Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn308Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn308Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "309")
                    {
                        if (pButtionname == "btn309Procedure" || dentalChartPartialView.RightMandible309.IsDefault)
                        {
                            list309Procedure = list; dentalChartPartialView.btn309Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn309Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn309Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    if (tooth == "310")
                    {
                        if (pButtionname == "btn310Procedure" || dentalChartPartialView.RightMandible310.IsDefault)
                        {
                            list310Procedure = list; dentalChartPartialView.btn310Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn310Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn310Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                    // Last id of the Procedure group; after it the outer loop moves to the next
                    // selected tooth and starts again with a fresh list and an empty pValue.
                    if (tooth == "311")
                    {
                        if (pButtionname == "btn311Procedure" || dentalChartPartialView.RightMandible311.IsDefault)
                        {
                            list311Procedure = list; dentalChartPartialView.btn311Procedure.Style = (Style)Application.Current.Resources["NotEmptyData"];
                            dentalChartPartialView.btn311Procedure.ToolTip = pValue;
                            if (list.Count == 0)
                                dentalChartPartialView.btn311Procedure.Style = (Style)Application.Current.Resources["EmptyData"];
                        }
                    }
                }
            }
        }
    }
}
