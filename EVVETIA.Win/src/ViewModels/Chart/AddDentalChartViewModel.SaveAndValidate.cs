/*
 * Validates a dental chart form and then saves it. This file is one part of a partial view model.
 * Save_Dental_Chart reads controls directly from the _AddDentalChart view. It stops when there is
 * no network or when a bone and soft tissue chart window is open. Under a research gate (research
 * user, research date on or before the exam date, Canine, Permanent dentition), it requires
 * per-tooth fields for a fixed set of 18 teeth, skipping any tooth whose diagnosis tooltip
 * contains "T/M". OtherValidations reads which answer buttons are flagged IsDefault and decides
 * whether IsAutoSaveStop runs. IsAutoSaveStop clears the autosave flags, property, timer and cts
 * before SaveDentalChartWithStatus is called.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial.Chart;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// AddDentalChartViewModel
    /// </summary>
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Save Dental Chart
        /// </summary>
        private void Save_Dental_Chart()
        {
            // Save_Dental_Chart runs its checks in a fixed order and stops at the first hard
            // failure: view type, network, open bone chart window, the research per-tooth fields,
            // crown height and worst PD score. SaveDentalChartWithStatus is reached only after all
            // of these pass. The as-cast yields null when View is not an _AddDentalChart.
            _AddDentalChart view = View as _AddDentalChart;
            // With no matching view there are no controls to read, so the method returns without
            // any message and without touching autosave.
            if(view == null)
            {
                return;
            }
        // Without a connection the save is abandoned before any form value is read. The end of the
        // "Save_Dental_Chart" step is logged under this type's full name, and the shared
        // no-connection notice is shown.
        if (!AppNetworkListUser.IsInternetAvailable())
            {
            EndExecutionLogger("Form Data Processing", "Save_Dental_Chart", this.GetType().FullName);
            CommonResource.NoInternetConnection();
                return;
            } 
          
            // Holds an open window whose title matches either bone and soft tissue chart title. It
            // stays null when none is open, which is the only case in which this chart is
            // validated and saved.
            System.Windows.Window bonewindow = null;
            // Check for Existing Window
            foreach (System.Windows.Window objWindow in System.Windows.Application.Current.Windows)
            {
                // Titles are compared exactly and case-sensitively, so a window with any other
                // caption does not block the save. The loop does not break, so when several
                // windows match, the last one in Application.Current.Windows is kept.
                if (objWindow.Title == "Add Bone And Soft Tissue Chart" || objWindow.Title == "Bone And Soft Tissue Chart Window")
                {
                    bonewindow = objWindow;
                }
            }

            // Everything up to the else at the end of this method runs only when no bone and soft
            // tissue chart window was found.
            if (bonewindow == null)
            {
                // The prompt warns that images are replaced in each quadrant with a changed
                // diagnosis or procedure, and that annotations must be redrawn. This method only
                // stores it in the pMessage field and does not display it.
                pMessage = string.Empty;
                pMessage = "Images will be replaced in quadrants where you have made a change in any Diagnosis or Procedure.  You will need to redraw annotations in each quadrant, as required.\n Are you sure you wish to Save changes?";
                // Puts the Save button at tab position 14 in the view's keyboard order.
                view.btnSave.TabIndex = 14;
                DateTime? _chartExamDate;
                // An empty chart ID gives Guid.Empty, which is treated as a new chart. Any other
                // text must parse as a Guid, or the constructor throws FormatException before
                // validation begins.
                Guid _chartGuid =  string.IsNullOrEmpty(view.txtChartID.Text) ? Guid.Empty : new Guid(view.txtChartID.Text);
               // The exam date chosen here is compared with the user's ResearchDate in every
               // research gate below. Example: an existing chart created before the research date
               // fails that comparison, so none of the research checks apply to it, even if it is
               // saved later.
               if ( _chartGuid != Guid.Empty)
                {
                    _chartExamDate = CommonResource.ParseRdrDateTime(view.txtCreationDate.DateTimeText);
                }
                else
                {
                    // A chart without an ID takes its exam date from txtCurrentDate instead of
                    // txtCreationDate.
                    _chartExamDate = CommonResource.ParseRdrDateTime(view.txtCurrentDate.DateTimeText);
                }
                //Research
                bool fet = true;
                // fet starts true, and every check below can only set it to false, never back to
                // true. One empty required field anywhere therefore blocks the save. ClickedMTList
                // collects the teeth whose diagnosis tooltip contains "T/M"; those teeth are
                // exempt from all per-tooth checks.
                List<int> ClickedMTList = new List<int>();
                // The 18 teeth whose fields are required: five each in the 100 and 200 ranges, and
                // four each in the 300 and 400 ranges. In the PAL, PPD, GBI and txtAl checks,
                // teeth ending in 03 or 04 need one value and teeth ending in 07, 08 or 09 need
                // two. The FE and mobility checks read a single control for every tooth.
                List<int> CanineMissingToothList = new List<int>
                {
                      103,104,107,108,109,
                      203,204,207,208,209,
                      304,307,308,309,
                      404,407,408,409
                };
                // A tooltip is tested only when it has content. That content's ToString result is
                // searched with string.Contains, which is ordinal and case-sensitive, so "t/m"
                // does not count. The same test repeats for every tooth in CanineMissingToothList,
                // in list order.
                if (view.ttp103Diagnosis.Content != null)
                {
                    if (view.ttp103Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        // Adding the tooth here removes it from FETExceptMTList below, so none of
                        // its fields are required.
                        ClickedMTList.Add(103);
                    }
                }
                if (view.ttp104Diagnosis.Content != null)
                {
                    if (view.ttp104Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(104);
                    }
                }
                if (view.ttp107Diagnosis.Content != null)
                {
                    if (view.ttp107Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(107);
                    }
                }
                if (view.ttp108Diagnosis.Content != null)
                {
                    if (view.ttp108Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(108);
                    }
                }
                if (view.ttp109Diagnosis.Content != null)
                {
                    if (view.ttp109Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(109);
                    }
                }

                // The 200-range teeth get the same T/M test as the 100 range above.
                if (view.ttp203Diagnosis.Content != null)
                {
                    if (view.ttp203Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(203);
                    }
                }
                if (view.ttp204Diagnosis.Content != null)
                {
                    if (view.ttp204Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(204);
                    }
                }
                if (view.ttp207Diagnosis.Content != null)
                {
                    if (view.ttp207Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(207);
                    }
                }
                if (view.ttp208Diagnosis.Content != null)
                {
                    if (view.ttp208Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(208);
                    }
                }
                if (view.ttp209Diagnosis.Content != null)
                {
                    if (view.ttp209Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(209);
                    }
                }
                // The 300 range has no 303 entry, matching the list, so only 304 and 307 to 309
                // are tested here and in every check below.
                if (view.ttp304Diagnosis.Content != null)
                {
                    if (view.ttp304Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(304);
                    }
                }
                if (view.ttp307Diagnosis.Content != null)
                {
                    if (view.ttp307Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(307);
                    }
                }
                if (view.ttp308Diagnosis.Content != null)
                {
                    if (view.ttp308Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(308);
                    }
                }
                if (view.ttp309Diagnosis.Content != null)
                {
                    if (view.ttp309Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(309);
                    }
                }
                // The 400 range likewise starts at 404, giving 18 tooltip tests in all.
                if (view.ttp404Diagnosis.Content != null)
                {
                    if (view.ttp404Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(404);
                    }
                }
                if (view.ttp407Diagnosis.Content != null)
                {
                    if (view.ttp407Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(407);
                    }
                }
                if (view.ttp408Diagnosis.Content != null)
                {
                    if (view.ttp408Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(408);
                    }
                }
                if (view.ttp409Diagnosis.Content != null)
                {
                    if (view.ttp409Diagnosis.Content.ToString().Contains("T/M"))
                    {
                        ClickedMTList.Add(409);
                    }
                }

                // Except yields the listed teeth that were not marked T/M, in list order and
                // without duplicates. Example: if only 103 and 207 show T/M, the loops below check
                // the other 16 teeth. The query is lazy, so each foreach enumerates it afresh
                // against the already filled ClickedMTList.
                var FETExceptMTList = CanineMissingToothList.Except(ClickedMTList);

                    // Applies when the user is a research user, ResearchDateExist is set,
                    // ResearchDate is on or before the exam date, the species is Canine, dentition
                    // is Permanent, IsPALBR is set and ListUpperGrid has more than 400 rows. Each
                    // break leaves only the current foreach; the later blocks still run, but fet
                    // stays false.
                    if ( currentUser.CurrentUser.IsResearch && ResearchDateExist && currentUser.CurrentUser.ResearchDate <= _chartExamDate.Value && view.txtSpecies.Content.ToString() == "Canine" && view.rcbDentitionType.Text.ToString() == "Permanent" && IsPALBR && ListUpperGrid.Count() > 400)
                    {
                        foreach (int item in FETExceptMTList)
                        {
                            if (item == 103)
                            {
                                // Every tooth in this block reads its PAL and PPD strings from the
                                // same row, ListUpperGrid[4]. The Count() > 400 part of the
                                // condition above guarantees that index 4 exists.
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth103PAL))
                                {
                                    // Setting fet and breaking on the first empty tooth is enough,
                                    // because the result only needs to be false; the remaining
                                    // teeth would not change it.
                                    fet = false; break;
                                }
                            }
                            if (item == 104)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth104PAL))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 107)
                            {
                                // Tooth 107 needs both PAL and PPD strings; either one empty fails
                                // it, the same as 108, 109 and the other 07 to 09 teeth.
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth107PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth107PPD))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 108)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth108PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth108PPD))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 109)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth109PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth109PPD))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 203)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth203PAL))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 204)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth204PAL))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 207)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth207PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth207PPD))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 208)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth208PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth208PPD))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 209)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth209PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth209PPD))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 304)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth304PAL))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 307)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth307PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth307PPD))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 308)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth308PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth308PPD))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 309)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth309PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth309PPD))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 404)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth404PAL))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 407)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth407PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth407PPD))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 408)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth408PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth408PPD))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 409)
                            {
                                if (string.IsNullOrEmpty(ListUpperGrid[4].Tooth409PAL) || string.IsNullOrEmpty(ListUpperGrid[4].Tooth409PPD))
                                {
                                    fet = false; break;
                                }
                            }
                        }
                    }

                // The same research gate as above, without the IsPALBR and row-count conditions,
                // opens the checks that read straight from view controls. Each inner check is
                // switched on separately: IsGBIBR for the GBI combos, IsPALBR for the txtAl boxes,
                // and the UserSetting flags for FE, mobility and RAD taken.
                if (currentUser.CurrentUser.IsResearch && ResearchDateExist && currentUser.CurrentUser.ResearchDate <= _chartExamDate.Value && view.txtSpecies.Content.ToString() == "Canine" && view.rcbDentitionType.Text.ToString() == "Permanent")
                {
                    // When IsGBIBR is set, teeth ending in 03 or 04 need only the left (lrcb) GBI
                    // combo. Teeth ending in 07 to 09 need both the left and the right (rrcb)
                    // combos.
                    if(IsGBIBR)
                    {
                        foreach (int item in FETExceptMTList)
                        {
                            if (item == 103)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth103GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 104)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth104GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 107)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth107GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth107GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 108)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth108GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth108GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 109)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth109GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth109GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 203)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth203GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 204)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth204GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 207)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth207GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth207GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 208)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth208GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth208GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 209)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth209GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth209GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 304)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth304GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 307)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth307GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth307GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 308)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth308GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth308GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 309)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth309GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth309GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 404)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth404GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 407)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth407GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth407GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 408)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth408GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth408GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 409)
                            {
                                if (string.IsNullOrEmpty(view.lrcbTooth409GBI.Text) || string.IsNullOrEmpty(view.rrcbTooth409GBI.Text))
                                {
                                    fet = false; break;
                                }
                            }
                        }
                    }
                    // When IsPALBR is set, the txtAl boxes are required: the "one" box for 03 and
                    // 04 teeth, and both "one" and "two" for 07 to 09 teeth. If the ListUpperGrid
                    // block above also applied, both must pass.
                    if (IsPALBR)
                    {
                        foreach (int item in FETExceptMTList)
                        {
                            if (item == 103)
                            {
                                if (string.IsNullOrEmpty(view.txtAl103one.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 104)
                            {
                                if (string.IsNullOrEmpty(view.txtAl104one.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 107)
                            {
                                if (string.IsNullOrEmpty(view.txtAl107one.Text) || string.IsNullOrEmpty(view.txtAl107two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 108)
                            {
                                if (string.IsNullOrEmpty(view.txtAl108one.Text) || string.IsNullOrEmpty(view.txtAl108two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 109)
                            {
                                if (string.IsNullOrEmpty(view.txtAl109one.Text) || string.IsNullOrEmpty(view.txtAl109two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 203)
                            {
                                if (string.IsNullOrEmpty(view.txtAl203one.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 204)
                            {
                                if (string.IsNullOrEmpty(view.txtAl204one.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 207)
                            {
                                if (string.IsNullOrEmpty(view.txtAl207one.Text) || string.IsNullOrEmpty(view.txtAl207two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 208)
                            {
                                if (string.IsNullOrEmpty(view.txtAl208one.Text) || string.IsNullOrEmpty(view.txtAl208two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 209)
                            {
                                if (string.IsNullOrEmpty(view.txtAl209one.Text) || string.IsNullOrEmpty(view.txtAl209two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 304)
                            {
                                if (string.IsNullOrEmpty(view.txtAl304one.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 307)
                            {
                                if (string.IsNullOrEmpty(view.txtAl307one.Text) || string.IsNullOrEmpty(view.txtAl307two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 308)
                            {
                                if (string.IsNullOrEmpty(view.txtAl308one.Text) || string.IsNullOrEmpty(view.txtAl308two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 309)
                            {
                                if (string.IsNullOrEmpty(view.txtAl309one.Text) || string.IsNullOrEmpty(view.txtAl309two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 404)
                            {
                                if (string.IsNullOrEmpty(view.txtAl404one.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 407)
                            {
                                if (string.IsNullOrEmpty(view.txtAl407one.Text) || string.IsNullOrEmpty(view.txtAl407two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 408)
                            {
                                if (string.IsNullOrEmpty(view.txtAl408one.Text) || string.IsNullOrEmpty(view.txtAl408two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 409)
                            {
                                if (string.IsNullOrEmpty(view.txtAl409one.Text) || string.IsNullOrEmpty(view.txtAl409two.Text))
                                {
                                    fet = false; break;
                                }
                            }
                        }
                    }

                    // Reads the UserSetting stored under "UserSetting" in
                    // Application.Current.Properties, so one must be stored there before saving.
                    // When IsFESelectedTeeth is set, every tooth not marked T/M is checked against
                    // its own FE combo.
                    if ((Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).IsFESelectedTeeth)
                    {
                        foreach (int item in FETExceptMTList)
                        {
                            if (item == 103)
                            {
                                // An empty FE combo fails only while it is Visible; a hidden or
                                // collapsed combo is skipped, even when empty.
                                if (string.IsNullOrEmpty(view.rcbTooth103Fe.Text) && view.rcbTooth103Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 104)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth104Fe.Text) && view.rcbTooth104Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 107)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth107Fe.Text) && view.rcbTooth107Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 108)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth108Fe.Text) && view.rcbTooth108Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 109)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth109Fe.Text) && view.rcbTooth109Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 203)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth203Fe.Text) && view.rcbTooth203Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 204)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth204Fe.Text) && view.rcbTooth204Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 207)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth207Fe.Text) && view.rcbTooth207Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 208)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth208Fe.Text) && view.rcbTooth208Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 209)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth209Fe.Text) && view.rcbTooth209Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 304)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth304Fe.Text) && view.rcbTooth304Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 307)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth307Fe.Text) && view.rcbTooth307Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 308)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth308Fe.Text) && view.rcbTooth308Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 309)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth309Fe.Text) && view.rcbTooth309Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 404)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth404Fe.Text) && view.rcbTooth404Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 407)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth407Fe.Text) && view.rcbTooth407Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 408)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth408Fe.Text) && view.rcbTooth408Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 409)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth409Fe.Text) && view.rcbTooth409Fe.Visibility == System.Windows.Visibility.Visible)
                                {
                                    fet = false; break;
                                }
                            }
                        }
                    }

                    // When IsMobilitySelectedTeeth is set, each tooth not marked T/M needs its
                    // mobility combo filled. Unlike the FE check, visibility is not considered
                    // here.
                    if ((Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).IsMobilitySelectedTeeth)
                    {
                        foreach (int item in FETExceptMTList)
                        {
                            if (item == 103)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth103Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 104)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth104Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 107)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth107Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 108)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth108Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 109)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth109Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 203)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth203Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 204)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth204Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 207)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth207Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 208)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth208Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 209)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth209Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 304)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth304Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 307)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth307Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 308)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth308Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 309)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth309Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 404)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth404Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 407)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth407Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 408)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth408Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                            if (item == 409)
                            {
                                if (string.IsNullOrEmpty(view.rcbTooth409Mobility.Text))
                                {
                                    fet = false; break;
                                }
                            }
                        }
                    }
                    // When IsRADtaken is set, the RAD taken checkbox must be ticked. This check
                    // does not depend on any tooth, so it applies even when every tooth is marked
                    // T/M.
                    if ((Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).IsRADtaken)
                    {
                        // IsChecked is a nullable bool, so only an explicit false fails; an
                        // indeterminate (null) state passes.
                        if (view.chkRADtaken.IsChecked == false)
                        {
                            fet = false;
                        }
                    }
                }

                // Every check above reports through this one message, so the user is not told
                // which field is empty. Returning here leaves the chart unsaved and IsAutoSaveStop
                // not called.
                if (!fet)
                {
                    AlertConfirm("Please enter all fields marked red for \n all four quadrants before selecting Save.");
                    return;
                }


                // Two more single-field requirements under the same research gate. They are
                // reached only after every per-tooth check has passed, and each stops with the
                // same alert.
                if (currentUser.CurrentUser.IsResearch && ResearchDateExist && currentUser.CurrentUser.ResearchDate <= _chartExamDate.Value && view.txtSpecies.Content.ToString() == "Canine" && view.rcbDentitionType.Text.ToString() == "Permanent")
                {
                    // When IsCH is set, the crown height text box must not be empty.
                    if (IsCH && string.IsNullOrEmpty(view.txtCrownHeight.Text))
                    {
                        AlertConfirm("Please enter all fields marked red for \n all four quadrants before selecting Save.");
                        return;
                    }


                    // When IsWorstPDScore is set, the worst PD score combo must have text.
                    if (IsWorstPDScore && string.IsNullOrEmpty(view.rcbPDScore.Text))
                    {
                        AlertConfirm("Please enter all fields marked red for \n all four quadrants before selecting Save.");
                        return;
                    }
                }

            // The client and patient combos must have a SelectedValue and must not show their
            // placeholder texts, compared exactly. A referral and a dentition type must also be
            // selected.
            if (view.rcbClient.SelectedValue != null && view.rcbClient.Text != "Please Select Client" && view.rcbPatient.SelectedValue != null && view.rcbPatient.Text != "Please Select Patient" && view.rcbReferral.SelectedItem != null && view.rcbDentitionType.SelectedItem != null)
            {
                // OtherValidations is consulted only when the selections above are complete,
                // because of the enclosing if.
                if (OtherValidations())
                {
                    // Autosave is switched off only when both the selection check and
                    // OtherValidations pass.
                    IsAutoSaveStop();
                }
            }
                // SaveDentalChartWithStatus is reached on every path that passed the checks above,
                // whether or not the condition before it held. That condition only decides whether
                // IsAutoSaveStop ran first.
                SaveDentalChartWithStatus(view);
            }
            else
            {
                // With a bone and soft tissue chart open, nothing is validated or saved. The user
                // is told to save that chart first, and the found window is maximized.
                AlertConfirm("A Bone And Soft Tissue Chart is open.\n Please Save this other Chart first.");
                bonewindow.WindowState = WindowState.Maximized;
            }
        }
        #region IsAutoSaveStop
        /// <summary>
        /// Clears autosave state in each place it is held here: the IsAutoSaveDefault,
        /// IsRemovedExistImage and IsAutoSaveYes flags, the "pIsAutoSave" property, the timer and
        /// cts. It is called from Save_Dental_Chart just before SaveDentalChartWithStatus, so the
        /// timer is stopped before the manual save runs.
        /// </summary>
        private void IsAutoSaveStop()
        {
            IsAutoSaveDefault = false;
            IsRemovedExistImage = false;
            // The old "pIsAutoSave" entry is removed before "0" is stored under the same key.
            RemoveProperty("pIsAutoSave");
            SetProperty("pIsAutoSave", "0");
            IsAutoSaveYes = false;
        
                // The timer is stopped and its reference cleared, so a second call finds null and
                // skips this step.
                if (timer != null)
                {
                    timer.Stop();
                    timer = null;
                      
                }
            

            // cts is cancelled when it is set; the field itself is not cleared, so a later call
            // reaches Cancel again on the same object.
            if (cts != null)
            {
                cts.Cancel();
                 
            }

        }
        #endregion
        /// <summary>
        /// Returns a result from the IsDefault flags of the answer buttons, which act here as the
        /// marker of the chosen button. With none of btnYes, btnNo or btnUnabletoassess flagged, it
        /// returns false. btnYes or btnUnabletoassess alone gives true. btnNo needs one of btnMal1,
        /// btnMal2, btnMal3, btnCxb, btnRxb or btnMmaLtoR, and then one of btnYesPro or btnNoPro.
        /// Example: btnNo, btnMal2 and btnNoPro flagged gives true; btnNo and btnMal2 without a Pro
        /// button gives false.
        /// </summary>
        private bool OtherValidations()
        {
            bool status = false;
            // View is cast again rather than passed in. The only caller shown has already
            // confirmed that it is an _AddDentalChart.
            _AddDentalChart view = View as _AddDentalChart;

            // No first-level answer flagged means the form is incomplete.
            if (!view.btnYes.IsDefault && !view.btnNo.IsDefault && !view.btnUnabletoassess.IsDefault)
            {
                status = false;
            }
            else if (view.btnNo.IsDefault)
            {
                // The btnNo branch takes precedence: when btnNo is flagged, these further buttons
                // decide the result even if btnYes or btnUnabletoassess is flagged too.
                if (view.btnMal1.IsDefault || view.btnMal2.IsDefault || view.btnMal3.IsDefault || view.btnCxb.IsDefault || view.btnRxb.IsDefault || view.btnMmaLtoR.IsDefault)
                {
                    // Once a btnMal1 to btnMmaLtoR choice is flagged, a btnYesPro or btnNoPro
                    // choice is still required for true.
                    if (view.btnYesPro.IsDefault || view.btnNoPro.IsDefault)
                    {
                        status = true;
                    }
                    else
                    {
                        status = false;
                    }
                }
                else
                {
                    // btnNo without any of the six follow-up buttons flagged is incomplete,
                    // whatever the Pro buttons show.
                    status = false;
                }
            }
            else
            {
                // Reached when btnYes or btnUnabletoassess is flagged and btnNo is not; no further
                // buttons are consulted.
                status = true;
            }

            // A false result here only keeps autosave running; Save_Dental_Chart still goes on to
            // SaveDentalChartWithStatus.
            return status;
        }
    }
}
