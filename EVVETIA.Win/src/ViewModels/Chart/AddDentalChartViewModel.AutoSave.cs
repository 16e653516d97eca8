/*
 * Autosaves the dental chart form by reading every control on the _AddDentalChart page into a
 * DentalChart, posting it to the SAVE_DENTAL_CHART route, and writing the returned ids back onto
 * the page. The txtChartID and txtNoteID text boxes, together with the
 * IsFirstTimeDuplicateAutoSave flag, carry state from one pass to the next, so each save decides
 * from the previous one whether it creates a chart or updates one. Before posting, it keeps a "*
 * DONE PREVIOUSLY" marker at the top of the notes box in step with the starred procedures. After
 * the response, a one-shot three-second dispatcher timer hides the autosave indicator and reloads
 * the chart.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using EVVETIA.Win.Views.Partial.Chart;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using static EVVETIA.Win.ViewModels.Common.CommonResource;


namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Runs one autosave pass. It touches page controls both before and after its await, so it
        /// has to start on the thread that owns the view; with no ConfigureAwait(false), the code
        /// after the await resumes on that thread's captured context. It returns without posting
        /// when there is no connection or when the chart date falls before the patient's date of
        /// birth. The token reaches only Task.Run, which skips starting the post if cancellation
        /// was already requested; once the post is running, the token has no effect on it.
        /// </summary>
        private async Task AutoSaveDentalChart(CancellationToken ct)
        {
            // The cast throws InvalidCastException if View holds any other type. Every later step
            // reads and writes controls through this one reference, and the timer's tick handler
            // captures it as well.
            var _page = (_AddDentalChart)View;
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                // With no connection, the standard no-connection notice is shown and the method
                // ends without building, validating or posting anything and without starting the
                // timer.
                CommonResource.NoInternetConnection();
                // The indicator is collapsed here because this pass never reaches the timer that
                // hides it in the online branch.
                _page.btnAutosaving.Visibility = Visibility.Collapsed;
            }
            else
            {
                // In this branch the indicator is hidden again only by the timer tick at the end,
                // so on a full pass it stays on screen until three seconds after the post returns.
                _page.btnAutosaving.Visibility = Visibility.Visible;
                // FormData is read into a local here and not used again within this method.
                var label = FormData;
                DentalChart _DentalChart = new DentalChart();
                // This is the first autosave of a copied chart. Clearing ID and NoteID makes the
                // service treat the chart as new, and ReferenceChartID points it at the chart
                // being copied, which txtChartID still holds at this point. Once this save returns
                // a chart id, IsFirstTimeDuplicateAutoSave is set, which sends every later save
                // down the else branch, which uses the ids that this save returns.
                if (_isCopy && !IsFirstTimeDuplicateAutoSave)
                {
                    _DentalChart.ID = Guid.Empty;
                    _DentalChart.NoteID = Guid.Empty;
                    _DentalChart.ReferenceChartID = string.IsNullOrEmpty(_page.txtChartID.Text) ? Guid.Empty : new Guid(_page.txtChartID.Text);
                    // IsDuplicate is set only in this branch, so later passes over the same copy,
                    // which take the else branch, leave it unset on the object they send.
                    _DentalChart.IsDuplicate = true;
                }
                else
                {
                    // For an ordinary chart, or for a copy after its first save, both ids come
                    // from the page text boxes that earlier passes fill from the response. Empty
                    // text gives Guid.Empty, and text that is not a Guid makes the constructor
                    // throw FormatException. Example: the first pass over a new chart finds
                    // txtChartID empty, so ID is Guid.Empty, the same state the copy branch sets
                    // up by hand.
                    _DentalChart.ID = string.IsNullOrEmpty(_page.txtChartID.Text) ? Guid.Empty : new Guid(_page.txtChartID.Text);
                    _DentalChart.NoteID = string.IsNullOrEmpty(_page.txtNoteID.Text) ? Guid.Empty : new Guid(_page.txtNoteID.Text);
                }
                if (_DentalChart.ID == Guid.Empty)
                {
                    // IsAutoSaveFirstTime is only ever raised here, never cleared in this method,
                    // and it is raised before the post. It therefore stays true even if the post
                    // then fails or returns no id. A copy's first save always reaches this line,
                    // because its ID was just cleared.
                    IsAutoSaveFirstTime = true;
                }
                // Both CreatedBy and ModifiedBy get the current user's id on every pass, whether
                // the chart is being created or updated.
                _DentalChart.CreatedBy = currentUser.CurrentUser.ID;
                _DentalChart.ModifiedBy = currentUser.CurrentUser.ID;
                // PracticeID comes from the view model's property store and is turned into text.
                // The entry must exist and hold Guid text: a null entry makes ToString throw, and
                // other text makes the Guid constructor throw FormatException.
                _DentalChart.PracticeID = new Guid(GetProperty("PracticeID").ToString());
                // The patient and referral combos map an empty selection to Guid.Empty instead of
                // failing, but a selected value must render as a Guid. VetID takes its value from
                // the referral combo.
                _DentalChart.PatientID = _page.rcbPatient.SelectedValue == null ? Guid.Empty : new Guid(_page.rcbPatient.SelectedValue.ToString());
                _DentalChart.VetID = _page.rcbReferral.SelectedValue == null ? Guid.Empty : new Guid(_page.rcbReferral.SelectedValue.ToString());
                // IsAutoSave marks every post from this method, and IsSaveType is cleared further
                // down. Workstation records the local machine name each time.
                _DentalChart.IsAutoSave = true;
                _DentalChart.Workstation = Environment.MachineName;
                // The test compares the text form of SelectedDate with an empty string. When it is
                // empty, the chart date falls back to today with no time part, taken from
                // DateTime.Now.Date. Otherwise the picker's DateTimeText is parsed with
                // ParseRdrDateTime.
                if (_page.txtDate.SelectedDate.ToString() != "")
                {
                    _DentalChart.Date = CommonResource.ParseRdrDateTime(_page.txtDate.DateTimeText);
                }
                else
                {
                    _DentalChart.Date = DateTime.Now.Date;
                }
                // Convert.ToInt32 on a combo's SelectedValue returns 0 when nothing is selected
                // (null) and throws FormatException for non-numeric text. So 0 is what an empty
                // index combo sends, here and in every id field read below.
                _DentalChart.PlaqueIndexID = Convert.ToInt32(_page.rcbPI.SelectedValue);
                // Crown height is parsed from free text with Convert.ToInt32, so letters or a
                // decimal such as 2.5 throw FormatException and end the pass. An empty box gives
                // null.
                if (!string.IsNullOrEmpty(_page.txtCrownHeight.Text))
                {
                    _DentalChart.CrownHeight = Convert.ToInt32(_page.txtCrownHeight.Text);
                }
                else
                {
                    // Null, not 0, is sent for an empty crown height, so the service can tell an
                    // absent value from a measured zero.
                    _DentalChart.CrownHeight = null;
                }
                // A collapsed crown height box always wins, even over text still left in it, so a
                // hidden field never reaches the save.
                if (_page.txtCrownHeight.Visibility == Visibility.Collapsed)
                {
                    _DentalChart.CrownHeight = null;
                }
                // Worst PD score is sent as the combo's display text, not an id, so the stored
                // value is whatever the combo currently shows.
                _DentalChart.WorstPDScore = _page.rcbPDScore.Text;
                if (_page.rcbPDScore.Visibility == Visibility.Collapsed)
                {
                    // As with crown height, the score is blanked while its control is collapsed;
                    // here the blank value is an empty string rather than null.
                    _DentalChart.WorstPDScore = string.Empty;
                }
                // When IsChecked has no value, Convert.ToBoolean yields false, so an unset
                // checkbox is saved as not taken.
                _DentalChart.IsRADtaken = Convert.ToBoolean(_page.chkRADtaken.IsChecked);
                // The second plaque and calculus index combos follow the same rule as the first
                // pair: no selection sends 0.
                _DentalChart.CalculusIndexID = Convert.ToInt32(_page.rcbCI.SelectedValue);
                _DentalChart.PlaqueIndexID2 = Convert.ToInt32(_page.rcbPI2.SelectedValue);
                _DentalChart.CalculusIndexID2 = Convert.ToInt32(_page.rcbCI2.SelectedValue);
                // Occlusion is read from the control's Content, which must be non-null because
                // ToString is called on it directly.
                _DentalChart.Occlusion = _page.txtOcclusion.Content.ToString();
                // The dentition type is an id like the index combos, with 0 for no selection.
                _DentalChart.DentitionID = Convert.ToInt32(_page.rcbDentitionType.SelectedValue);
                // The chart detail list is sent as it stands. The same list is scanned below for
                // procedures marked done previously, and the timer tick later replaces
                // ListDentalChartDetails with the reloaded chart's details.
                _DentalChart.DentalChartDetails = ListDentalChartDetails;
                // Tooth details have two parts. PALPPDDetails comes straight from ListUpperGrid
                // and is not modified in this method. The OtherDetails rows, taken from
                // ListLowerGrid, are indexed by DentalChartPDGrids values and filled in below, so
                // every index used, such as PlaqueIndex, PlaqueScore or PD, must fall inside that
                // list or the writes throw.
                var _ToothDetails = new DentalChartToothDetails();
                _ToothDetails.PALPPDDetails = ListUpperGrid;
                _ToothDetails.OtherDetails = ListLowerGrid;
                //Validate Date After DOB
                try
                {

                    // Validation runs after most fields are built but before anything is posted,
                    // so a rejected date leaves the server untouched. The chart date is parsed
                    // again from DateTimeText, even when the branch above chose today's date, so
                    // the check uses the picker text rather than the value stored on the chart.
                    DateTime Chartdate = CommonResource.ParseRdrDateTime(_page.txtDate.DateTimeText);
                    DateTime PatientDOB = CommonResource.ParseRdrDateTime(_page.txtPatientDob.DateTimeText);

                    // Only a birth date strictly later than the chart date is rejected. Example: a
                    // birth date one day after the chart date fails, while equal dates pass.
                    if (PatientDOB > Chartdate)
                    {
                        // On rejection, the cursor is reset, an alert explains the rule, and the
                        // view is re-enabled through EnableCurrentView(true, false). The return
                        // then skips the post, the id write-back and the timer.
                        CommonResource.RemoveCursor();
                        AlertConfirm("The Date must be after the Patient’s Date of Birth.", "", false);
                        EnableCurrentView(true, false);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Any parse or comparison failure is rethrown as a plain Exception carrying
                    // the same message. Because the method is async, the caller sees it as a
                    // faulted task.
                    throw new Exception(ex.Message);
                }
                // IsSaveType is false on every post from this method, alongside IsAutoSave being
                // true.
                _DentalChart.IsSaveType = false;
                //Diagnosis
                if (list110Diagnosis != null)
                {
                    // Each tooth's diagnosis list is stored on the PlaqueIndex row of
                    // OtherDetails, under that tooth's TootheDiagProcDetails property. A null list
                    // skips the write, so the row keeps whatever ListLowerGrid already held for
                    // that tooth instead of being cleared.
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth110DiagProcDetails = list110Diagnosis;
                }

                if (list109Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth109DiagProcDetails = list109Diagnosis;
                }

                if (list108Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth108DiagProcDetails = list108Diagnosis;
                }

                if (list107Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth107DiagProcDetails = list107Diagnosis;
                }

                if (list106Diagnosis != null)
                {
                    // The writes go to separate properties of one row, so the order of the blocks,
                    // from 110 down to 101 and then onward through the other series, does not
                    // change the result.
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth106DiagProcDetails = list106Diagnosis;
                }

                if (list105Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth105DiagProcDetails = list105Diagnosis;
                }

                if (list104Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth104DiagProcDetails = list104Diagnosis;
                }

                if (list103Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth103DiagProcDetails = list103Diagnosis;
                }

                if (list102Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth102DiagProcDetails = list102Diagnosis;
                }

                if (list101Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth101DiagProcDetails = list101Diagnosis;
                }
                if (list201Diagnosis != null)
                {
                    // The 2xx series, 201 to 210, follows the same pattern as the 1xx series. It
                    // stops at tooth 210, as the 1xx series stops at 110.
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth201DiagProcDetails = list201Diagnosis;
                }

                if (list202Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth202DiagProcDetails = list202Diagnosis;
                }

                if (list203Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth203DiagProcDetails = list203Diagnosis;
                }

                if (list204Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth204DiagProcDetails = list204Diagnosis;
                }

                if (list205Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth205DiagProcDetails = list205Diagnosis;
                }

                if (list206Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth206DiagProcDetails = list206Diagnosis;
                }

                if (list207Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth207DiagProcDetails = list207Diagnosis;
                }

                if (list208Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth208DiagProcDetails = list208Diagnosis;
                }

                if (list209Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth209DiagProcDetails = list209Diagnosis;
                }

                if (list210Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth210DiagProcDetails = list210Diagnosis;
                }

                if (list411Diagnosis != null)
                {
                    // The 4xx series starts at tooth 411, one further than the 1xx and 2xx series;
                    // it runs down to 401 with the same null check on each list.
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth411DiagProcDetails = list411Diagnosis;
                }

                if (list410Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth410DiagProcDetails = list410Diagnosis;
                }

                if (list409Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth409DiagProcDetails = list409Diagnosis;
                }

                if (list408Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth408DiagProcDetails = list408Diagnosis;
                }

                if (list407Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth407DiagProcDetails = list407Diagnosis;
                }

                if (list406Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth406DiagProcDetails = list406Diagnosis;
                }

                if (list405Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth405DiagProcDetails = list405Diagnosis;
                }

                if (list404Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth404DiagProcDetails = list404Diagnosis;
                }

                if (list403Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth403DiagProcDetails = list403Diagnosis;
                }

                if (list402Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth402DiagProcDetails = list402Diagnosis;
                }

                if (list401Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth401DiagProcDetails = list401Diagnosis;
                }

                if (list301Diagnosis != null)
                {
                    // The 3xx series runs upward from 301 to 311, also eleven teeth, and likewise
                    // only replaces a row value when its list is not null.
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth301DiagProcDetails = list301Diagnosis;
                }

                if (list302Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth302DiagProcDetails = list302Diagnosis;
                }

                if (list303Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth303DiagProcDetails = list303Diagnosis;
                }

                if (list304Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth304DiagProcDetails = list304Diagnosis;
                }

                if (list305Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth305DiagProcDetails = list305Diagnosis;
                }

                if (list306Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth306DiagProcDetails = list306Diagnosis;
                }

                if (list307Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth307DiagProcDetails = list307Diagnosis;
                }

                if (list308Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth308DiagProcDetails = list308Diagnosis;
                }
                if (list309Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth309DiagProcDetails = list309Diagnosis;
                }

                if (list310Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth310DiagProcDetails = list310Diagnosis;
                }

                if (list311Diagnosis != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueIndex].Tooth311DiagProcDetails = list311Diagnosis;
                }

                //Procedure

                if (list110Procedure != null)
                {
                    // Procedure lists go to the PlaqueScore row rather than PlaqueIndex, using the
                    // same TootheDiagProcDetails properties. Diagnoses and procedures for one
                    // tooth therefore live on two different rows of OtherDetails, and a null list
                    // again leaves that row's existing value in place.
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth110DiagProcDetails = list110Procedure;
                }

                if (list109Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth109DiagProcDetails = list109Procedure;
                }

                if (list108Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth108DiagProcDetails = list108Procedure;
                }

                if (list107Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth107DiagProcDetails = list107Procedure;
                }

                if (list106Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth106DiagProcDetails = list106Procedure;
                }

                if (list105Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth105DiagProcDetails = list105Procedure;
                }

                if (list104Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth104DiagProcDetails = list104Procedure;
                }

                if (list103Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth103DiagProcDetails = list103Procedure;
                }

                if (list102Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth102DiagProcDetails = list102Procedure;
                }

                if (list101Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth101DiagProcDetails = list101Procedure;
                }
                if (list201Procedure != null)
                {
                    // The 2xx procedure lists mirror the 2xx diagnosis lists, writing to the
                    // PlaqueScore row for teeth 201 to 210.
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth201DiagProcDetails = list201Procedure;
                }

                if (list202Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth202DiagProcDetails = list202Procedure;
                }

                if (list203Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth203DiagProcDetails = list203Procedure;
                }

                if (list204Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth204DiagProcDetails = list204Procedure;
                }

                if (list205Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth205DiagProcDetails = list205Procedure;
                }

                if (list206Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth206DiagProcDetails = list206Procedure;
                }

                if (list207Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth207DiagProcDetails = list207Procedure;
                }

                if (list208Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth208DiagProcDetails = list208Procedure;
                }

                if (list209Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth209DiagProcDetails = list209Procedure;
                }

                if (list210Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth210DiagProcDetails = list210Procedure;
                }

                if (list411Procedure != null)
                {
                    // The 4xx procedure lists cover teeth 411 down to 401 on the PlaqueScore row.
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth411DiagProcDetails = list411Procedure;
                }

                if (list410Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth410DiagProcDetails = list410Procedure;
                }

                if (list409Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth409DiagProcDetails = list409Procedure;
                }

                if (list408Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth408DiagProcDetails = list408Procedure;
                }

                if (list407Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth407DiagProcDetails = list407Procedure;
                }

                if (list406Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth406DiagProcDetails = list406Procedure;
                }

                if (list405Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth405DiagProcDetails = list405Procedure;
                }

                if (list404Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth404DiagProcDetails = list404Procedure;
                }

                if (list403Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth403DiagProcDetails = list403Procedure;
                }

                if (list402Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth402DiagProcDetails = list402Procedure;
                }

                if (list401Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth401DiagProcDetails = list401Procedure;
                }

                if (list301Procedure != null)
                {
                    // The 3xx procedure lists cover teeth 301 to 311, the last of the conditional
                    // writes before the unconditional per-control reads start.
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth301DiagProcDetails = list301Procedure;
                }

                if (list302Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth302DiagProcDetails = list302Procedure;
                }

                if (list303Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth303DiagProcDetails = list303Procedure;
                }

                if (list304Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth304DiagProcDetails = list304Procedure;
                }

                if (list305Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth305DiagProcDetails = list305Procedure;
                }

                if (list306Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth306DiagProcDetails = list306Procedure;
                }

                if (list307Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth307DiagProcDetails = list307Procedure;
                }

                if (list308Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth308DiagProcDetails = list308Procedure;
                }
                if (list309Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth309DiagProcDetails = list309Procedure;
                }

                if (list310Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth310DiagProcDetails = list310Procedure;
                }

                if (list311Procedure != null)
                {
                    _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PlaqueScore].Tooth311DiagProcDetails = list311Procedure;
                }
                // From here on, each control is read into a fixed OtherDetails row: GBIRuler,
                // AddDetails, Fe, Mobility, GI and PD. Unlike the diagnosis and procedure lists,
                // these writes are unconditional. An empty combo therefore overwrites the row's
                // value with 0, and an empty text box writes its empty text.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth110ValueID = Convert.ToInt32(_page.lrcbTooth110GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth109ValueID = Convert.ToInt32(_page.lrcbTooth109GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth108ValueID = Convert.ToInt32(_page.lrcbTooth108GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth107ValueID = Convert.ToInt32(_page.lrcbTooth107GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth106ValueID = Convert.ToInt32(_page.lrcbTooth106GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth105ValueID = Convert.ToInt32(_page.lrcbTooth105GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth104ValueID = Convert.ToInt32(_page.lrcbTooth104GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth103ValueID = Convert.ToInt32(_page.lrcbTooth103GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth102ValueID = Convert.ToInt32(_page.lrcbTooth102GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth101ValueID = Convert.ToInt32(_page.lrcbTooth101GBI.SelectedValue);
                // Only teeth 109, 108 and 107 of this series have a second GBI combo (the rrcb
                // controls), which fills Value2ID. For the other teeth, Value2ID keeps whatever
                // the row already held.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth109Value2ID = Convert.ToInt32(_page.rrcbTooth109GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth108Value2ID = Convert.ToInt32(_page.rrcbTooth108GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth107Value2ID = Convert.ToInt32(_page.rrcbTooth107GBI.SelectedValue);
                // AddDetails holds raw text, not ids. The "one" boxes exist for teeth 109, 108,
                // 107, 104 and 103, and the "two" boxes only for 109 to 107. The text is stored
                // unparsed, so whatever was typed reaches the save as is.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth109Value = _page.txtAl109one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth108Value = _page.txtAl108one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth107Value = _page.txtAl107one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth104Value = _page.txtAl104one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth103Value = _page.txtAl103one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth109Value2 = _page.txtAl109two.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth108Value2 = _page.txtAl108two.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth107Value2 = _page.txtAl107two.Text;
                // Fe, Mobility, GI and PD each get one combo per tooth from 110 down to 101,
                // written as ValueID, with 0 for no selection.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth110ValueID = Convert.ToInt32(_page.rcbTooth110Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth109ValueID = Convert.ToInt32(_page.rcbTooth109Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth108ValueID = Convert.ToInt32(_page.rcbTooth108Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth107ValueID = Convert.ToInt32(_page.rcbTooth107Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth106ValueID = Convert.ToInt32(_page.rcbTooth106Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth105ValueID = Convert.ToInt32(_page.rcbTooth105Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth104ValueID = Convert.ToInt32(_page.rcbTooth104Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth103ValueID = Convert.ToInt32(_page.rcbTooth103Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth102ValueID = Convert.ToInt32(_page.rcbTooth102Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth101ValueID = Convert.ToInt32(_page.rcbTooth101Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth110ValueID = Convert.ToInt32(_page.rcbTooth110Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth109ValueID = Convert.ToInt32(_page.rcbTooth109Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth108ValueID = Convert.ToInt32(_page.rcbTooth108Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth107ValueID = Convert.ToInt32(_page.rcbTooth107Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth106ValueID = Convert.ToInt32(_page.rcbTooth106Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth105ValueID = Convert.ToInt32(_page.rcbTooth105Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth104ValueID = Convert.ToInt32(_page.rcbTooth104Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth103ValueID = Convert.ToInt32(_page.rcbTooth103Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth102ValueID = Convert.ToInt32(_page.rcbTooth102Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth101ValueID = Convert.ToInt32(_page.rcbTooth101Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth110ValueID = Convert.ToInt32(_page.rcbTooth110GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth109ValueID = Convert.ToInt32(_page.rcbTooth109GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth108ValueID = Convert.ToInt32(_page.rcbTooth108GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth107ValueID = Convert.ToInt32(_page.rcbTooth107GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth106ValueID = Convert.ToInt32(_page.rcbTooth106GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth105ValueID = Convert.ToInt32(_page.rcbTooth105GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth104ValueID = Convert.ToInt32(_page.rcbTooth104GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth103ValueID = Convert.ToInt32(_page.rcbTooth103GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth102ValueID = Convert.ToInt32(_page.rcbTooth102GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth101ValueID = Convert.ToInt32(_page.rcbTooth101GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth110ValueID = Convert.ToInt32(_page.rcbTooth110PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth109ValueID = Convert.ToInt32(_page.rcbTooth109PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth108ValueID = Convert.ToInt32(_page.rcbTooth108PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth107ValueID = Convert.ToInt32(_page.rcbTooth107PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth106ValueID = Convert.ToInt32(_page.rcbTooth106PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth105ValueID = Convert.ToInt32(_page.rcbTooth105PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth104ValueID = Convert.ToInt32(_page.rcbTooth104PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth103ValueID = Convert.ToInt32(_page.rcbTooth103PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth102ValueID = Convert.ToInt32(_page.rcbTooth102PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth101ValueID = Convert.ToInt32(_page.rcbTooth101PD.SelectedValue);
                // The 2xx series repeats the 1xx layout: first GBI values for all ten teeth, and
                // second GBI values for 207 to 209 only.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth201ValueID = Convert.ToInt32(_page.lrcbTooth201GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth202ValueID = Convert.ToInt32(_page.lrcbTooth202GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth203ValueID = Convert.ToInt32(_page.lrcbTooth203GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth204ValueID = Convert.ToInt32(_page.lrcbTooth204GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth205ValueID = Convert.ToInt32(_page.lrcbTooth205GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth206ValueID = Convert.ToInt32(_page.lrcbTooth206GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth207ValueID = Convert.ToInt32(_page.lrcbTooth207GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth208ValueID = Convert.ToInt32(_page.lrcbTooth208GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth209ValueID = Convert.ToInt32(_page.lrcbTooth209GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth210ValueID = Convert.ToInt32(_page.lrcbTooth210GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth207Value2ID = Convert.ToInt32(_page.rrcbTooth207GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth208Value2ID = Convert.ToInt32(_page.rrcbTooth208GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth209Value2ID = Convert.ToInt32(_page.rrcbTooth209GBI.SelectedValue);
                // As in the 1xx series, AddDetails text is taken for 209, 208, 207, 204 and 203,
                // and second text only for 209 to 207.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth209Value = _page.txtAl209one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth208Value = _page.txtAl208one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth207Value = _page.txtAl207one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth204Value = _page.txtAl204one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth203Value = _page.txtAl203one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth209Value2 = _page.txtAl209two.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth208Value2 = _page.txtAl208two.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth207Value2 = _page.txtAl207two.Text;
                // The four per-tooth combos of the 2xx series, Fe, Mobility, GI and PD, cover 201
                // to 210 in ascending order.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth201ValueID = Convert.ToInt32(_page.rcbTooth201Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth202ValueID = Convert.ToInt32(_page.rcbTooth202Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth203ValueID = Convert.ToInt32(_page.rcbTooth203Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth204ValueID = Convert.ToInt32(_page.rcbTooth204Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth205ValueID = Convert.ToInt32(_page.rcbTooth205Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth206ValueID = Convert.ToInt32(_page.rcbTooth206Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth207ValueID = Convert.ToInt32(_page.rcbTooth207Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth208ValueID = Convert.ToInt32(_page.rcbTooth208Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth209ValueID = Convert.ToInt32(_page.rcbTooth209Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth210ValueID = Convert.ToInt32(_page.rcbTooth210Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth201ValueID = Convert.ToInt32(_page.rcbTooth201Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth202ValueID = Convert.ToInt32(_page.rcbTooth202Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth203ValueID = Convert.ToInt32(_page.rcbTooth203Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth204ValueID = Convert.ToInt32(_page.rcbTooth204Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth205ValueID = Convert.ToInt32(_page.rcbTooth205Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth206ValueID = Convert.ToInt32(_page.rcbTooth206Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth207ValueID = Convert.ToInt32(_page.rcbTooth207Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth208ValueID = Convert.ToInt32(_page.rcbTooth208Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth209ValueID = Convert.ToInt32(_page.rcbTooth209Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth210ValueID = Convert.ToInt32(_page.rcbTooth210Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth201ValueID = Convert.ToInt32(_page.rcbTooth201GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth202ValueID = Convert.ToInt32(_page.rcbTooth202GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth203ValueID = Convert.ToInt32(_page.rcbTooth203GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth204ValueID = Convert.ToInt32(_page.rcbTooth204GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth205ValueID = Convert.ToInt32(_page.rcbTooth205GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth206ValueID = Convert.ToInt32(_page.rcbTooth206GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth207ValueID = Convert.ToInt32(_page.rcbTooth207GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth208ValueID = Convert.ToInt32(_page.rcbTooth208GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth209ValueID = Convert.ToInt32(_page.rcbTooth209GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth210ValueID = Convert.ToInt32(_page.rcbTooth210GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth201ValueID = Convert.ToInt32(_page.rcbTooth201PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth202ValueID = Convert.ToInt32(_page.rcbTooth202PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth203ValueID = Convert.ToInt32(_page.rcbTooth203PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth204ValueID = Convert.ToInt32(_page.rcbTooth204PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth205ValueID = Convert.ToInt32(_page.rcbTooth205PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth206ValueID = Convert.ToInt32(_page.rcbTooth206PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth207ValueID = Convert.ToInt32(_page.rcbTooth207PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth208ValueID = Convert.ToInt32(_page.rcbTooth208PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth209ValueID = Convert.ToInt32(_page.rcbTooth209PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth210ValueID = Convert.ToInt32(_page.rcbTooth210PD.SelectedValue);
                // The 4xx series covers eleven teeth, 411 down to 401, in GBI, Fe, Mobility, GI
                // and PD, with second GBI values for 409 to 407.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth411ValueID = Convert.ToInt32(_page.lrcbTooth411GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth410ValueID = Convert.ToInt32(_page.lrcbTooth410GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth409ValueID = Convert.ToInt32(_page.lrcbTooth409GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth408ValueID = Convert.ToInt32(_page.lrcbTooth408GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth407ValueID = Convert.ToInt32(_page.lrcbTooth407GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth406ValueID = Convert.ToInt32(_page.lrcbTooth406GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth405ValueID = Convert.ToInt32(_page.lrcbTooth405GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth404ValueID = Convert.ToInt32(_page.lrcbTooth404GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth403ValueID = Convert.ToInt32(_page.lrcbTooth403GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth402ValueID = Convert.ToInt32(_page.lrcbTooth402GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth401ValueID = Convert.ToInt32(_page.lrcbTooth401GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth409Value2ID = Convert.ToInt32(_page.rrcbTooth409GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth408Value2ID = Convert.ToInt32(_page.rrcbTooth408GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth407Value2ID = Convert.ToInt32(_page.rrcbTooth407GBI.SelectedValue);
                // Unlike the 1xx and 2xx series, 4xx AddDetails text is taken only for 409, 408,
                // 407 and 404. Tooth 403 has no box read here, so its AddDetails value stays as
                // the row had it.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth409Value = _page.txtAl409one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth408Value = _page.txtAl408one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth407Value = _page.txtAl407one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth404Value = _page.txtAl404one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth409Value2 = _page.txtAl409two.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth408Value2 = _page.txtAl408two.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth407Value2 = _page.txtAl407two.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth411ValueID = Convert.ToInt32(_page.rcbTooth411Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth410ValueID = Convert.ToInt32(_page.rcbTooth410Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth409ValueID = Convert.ToInt32(_page.rcbTooth409Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth408ValueID = Convert.ToInt32(_page.rcbTooth408Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth407ValueID = Convert.ToInt32(_page.rcbTooth407Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth406ValueID = Convert.ToInt32(_page.rcbTooth406Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth405ValueID = Convert.ToInt32(_page.rcbTooth405Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth404ValueID = Convert.ToInt32(_page.rcbTooth404Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth403ValueID = Convert.ToInt32(_page.rcbTooth403Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth402ValueID = Convert.ToInt32(_page.rcbTooth402Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth401ValueID = Convert.ToInt32(_page.rcbTooth401Fe.SelectedValue);
                // 4xx Mobility, GI and PD follow the same per-tooth pattern as Fe above, each for
                // all eleven teeth.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth411ValueID = Convert.ToInt32(_page.rcbTooth411Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth410ValueID = Convert.ToInt32(_page.rcbTooth410Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth409ValueID = Convert.ToInt32(_page.rcbTooth409Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth408ValueID = Convert.ToInt32(_page.rcbTooth408Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth407ValueID = Convert.ToInt32(_page.rcbTooth407Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth406ValueID = Convert.ToInt32(_page.rcbTooth406Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth405ValueID = Convert.ToInt32(_page.rcbTooth405Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth404ValueID = Convert.ToInt32(_page.rcbTooth404Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth403ValueID = Convert.ToInt32(_page.rcbTooth403Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth402ValueID = Convert.ToInt32(_page.rcbTooth402Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth401ValueID = Convert.ToInt32(_page.rcbTooth401Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth411ValueID = Convert.ToInt32(_page.rcbTooth411GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth410ValueID = Convert.ToInt32(_page.rcbTooth410GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth409ValueID = Convert.ToInt32(_page.rcbTooth409GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth408ValueID = Convert.ToInt32(_page.rcbTooth408GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth407ValueID = Convert.ToInt32(_page.rcbTooth407GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth406ValueID = Convert.ToInt32(_page.rcbTooth406GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth405ValueID = Convert.ToInt32(_page.rcbTooth405GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth404ValueID = Convert.ToInt32(_page.rcbTooth404GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth403ValueID = Convert.ToInt32(_page.rcbTooth403GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth402ValueID = Convert.ToInt32(_page.rcbTooth402GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth401ValueID = Convert.ToInt32(_page.rcbTooth401GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth411ValueID = Convert.ToInt32(_page.rcbTooth411PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth410ValueID = Convert.ToInt32(_page.rcbTooth410PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth409ValueID = Convert.ToInt32(_page.rcbTooth409PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth408ValueID = Convert.ToInt32(_page.rcbTooth408PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth407ValueID = Convert.ToInt32(_page.rcbTooth407PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth406ValueID = Convert.ToInt32(_page.rcbTooth406PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth405ValueID = Convert.ToInt32(_page.rcbTooth405PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth404ValueID = Convert.ToInt32(_page.rcbTooth404PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth403ValueID = Convert.ToInt32(_page.rcbTooth403PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth402ValueID = Convert.ToInt32(_page.rcbTooth402PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth401ValueID = Convert.ToInt32(_page.rcbTooth401PD.SelectedValue);
                // The 3xx series has the same shape as the 4xx series, in ascending order from 301
                // to 311, with second GBI values for 307 to 309.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth301ValueID = Convert.ToInt32(_page.lrcbTooth301GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth302ValueID = Convert.ToInt32(_page.lrcbTooth302GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth303ValueID = Convert.ToInt32(_page.lrcbTooth303GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth304ValueID = Convert.ToInt32(_page.lrcbTooth304GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth305ValueID = Convert.ToInt32(_page.lrcbTooth305GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth306ValueID = Convert.ToInt32(_page.lrcbTooth306GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth307ValueID = Convert.ToInt32(_page.lrcbTooth307GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth308ValueID = Convert.ToInt32(_page.lrcbTooth308GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth309ValueID = Convert.ToInt32(_page.lrcbTooth309GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth310ValueID = Convert.ToInt32(_page.lrcbTooth310GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth311ValueID = Convert.ToInt32(_page.lrcbTooth311GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth307Value2ID = Convert.ToInt32(_page.rrcbTooth307GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth308Value2ID = Convert.ToInt32(_page.rrcbTooth308GBI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GBIRuler].Tooth309Value2ID = Convert.ToInt32(_page.rrcbTooth309GBI.SelectedValue);
                // 3xx AddDetails text, like 4xx, covers 309, 308, 307 and 304, with second text
                // only for 309 to 307.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth309Value = _page.txtAl309one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth308Value = _page.txtAl308one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth307Value = _page.txtAl307one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth304Value = _page.txtAl304one.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth309Value2 = _page.txtAl309two.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth308Value2 = _page.txtAl308two.Text;
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.AddDetails].Tooth307Value2 = _page.txtAl307two.Text;
                // Fe, Mobility, GI and PD for the 3xx series cover all eleven teeth; these are the
                // last control reads before the object is finished.
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth301ValueID = Convert.ToInt32(_page.rcbTooth301Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth302ValueID = Convert.ToInt32(_page.rcbTooth302Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth303ValueID = Convert.ToInt32(_page.rcbTooth303Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth304ValueID = Convert.ToInt32(_page.rcbTooth304Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth305ValueID = Convert.ToInt32(_page.rcbTooth305Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth306ValueID = Convert.ToInt32(_page.rcbTooth306Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth307ValueID = Convert.ToInt32(_page.rcbTooth307Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth308ValueID = Convert.ToInt32(_page.rcbTooth308Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth309ValueID = Convert.ToInt32(_page.rcbTooth309Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth310ValueID = Convert.ToInt32(_page.rcbTooth310Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Fe].Tooth311ValueID = Convert.ToInt32(_page.rcbTooth311Fe.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth301ValueID = Convert.ToInt32(_page.rcbTooth301Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth302ValueID = Convert.ToInt32(_page.rcbTooth302Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth303ValueID = Convert.ToInt32(_page.rcbTooth303Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth304ValueID = Convert.ToInt32(_page.rcbTooth304Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth305ValueID = Convert.ToInt32(_page.rcbTooth305Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth306ValueID = Convert.ToInt32(_page.rcbTooth306Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth307ValueID = Convert.ToInt32(_page.rcbTooth307Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth308ValueID = Convert.ToInt32(_page.rcbTooth308Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth309ValueID = Convert.ToInt32(_page.rcbTooth309Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth310ValueID = Convert.ToInt32(_page.rcbTooth310Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.Mobility].Tooth311ValueID = Convert.ToInt32(_page.rcbTooth311Mobility.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth301ValueID = Convert.ToInt32(_page.rcbTooth301GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth302ValueID = Convert.ToInt32(_page.rcbTooth302GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth303ValueID = Convert.ToInt32(_page.rcbTooth303GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth304ValueID = Convert.ToInt32(_page.rcbTooth304GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth305ValueID = Convert.ToInt32(_page.rcbTooth305GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth306ValueID = Convert.ToInt32(_page.rcbTooth306GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth307ValueID = Convert.ToInt32(_page.rcbTooth307GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth308ValueID = Convert.ToInt32(_page.rcbTooth308GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth309ValueID = Convert.ToInt32(_page.rcbTooth309GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth310ValueID = Convert.ToInt32(_page.rcbTooth310GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.GI].Tooth311ValueID = Convert.ToInt32(_page.rcbTooth311GI.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth301ValueID = Convert.ToInt32(_page.rcbTooth301PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth302ValueID = Convert.ToInt32(_page.rcbTooth302PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth303ValueID = Convert.ToInt32(_page.rcbTooth303PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth304ValueID = Convert.ToInt32(_page.rcbTooth304PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth305ValueID = Convert.ToInt32(_page.rcbTooth305PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth306ValueID = Convert.ToInt32(_page.rcbTooth306PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth307ValueID = Convert.ToInt32(_page.rcbTooth307PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth308ValueID = Convert.ToInt32(_page.rcbTooth308PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth309ValueID = Convert.ToInt32(_page.rcbTooth309PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth310ValueID = Convert.ToInt32(_page.rcbTooth310PD.SelectedValue);
                _ToothDetails.OtherDetails[(int)DentalChartPDGrids.PD].Tooth311ValueID = Convert.ToInt32(_page.rcbTooth311PD.SelectedValue);
                // The tooth details are attached only after every row write. The PALPPDDetails
                // part is whatever ListUpperGrid held, untouched by this method.
                _DentalChart.ToothDetails = _ToothDetails;
                _DentalChart.NoteID = _DentalChart.NoteID;

                // The note record reuses the chart's NoteID, patient and practice and is typed as
                // a chart note. NoteID is Guid.Empty on a copy's first save, and likewise whenever
                // txtNoteID is still empty.
                _DentalChart.NotesDetail = new NotesModel();
                _DentalChart.NotesDetail.ID = _DentalChart.NoteID;
                _DentalChart.NotesDetail.PatientID = _DentalChart.PatientID;
                _DentalChart.NotesDetail.PracticeID = _DentalChart.PracticeID;
                _DentalChart.NotesDetail.NoteType = (int)NoteType.Chart;

                // Every chart detail's ProcedureDetails list is searched for an abbreviation
                // ending in "*", and the search stops at the first match. The inner loop body runs
                // at most once, and the outer break ends the search as soon as the flag is set.
                // Null or empty detail and procedure lists leave the flag false.
                bool donepreviously = false;
                if (_DentalChart.DentalChartDetails != null && _DentalChart.DentalChartDetails.Count > 0)
                {
                    foreach (var item in _DentalChart.DentalChartDetails)
                    {
                        if (item.ProcedureDetails != null && item.ProcedureDetails.Count > 0)
                        {

                            foreach (var item2 in item.ProcedureDetails.Where(x => x.DiagProcAbbreviation.ToString().EndsWith("*")))
                            {
                                donepreviously = true;
                                break;
                            }
                        }
                        if (donepreviously)
                        {
                            break;
                        }
                    }

                }

                // This exact string is the marker kept at the top of the notes. The checks below
                // look only for its words, without the asterisk.
                string _donepreviouslynote = string.Empty;
                _donepreviouslynote = "* DONE PREVIOUSLY";
                // When a starred procedure exists and the notes lack the words, the marker is
                // inserted at position 0 of the page's notes box, so autosave edits text the user
                // sees. Example: notes "Scaling" become "* DONE PREVIOUSLY", a blank line, then
                // "Scaling". Empty notes become the marker followed by one NewLine. If the user
                // has already typed "DONE PREVIOUSLY" anywhere, nothing is added.
                if (donepreviously)
                {
                    if (!_page.txtNotes.Text.ToString().Contains("DONE PREVIOUSLY"))
                    {
                        var strdonepreviouslynote = "";
                        if (string.IsNullOrEmpty(_page.txtNotes.Text.ToString()))
                        {
                            strdonepreviouslynote = _donepreviouslynote + Environment.NewLine;
                        }
                        else
                        {
                            strdonepreviouslynote = _donepreviouslynote + Environment.NewLine + Environment.NewLine;
                        }
                        _page.txtNotes.Text = _page.txtNotes.Text.Insert(0, strdonepreviouslynote);
                    }
                }
                else
                {
                    // With no starred procedures, any marker is removed, trying the form with two
                    // NewLines first; replacing the one-NewLine form first would leave a blank
                    // line behind. Example: the marker, a blank line, then "Scaling" goes back to
                    // "Scaling". Text that holds the words in another layout, such as the marker
                    // at the very end with no NewLine after it, stays as it is.
                    if (_page.txtNotes.Text.ToString().Contains("DONE PREVIOUSLY"))
                    {
                        _page.txtNotes.Text = _page.txtNotes.Text.Replace(_donepreviouslynote + Environment.NewLine + Environment.NewLine, string.Empty);
                        _page.txtNotes.Text = _page.txtNotes.Text.Replace(_donepreviouslynote + Environment.NewLine, string.Empty);
                    }
                }
                // The notes are read after the marker update, so the saved note and the notes box
                // hold the same text.
                _DentalChart.NotesDetail.Notes = _page.txtNotes.Text;
                // The post runs through Task.Run and is awaited, so the UI thread is free while
                // the request is in flight. The route, the chart and the source identifiers are
                // handed to APIHelper, which returns the parsed SaveDentalChartProxy or null.
                var response = await Task.Run(() => APIHelper<SaveDentalChartProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART,
                                                   _DentalChart, SourceIdenfifier.APP,
                                                   null, SourceIdenfifier.API, null), ct);
                // A null response yields Guid.Empty for both ids, which skips every write-back
                // below, while the timer still runs to hide the indicator. Non-null ids pass
                // through ToString and Guid.Parse, so an id whose text is not a Guid throws
                // FormatException.
                Guid pDentalChartID = response != null ? Guid.Parse(response.ID.ToString()) : Guid.Empty;
                Guid noteID = response != null ? Guid.Parse(response.NoteID.ToString()) : Guid.Empty;
                if (pDentalChartID != Guid.Empty)
                {
                    // Writing the returned id into txtChartID is what the next pass reads as the
                    // chart ID, so a new chart is created once and updated afterward. An empty id
                    // leaves the text box as it was, so a pass that got no id is followed by
                    // another create.
                    _page.txtChartID.Text = pDentalChartID.ToString();
                    if (_isCopy)
                    {
                        IsFirstTimeDuplicateAutoSave = true;
                    }

                    if (noteID != Guid.Empty)
                    {
                        // Inside this block, the note id is written only when the chart id also
                        // came back.
                        _page.txtNoteID.Text = noteID.ToString();
                    }
                }
                if (noteID != Guid.Empty)
                {
                    if (_isCopy && IsFirstTimeDuplicateAutoSave)
                    {
                        // This second note-id write matters only when the chart id came back empty
                        // but a note id did not, for a copy that had already finished its first
                        // save. In every other case where it runs, the block above has already
                        // written the same value.
                        _page.txtNoteID.Text = noteID.ToString();
                    }
                }
                
                // A new DispatcherTimer is created on every pass. It is created on the thread that
                // resumed after the await, so its tick runs on that dispatcher and may touch the
                // page.
                DispatcherTimer _Autosavingtimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromSeconds(3)
                };
                // Subscribing after Start still catches the first tick, because the tick only
                // comes three seconds later, on the same dispatcher that is running this code.
                _Autosavingtimer.Start();
                _Autosavingtimer.Tick += (s, args) =>
                {
                    // Stopping the timer first makes the handler run once per pass, even though
                    // nothing else holds a reference to the timer.
                    _Autosavingtimer.Stop();
                    if (_page != null)
                    {
                        // The indicator is hidden on the tick whether or not the save returned a
                        // chart id.
                        _page.btnAutosaving.Visibility = Visibility.Collapsed;
                    }
                    if(pDentalChartID != Guid.Empty)
                    {
                        // The chart is reloaded only after a save that returned a chart id.
                        // listDentalCharts(pChartID) supplies the grid source, and its details
                        // replace ListDentalChartDetails, the list the next pass sends and
                        // searches for starred procedures.
                        ListDentalChartRgv = listDentalCharts(pChartID);
                        ListDentalChartDetails = ListDentalChartRgv.DentalChartDetails;
                        // The IsAutosaveOpenFirstTime entry is removed and then set to true, so
                        // any earlier value is dropped before the new one is stored in the
                        // property store.
                        RemoveProperty("IsAutosaveOpenFirstTime");
                        SetProperty("IsAutosaveOpenFirstTime", true);
                    }
                };
            }
        }
    }
}
