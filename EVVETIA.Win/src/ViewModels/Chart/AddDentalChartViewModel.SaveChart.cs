/*
 * Builds a DentalChart record from the dental chart form. Depending on the save button's TabIndex,
 * it then sends the record to the server or reloads a quadrant image. SaveDentalChart first
 * settles IDs, copy and auto-save flags and the create-or-update action. It then checks the
 * required selections, the date order and PageValidate, and returns early with the buttons
 * re-enabled when one fails. After that it merges per-tooth diagnosis and procedure lists into the
 * lower grid rows, rebuilds tooth images and, for a full save, colours an SVG template. Last it
 * copies every grid control into the rows, matches note files, keeps a notes marker in step and
 * clears temporary edit images and flags.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial.Chart;
using EVVETIA.Win.Views.Partial.Patient;
using System;
using System.Data;
using System.IO;
using Telerik.Windows.Controls;
using System.Collections.Generic;
using Telerik.Windows.Controls.GridView;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Media;
using System.Windows.Input;
using System.Xml;
using System.Collections.Concurrent;
using EVVETIA.Win.Views.Partial;
using EVVETIA.Objects;



using EVVETIA.Objects.Models.Master;
using System.Security.Cryptography;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        #region Procedures

        /// <summary>
        /// Runs one save pass over the form it is given. The mode does not come from a parameter
        /// but from the save button's TabIndex, read below. The method reads and writes many
        /// view-model fields shared with other methods: the per-tooth list fields, ListDigProc,
        /// ListDentalChartDetails, the Is...Edit flags, IsToothsave and IsAutoSaveToothImage. The
        /// order of calls therefore matters. The tooth lists must be filled before this runs, and
        /// the flags it clears at the end are what the next pass sees. Most failed checks end in an
        /// early return, while a failure inside the date comparison is rethrown.
        /// </summary>
        private void SaveDentalChart(_AddDentalChart pPageValue)
        {
            // A null form returns before any button is disabled or the cursor is changed, so this
            // path has nothing to restore.
            if (pPageValue == null)
                return;

            // Both buttons are disabled before any work, so a second click can't start a save that
            // overlaps this one. The early-return paths below re-enable them, and the success path
            // re-enables them near its end.
            pPageValue.btnSave.IsEnabled = false;

            pPageValue.btnApply.IsEnabled = false;

           // The wait cursor is an application-wide override. It is cleared through
           // CommonResource.RemoveCursor on the date-check, paint-cancel, success and
           // required-field paths.
           Mouse.OverrideCursor = Cursors.Wait;
           

            // TabIndex also serves as a mode code. By the comment further down, 13 is the quadrant
            // auto-save and 14 the full save, and 1400 is tested on its own later. The value is
            // read once here, so every later branch sees the same mode even if the button changes
            // meanwhile.
            int pSaveTabIndex = pPageValue.btnSave.TabIndex;

            // The selected tab is captured at entry and is later used to pick the quadrant image
            // to reload and the _Edit files to remove. The quadrant number set for auto-save reads
            // SelectedIndex again instead, so the two agree only while the tab stays the same.
            int pRadtabIndex = pPageValue.radTabControl.SelectedIndex;

            string pNotes;

            // On every save pass the stored IsAutoSaveOpenFirstTime property is removed and set
            // again to false, so any value it held before is discarded.
            RemoveProperty("IsAutosaveOpenFirstTime");
            SetProperty("IsAutosaveOpenFirstTime", false);

            // A new DentalChart is built on every call. Nothing from an earlier pass carries over
            // on the object itself, only through the view model's fields.
            var _DentalChart = new DentalChart();


            // The action starts at None. The ID test below always assigns Create or Update, so
            // None never reaches SendDataToServer.
            ActionType lActionType = ActionType.None;

            // Convert.ToBoolean accepts "True" or "False" in any letter case and returns false for
            // a null string; any other text throws FormatException. On the first save of a
            // duplicate this value is overwritten a few lines below.
            _DentalChart.IsDTCbyR = Convert.ToBoolean(pPageValue.txtIsDTCbyR.Text);
            // There are three ID modes. A normal save reads its IDs from the hidden text boxes.
            // The first save of a copy clears them, so a new record is created that points back at
            // its source. Later saves of the same copy, once IsFirstTimeDuplicateAutoSave is set,
            // reuse the IDs now in the text boxes and so update that copy.
            if (_isCopy)
            {
                if (IsFirstTimeDuplicateAutoSave == false)
                {
                    // The source chart's ID becomes ReferenceChartID before ID is cleared, and an
                    // empty ID makes the action below resolve to Create. The Guid constructor
                    // throws FormatException when the text box holds non-empty text that is not a
                    // GUID.
                    _DentalChart.ReferenceChartID = string.IsNullOrEmpty(pPageValue.txtChartID.Text) ? Guid.Empty : new Guid(pPageValue.txtChartID.Text);
                    _DentalChart.ID = Guid.Empty;
                    _DentalChart.NoteID = Guid.Empty;
                    // With the form's file list cleared, the file-ID matching after UploadImages
                    // is skipped entirely. As a result no file ID from the source chart is carried
                    // onto the copy.
                    pPageValue.FileDetails = null;
                    _DentalChart.IsDuplicate = true;
                    // On the first save of a duplicate, IsDTCbyR comes from IsDTCbyRupdated and
                    // the text-box value read above is dropped. IsDTCbyRupdated is itself reset
                    // later, but only on the non-copy full-save path.
                    if(IsDTCbyRupdated)
                    {
                        _DentalChart.IsDTCbyR = true;
                    }
                    else
                    {
                        _DentalChart.IsDTCbyR = false;
                    }
                    
                }
                else
                {
                    // In this branch ReferenceChartID and IsDuplicate are not assigned, so they
                    // keep the values a new DentalChart starts with. Only ID and NoteID come from
                    // the hidden text boxes.
                    _DentalChart.ID = string.IsNullOrEmpty(pPageValue.txtChartID.Text) ? Guid.Empty : new Guid(pPageValue.txtChartID.Text);
                    _DentalChart.NoteID = string.IsNullOrEmpty(pPageValue.txtNoteID.Text) ? Guid.Empty : new Guid(pPageValue.txtNoteID.Text);
                }
            }
            else
            {
                // A normal save never carries a reference chart. An empty chart ID text box marks
                // a new chart and leads to Create below, and an empty note ID stays Guid.Empty,
                // which the note built later inherits.
                _DentalChart.ReferenceChartID = Guid.Empty;
                _DentalChart.IsDuplicate = false;
                _DentalChart.ID = string.IsNullOrEmpty(pPageValue.txtChartID.Text) ? Guid.Empty : new Guid(pPageValue.txtChartID.Text);
                _DentalChart.NoteID = string.IsNullOrEmpty(pPageValue.txtNoteID.Text) ? Guid.Empty : new Guid(pPageValue.txtNoteID.Text);
            }
            // The stored PracticeID property is parsed as a GUID, so its text must be in GUID
            // format or the constructor throws.
            _DentalChart.PracticeID = new Guid(GetProperty("PracticeID").ToString());


            // An unselected patient gives Guid.Empty here. The required-field check further down
            // stops the save when the patient combo has no SelectedValue, so this empty value does
            // not get past that check.
            _DentalChart.PatientID = pPageValue.rcbPatient.SelectedValue == null ? Guid.Empty : new Guid(pPageValue.rcbPatient.SelectedValue.ToString());

            // The vet ID comes from the referral combo's SelectedValue. The required-field check
            // tests that combo's SelectedItem instead.
            _DentalChart.VetID = pPageValue.rcbReferral.SelectedValue == null ? Guid.Empty : new Guid(pPageValue.rcbReferral.SelectedValue.ToString());


            // The machine name is recorded on every save, whatever the mode.
            _DentalChart.Workstation = Environment.MachineName;

            // The auto-save flags are settled in three steps, each overriding the one before: the
            // IsAutoSaveYes choice, then a removed existing image, then copy mode. Example:
            // auto-save on with an image removed gives IsAutoSave false and
            // IsModifiedDateNotUpdated true. The same inputs on a copy give false and false.
            _DentalChart.IsModifiedDateNotUpdated = false;

            if (IsAutoSaveYes == false)
            {
                // When IsAutoSaveYes is false this is a user save, so both flags are false,
                // matching the defaults set just above.
                _DentalChart.IsAutoSave = false;
                _DentalChart.IsModifiedDateNotUpdated = false;
            }
            else
            {
                _DentalChart.IsAutoSave = true;
                _DentalChart.IsModifiedDateNotUpdated = true;
            }


            // A removed existing image turns the pass into a non-auto save but still sets
            // IsModifiedDateNotUpdated, whatever IsAutoSaveYes said.
            if (IsRemovedExistImage)
            {
                _DentalChart.IsAutoSave = false;
                _DentalChart.IsModifiedDateNotUpdated = true;
            }

            // Copy mode comes last, so a duplicate is saved with both flags false no matter what
            // the two earlier steps chose; nothing later in the method changes these two flags.
            if (_isCopy == true)
            {
                _DentalChart.IsAutoSave = false;
                _DentalChart.IsModifiedDateNotUpdated = false;
            }

            // A nullable SelectedDate with no value formats as an empty string. An unset picker
            // therefore falls back to today's date at midnight, while a set picker has its
            // DateTimeText parsed by ParseRdrDateTime.
            if (pPageValue.txtDate.SelectedDate.ToString() != "")
            {
                _DentalChart.Date = CommonResource.ParseRdrDateTime(pPageValue.txtDate.DateTimeText);
            }
            else
            {
                _DentalChart.Date = DateTime.Now.Date;
            }

            // The action is decided in order. An empty ID gives Create and any other ID gives
            // Update. A first auto-save then forces Create, and finally a missing chart folder on
            // disk forces Create. PdfSignatureBy is changed at every step, so Create always pairs
            // with "Created by" and Update with "Edited by" followed by the user's full name.
            if (_DentalChart.ID == Guid.Empty)
            {
                lActionType = ActionType.Create;
                _DentalChart.PdfSignatureBy = "Created by " + currentUser.CurrentUser.FullName;
            }
            else
            {
                lActionType = ActionType.Update;
                _DentalChart.PdfSignatureBy = "Edited by " + currentUser.CurrentUser.FullName;
            }

            // CreatedBy and ModifiedBy are both set to the current user on every save, for updates
            // as well as creates.
            _DentalChart.CreatedBy = currentUser.CurrentUser.ID;
            _DentalChart.ModifiedBy = currentUser.CurrentUser.ID;

            // On the first auto-save the chart is sent as Create even when its chart ID text box
            // already holds an ID.
            if (IsAutoSaveFirstTime == true)
            {
                lActionType = ActionType.Create;
                _DentalChart.PdfSignatureBy = "Created by " + currentUser.CurrentUser.FullName;
            }

            try
            {
                // For a non-empty ID the folder
                // BasePath\PracticeID\PatientID\ChartType.DentalChart\ChartID is checked. If it
                // does not exist, the save is turned into Create. An exception while building or
                // probing the path is swallowed, and the action chosen above stands.
                if (_DentalChart.ID != Guid.Empty)
                {
                    if (!new DirectoryInfo(currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" + _DentalChart.PatientID + "\\" + ChartType.DentalChart + "\\" + _DentalChart.ID).Exists)            // Chart Folder
                    {
                        lActionType = ActionType.Create;
                        _DentalChart.PdfSignatureBy = "Created by " + currentUser.CurrentUser.FullName;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Convert.ToInt32 on a null SelectedValue returns 0, so an unselected index combo is
            // stored as 0 instead of failing. The same holds for the other index combos and for
            // every per-tooth combo further down.
            _DentalChart.PlaqueIndexID = Convert.ToInt32(pPageValue.rcbPI.SelectedValue);


            // Crown height is optional: empty text stores null, while text that is not a whole
            // number makes Convert.ToInt32 throw FormatException.
            if (!string.IsNullOrEmpty(pPageValue.txtCrownHeight.Text))
                _DentalChart.CrownHeight = Convert.ToInt32(pPageValue.txtCrownHeight.Text);
            else _DentalChart.CrownHeight = null;


            // A collapsed crown height box forces null even when text was typed, so a hidden field
            // never adds a value; nothing later sets CrownHeight again.
            if (pPageValue.txtCrownHeight.Visibility == Visibility.Collapsed)
            {
                _DentalChart.CrownHeight = null;
            }

            // WorstPDScore takes the combo's display text, not its SelectedValue. When the combo
            // is collapsed the score is cleared to an empty string, not null.
            _DentalChart.WorstPDScore = pPageValue.rcbPDScore.Text;

            if (pPageValue.rcbPDScore.Visibility == Visibility.Collapsed)
            {
                _DentalChart.WorstPDScore = "";
            }

            // Convert.ToBoolean on a nullable IsChecked returns false when it holds no value, so
            // an indeterminate check box saves as not taken.
            _DentalChart.IsRADtaken = Convert.ToBoolean(pPageValue.chkRADtaken.IsChecked);

            _DentalChart.CalculusIndexID = Convert.ToInt32(pPageValue.rcbCI.SelectedValue);

            // The second plaque and calculus indexes follow the same rule as the first pair: no
            // selection is stored as 0.
            _DentalChart.PlaqueIndexID2 = Convert.ToInt32(pPageValue.rcbPI2.SelectedValue);

            _DentalChart.CalculusIndexID2 = Convert.ToInt32(pPageValue.rcbCI2.SelectedValue);

            // Content is read through ToString, so the occlusion label must hold non-null content
            // when the form is saved.
            _DentalChart.Occlusion = pPageValue.txtOcclusion.Content.ToString();



            // The dentition ID saved here is the combo's value. The template choice further down
            // uses the combo's display text ("Permanent") instead.
            _DentalChart.DentitionID = Convert.ToInt32(pPageValue.rcbDentitionType.SelectedValue);
            // The chart detail list comes from ListDentalChartDetails. It is read again further
            // down to rebuild ListDigProc and to decide the DONE PREVIOUSLY marker.
            _DentalChart.DentalChartDetails = ListDentalChartDetails;




            // PALPPDDetails takes the upper grid and OtherDetails the lower grid. The code below
            // indexes OtherDetails from 0 to 7, so the lower grid must hold at least eight rows.
            // Row 0 is GBI, 1 Fe, 2 Mobility, 3 GI, 4 PD, 5 the diagnosis lists, 6 the procedure
            // lists and 7 the free-text values.
            DentalChartToothDetails lToothDetails = new DentalChartToothDetails();
            lToothDetails.PALPPDDetails = ListUpperGrid;
            lToothDetails.OtherDetails = ListLowerGrid;


            // The save goes on only when client and patient have a SelectedValue and are not
            // showing their placeholder text, and a referral and a dentition type are selected.
            // Any other state jumps to the required-field branch at the end, which builds the
            // message and focuses the first missing field.
            if ((pPageValue.rcbClient.SelectedValue != null) && (pPageValue.rcbClient.Text != "Please Select Client") && 
                (pPageValue.rcbPatient.SelectedValue != null) && (pPageValue.rcbPatient.Text != "Please Select Patient") && 
                (pPageValue.rcbReferral.SelectedItem != null) && (pPageValue.rcbDentitionType.SelectedItem != null))
            {
                // PageValidate runs only after the required selections pass. On failure the save
                // dialog is hidden, the view and both buttons are re-enabled, and nothing is saved
                // or sent.
                if (PageValidate() == false)
                {
                    HideSaveDentalChartDialogMessage(false);

                    EnableCurrentView(true, false);
                    pPageValue.btnSave.IsEnabled = true;
                    pPageValue.btnApply.IsEnabled = true;
                    return;
                }

                try
                {
                    // The chart date must not be earlier than the patient's date of birth; an
                    // equal date passes. Both texts are parsed again here, so a date that can't be
                    // parsed ends up in the catch below.
                    if (Convert.ToDateTime(CommonResource.ParseRdrDateTime(pPageValue.txtDate.DateTimeText)) < Convert.ToDateTime(CommonResource.ParseRdrDateTime(pPageValue.txtPatientDob.DateTimeText)))
                    {
                        pPageValue.btnSave.IsEnabled = true;
                        pPageValue.btnApply.IsEnabled = true;
                        HideSaveDentalChartDialogMessage(false);
                        CommonResource.RemoveCursor();
                        // Whichever button the user presses, the view is re-enabled and the save
                        // stops. The answer only decides whether the dialog-hide call runs a
                        // second time.
                        if (AlertConfirm("The date must be greater than the Patient Date of Birth.", "", false) == true)
                        {
                            HideSaveDentalChartDialogMessage(false);
                            EnableCurrentView(true, false);
                            return;
                        }
                        else
                        {
                            EnableCurrentView(true, false);
                            return;
                        }

                    }
                }
                catch (Exception ex)
                {
                    // The buttons are re-enabled before the rethrow so the form is not left
                    // locked. The new exception carries only the original message text.
                    pPageValue.btnSave.IsEnabled = true;
                    pPageValue.btnApply.IsEnabled = true;
                    throw new Exception(ex.Message);
                }

                // SaveTabIndex = 13 for a auto save save. 14 for a save 
                if (pSaveTabIndex == 13)
                {
                    // IsSaveType is true for the quadrant auto-save and false for every other
                    // mode. The auto-save quadrant number comes from the tab selected now: MaxR 1,
                    // MaxL 2, ManL 3, ManR 4. Any other tab name leaves ToothNumber as the new
                    // DentalChart had it.
                    _DentalChart.IsSaveType = true;
                    string lQuadrantName = GetRadTabName(pPageValue.radTabControl.SelectedIndex);
                    switch (lQuadrantName)
                    {
                        case "MaxR":
                            _DentalChart.ToothNumber = 1;
                            break;
                        case "MaxL":
                            _DentalChart.ToothNumber = 2;
                            break;
                        case "ManL":
                            _DentalChart.ToothNumber = 3;
                            break;
                        case "ManR":
                            _DentalChart.ToothNumber = 4;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Outside auto-save ToothNumber is not assigned here, so the quadrant-specific
                    // checks later compare against the value a new DentalChart starts with.
                    _DentalChart.IsSaveType = false;
                }

                #region If local variable is empty then Binding value of old PC
                // Every non-null per-tooth diagnosis list field overwrites the matching
                // Tooth...DiagProcDetails on lower-grid row 5. A null field leaves whatever that
                // row already held. The quadrants run 101-110, 201-210, 401-411 and 301-311, so
                // 311 and 411 exist only in the mandibular quadrants.
                if (list110Diagnosis != null)  //110
                    lToothDetails.OtherDetails[5].Tooth110DiagProcDetails = list110Diagnosis;
                if (list109Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth109DiagProcDetails = list109Diagnosis;
                if (list108Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth108DiagProcDetails = list108Diagnosis;
                if (list107Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth107DiagProcDetails = list107Diagnosis;
                if (list106Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth106DiagProcDetails = list106Diagnosis;
                if (list105Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth105DiagProcDetails = list105Diagnosis;
                if (list104Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth104DiagProcDetails = list104Diagnosis;
                if (list103Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth103DiagProcDetails = list103Diagnosis;
                if (list102Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth102DiagProcDetails = list102Diagnosis;
                if (list101Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth101DiagProcDetails = list101Diagnosis;
                /////
                if (list201Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth201DiagProcDetails = list201Diagnosis;
                // Quadrant 2 follows quadrant 1 with the same ten positions, 201 to 210, all
                // written into row 5.
                if (list202Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth202DiagProcDetails = list202Diagnosis;
                if (list203Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth203DiagProcDetails = list203Diagnosis;
                if (list204Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth204DiagProcDetails = list204Diagnosis;
                if (list205Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth205DiagProcDetails = list205Diagnosis;
                if (list206Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth206DiagProcDetails = list206Diagnosis;
                if (list207Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth207DiagProcDetails = list207Diagnosis;
                if (list208Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth208DiagProcDetails = list208Diagnosis;
                if (list209Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth209DiagProcDetails = list209Diagnosis;
                if (list210Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth210DiagProcDetails = list210Diagnosis;
                if (list411Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth411DiagProcDetails = list411Diagnosis;
                // Quadrant 4 runs from 411 down to 401, eleven teeth, and quadrant 3 after it runs
                // 301 to 311. Each has one position more than a maxillary quadrant.
                if (list410Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth410DiagProcDetails = list410Diagnosis;
                if (list409Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth409DiagProcDetails = list409Diagnosis;
                if (list408Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth408DiagProcDetails = list408Diagnosis;
                if (list407Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth407DiagProcDetails = list407Diagnosis;
                if (list406Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth406DiagProcDetails = list406Diagnosis;
                if (list405Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth405DiagProcDetails = list405Diagnosis;
                if (list404Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth404DiagProcDetails = list404Diagnosis;
                if (list403Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth403DiagProcDetails = list403Diagnosis;
                if (list402Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth402DiagProcDetails = list402Diagnosis;
                if (list401Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth401DiagProcDetails = list401Diagnosis;
                // Manidiable part replace code
                if (list301Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth301DiagProcDetails = list301Diagnosis;
                if (list302Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth302DiagProcDetails = list302Diagnosis;
                if (list303Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth303DiagProcDetails = list303Diagnosis;
                if (list304Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth304DiagProcDetails = list304Diagnosis;
                if (list305Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth305DiagProcDetails = list305Diagnosis;
                if (list306Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth306DiagProcDetails = list306Diagnosis;
                if (list307Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth307DiagProcDetails = list307Diagnosis;
                if (list308Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth308DiagProcDetails = list308Diagnosis;
                if (list309Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth309DiagProcDetails = list309Diagnosis;
                if (list310Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth310DiagProcDetails = list310Diagnosis;
                if (list311Diagnosis != null)
                    lToothDetails.OtherDetails[5].Tooth311DiagProcDetails = list311Diagnosis;

                // For Procedure Copy in List Upper Grid with Diagnosis Grid

                if (list110Procedure != null)  //110
                    lToothDetails.OtherDetails[6].Tooth110DiagProcDetails = list110Procedure;
                // Procedure lists follow the same rule on row 6: a non-null field replaces that
                // tooth's procedure list, and a null one keeps the row's existing list. Rows 5 and
                // 6 share the same Tooth...DiagProcDetails property names and differ only by row
                // index.
                if (list109Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth109DiagProcDetails = list109Procedure;
                if (list108Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth108DiagProcDetails = list108Procedure;
                if (list107Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth107DiagProcDetails = list107Procedure;
                if (list106Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth106DiagProcDetails = list106Procedure;
                if (list105Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth105DiagProcDetails = list105Procedure;
                if (list104Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth104DiagProcDetails = list104Procedure;
                if (list103Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth103DiagProcDetails = list103Procedure;
                if (list102Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth102DiagProcDetails = list102Procedure;
                if (list101Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth101DiagProcDetails = list101Procedure;
                /////
                if (list201Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth201DiagProcDetails = list201Procedure;
                // Quadrant 2 procedures use the same ten positions, 201 to 210, as its diagnoses.
                if (list202Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth202DiagProcDetails = list202Procedure;
                if (list203Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth203DiagProcDetails = list203Procedure;
                if (list204Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth204DiagProcDetails = list204Procedure;
                if (list205Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth205DiagProcDetails = list205Procedure;
                if (list206Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth206DiagProcDetails = list206Procedure;
                if (list207Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth207DiagProcDetails = list207Procedure;
                if (list208Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth208DiagProcDetails = list208Procedure;
                if (list209Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth209DiagProcDetails = list209Procedure;
                if (list210Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth210DiagProcDetails = list210Procedure;
                if (list411Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth411DiagProcDetails = list411Procedure;
                if (list410Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth410DiagProcDetails = list410Procedure;
                if (list409Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth409DiagProcDetails = list409Procedure;
                if (list408Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth408DiagProcDetails = list408Procedure;
                if (list407Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth407DiagProcDetails = list407Procedure;
                if (list406Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth406DiagProcDetails = list406Procedure;
                if (list405Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth405DiagProcDetails = list405Procedure;
                if (list404Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth404DiagProcDetails = list404Procedure;
                if (list403Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth403DiagProcDetails = list403Procedure;
                if (list402Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth402DiagProcDetails = list402Procedure;
                if (list401Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth401DiagProcDetails = list401Procedure;
                // Manidiable part replace code
                if (list301Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth301DiagProcDetails = list301Procedure;
                // Quadrant 3 procedures run 302 to 311 here, after 301 above, for eleven positions
                // in all.
                if (list302Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth302DiagProcDetails = list302Procedure;
                if (list303Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth303DiagProcDetails = list303Procedure;
                if (list304Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth304DiagProcDetails = list304Procedure;
                if (list305Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth305DiagProcDetails = list305Procedure;
                if (list306Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth306DiagProcDetails = list306Procedure;
                if (list307Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth307DiagProcDetails = list307Procedure;
                if (list308Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth308DiagProcDetails = list308Procedure;
                if (list309Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth309DiagProcDetails = list309Procedure;
                if (list310Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth310DiagProcDetails = list310Procedure;
                if (list311Procedure != null)
                    lToothDetails.OtherDetails[6].Tooth311DiagProcDetails = list311Procedure;
                #endregion
                #region If Quadrant is selected then Binding that Quadrants value into current PC
                // This region does something only when TabIndex is neither 14 nor anything but
                // 1400. It then repeats the assignments for the single quadrant whose number is in
                // ToothNumber: 1 for 101-110, 2 for 201-210, 4 for 401-411 and 3 for 301-311.
                if (pSaveTabIndex != 14)
                {
                    if (pSaveTabIndex == 1400)
                    {

                        if (_DentalChart.ToothNumber == 1)
                        {
                            if (list110Diagnosis != null)  //110
                                lToothDetails.OtherDetails[5].Tooth110DiagProcDetails = list110Diagnosis;
                            if (list109Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth109DiagProcDetails = list109Diagnosis;
                            if (list108Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth108DiagProcDetails = list108Diagnosis;
                            if (list107Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth107DiagProcDetails = list107Diagnosis;
                            if (list106Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth106DiagProcDetails = list106Diagnosis;
                            if (list105Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth105DiagProcDetails = list105Diagnosis;
                            if (list104Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth104DiagProcDetails = list104Diagnosis;
                            if (list103Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth103DiagProcDetails = list103Diagnosis;
                            if (list102Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth102DiagProcDetails = list102Diagnosis;
                            if (list101Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth101DiagProcDetails = list101Diagnosis;
                        }


                        if (_DentalChart.ToothNumber == 2)
                        {
                            if (list201Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth201DiagProcDetails = list201Diagnosis;
                            if (list202Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth202DiagProcDetails = list202Diagnosis;
                            if (list203Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth203DiagProcDetails = list203Diagnosis;
                            if (list204Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth204DiagProcDetails = list204Diagnosis;
                            if (list205Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth205DiagProcDetails = list205Diagnosis;
                            if (list206Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth206DiagProcDetails = list206Diagnosis;
                            if (list207Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth207DiagProcDetails = list207Diagnosis;
                            if (list208Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth208DiagProcDetails = list208Diagnosis;
                            if (list209Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth209DiagProcDetails = list209Diagnosis;
                            if (list210Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth210DiagProcDetails = list210Diagnosis;

                        }

                        // Quadrant number 4 maps to the 4xx teeth and 3 to the 3xx teeth, matching
                        // ManR and ManL in the tab switch above.
                        if (_DentalChart.ToothNumber == 4)
                        {
                            if (list411Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth411DiagProcDetails = list411Diagnosis;
                            if (list410Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth410DiagProcDetails = list410Diagnosis;
                            if (list409Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth409DiagProcDetails = list409Diagnosis;
                            if (list408Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth408DiagProcDetails = list408Diagnosis;
                            if (list407Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth407DiagProcDetails = list407Diagnosis;
                            if (list406Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth406DiagProcDetails = list406Diagnosis;
                            if (list405Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth405DiagProcDetails = list405Diagnosis;
                            if (list404Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth404DiagProcDetails = list404Diagnosis;
                            if (list403Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth403DiagProcDetails = list403Diagnosis;
                            if (list402Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth402DiagProcDetails = list402Diagnosis;
                            if (list401Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth401DiagProcDetails = list401Diagnosis;

                        }
                        // Quadrant 3 covers eleven teeth, 301 to 311, one more than quadrants 1
                        // and 2.
                        if (_DentalChart.ToothNumber == 3)
                        {
                            // Manidiable part replace code
                            if (list301Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth301DiagProcDetails = list301Diagnosis;
                            if (list302Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth302DiagProcDetails = list302Diagnosis;
                            if (list303Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth303DiagProcDetails = list303Diagnosis;
                            if (list304Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth304DiagProcDetails = list304Diagnosis;
                            if (list305Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth305DiagProcDetails = list305Diagnosis;
                            if (list306Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth306DiagProcDetails = list306Diagnosis;
                            if (list307Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth307DiagProcDetails = list307Diagnosis;
                            if (list308Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth308DiagProcDetails = list308Diagnosis;
                            if (list309Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth309DiagProcDetails = list309Diagnosis;
                            if (list310Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth310DiagProcDetails = list310Diagnosis;
                            if (list311Diagnosis != null)
                                lToothDetails.OtherDetails[5].Tooth311DiagProcDetails = list311Diagnosis;

                        }
                        // For Procedure Value Binding
                        if (_DentalChart.ToothNumber == 1)
                        {
                            // Procedures use the same quadrant-to-tooth mapping on row 6 that
                            // diagnoses used on row 5.
                            if (list110Procedure != null)  //110
                                lToothDetails.OtherDetails[6].Tooth110DiagProcDetails = list110Procedure;
                            if (list109Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth109DiagProcDetails = list109Procedure;
                            if (list108Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth108DiagProcDetails = list108Procedure;
                            if (list107Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth107DiagProcDetails = list107Procedure;
                            if (list106Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth106DiagProcDetails = list106Procedure;
                            if (list105Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth105DiagProcDetails = list105Procedure;
                            if (list104Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth104DiagProcDetails = list104Procedure;
                            if (list103Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth103DiagProcDetails = list103Procedure;
                            if (list102Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth102DiagProcDetails = list102Procedure;
                            if (list101Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth101DiagProcDetails = list101Procedure;
                        }


                        if (_DentalChart.ToothNumber == 2)
                        {
                            if (list201Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth201DiagProcDetails = list201Procedure;
                            if (list202Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth202DiagProcDetails = list202Procedure;
                            if (list203Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth203DiagProcDetails = list203Procedure;
                            if (list204Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth204DiagProcDetails = list204Procedure;
                            if (list205Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth205DiagProcDetails = list205Procedure;
                            if (list206Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth206DiagProcDetails = list206Procedure;
                            if (list207Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth207DiagProcDetails = list207Procedure;
                            if (list208Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth208DiagProcDetails = list208Procedure;
                            if (list209Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth209DiagProcDetails = list209Procedure;
                            if (list210Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth210DiagProcDetails = list210Procedure;

                        }

                        if (_DentalChart.ToothNumber == 4)
                        {
                            if (list411Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth411DiagProcDetails = list411Procedure;
                            if (list410Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth410DiagProcDetails = list410Procedure;
                            if (list409Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth409DiagProcDetails = list409Procedure;
                            if (list408Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth408DiagProcDetails = list408Procedure;
                            if (list407Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth407DiagProcDetails = list407Procedure;
                            if (list406Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth406DiagProcDetails = list406Procedure;
                            if (list405Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth405DiagProcDetails = list405Procedure;
                            if (list404Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth404DiagProcDetails = list404Procedure;
                            if (list403Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth403DiagProcDetails = list403Procedure;
                            if (list402Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth402DiagProcDetails = list402Procedure;
                            if (list401Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth401DiagProcDetails = list401Procedure;

                        }

                        // The last quadrant, 3, again covers 301 to 311 for procedures.
                        if (_DentalChart.ToothNumber == 3)
                        {
                            // Manidiable part replace code
                            if (list301Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth301DiagProcDetails = list301Procedure;
                            if (list302Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth302DiagProcDetails = list302Procedure;
                            if (list303Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth303DiagProcDetails = list303Procedure;
                            if (list304Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth304DiagProcDetails = list304Procedure;
                            if (list305Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth305DiagProcDetails = list305Procedure;
                            if (list306Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth306DiagProcDetails = list306Procedure;
                            if (list307Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth307DiagProcDetails = list307Procedure;
                            if (list308Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth308DiagProcDetails = list308Procedure;
                            if (list309Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth309DiagProcDetails = list309Procedure;
                            if (list310Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth310DiagProcDetails = list310Procedure;
                            if (list311Procedure != null)
                                lToothDetails.OtherDetails[6].Tooth311DiagProcDetails = list311Procedure;

                        }
                    }
                }
                #endregion

                #region UI VALUE BIND



                // Rows 6 and 5 are each put into a one-element list. The colouring code below
                // always reads element 0.
                List<DentalChartOtherDetail> lProceduDentalchartToothDetails = new List<DentalChartOtherDetail>();
                lProceduDentalchartToothDetails.Add(lToothDetails.OtherDetails[6]);

                List<DentalChartOtherDetail> lDiagnoDentalchartToothDetails = new List<DentalChartOtherDetail>();
                lDiagnoDentalchartToothDetails.Add(lToothDetails.OtherDetails[5]);

                // Species is decided by the label text alone. Exactly "Canine" gives 1, and any
                // other text, including a different letter case, gives 2, which the template
                // choice below treats as feline.
                int SpeciesID = Convert.ToInt32(((_AddDentalChart)View).txtSpecies.Content.ToString() == "Canine" ? 1 : 2);



                _DentalChart.SpeciesID = SpeciesID;



                // IsToothsave selects how tooth images are rebuilt. When it is set, temporary edit
                // images are deleted first and the code checks whether a painted _Edit image would
                // be overwritten. Otherwise ListDigProc may first be rebuilt from the saved chart
                // details, and then CreateImage runs.
                if (IsToothsave == true)
                {
                    DeleteTempEditImage(pPageValue);
                    // For a full save all four quadrants are checked. A quadrant counts as painted
                    // only when its edit flag is set, its image source path contains _Edit and its
                    // first-paint marker reads ColoredImageFirst. Any one match sets
                    // IsEditPaintImage.
                    if (pSaveTabIndex == 14)
                    {
                        if (IsMaxR_Edit == true)
                            if (pPageValue.MaxR.Source.ToString().Contains("_Edit") == true)
                                if (pPageValue.txtMaxRPaintFirst.Text == "ColoredImageFirst")  // If first Time added to dirty flag
                                    IsEditPaintImage = true;
                        if (IsMaxL_Edit == true)
                            if (pPageValue.MaxL.Source.ToString().Contains("_Edit") == true)
                                if (pPageValue.txtMaxLPaintFirst.Text == "ColoredImageFirst")  // If first Time added to dirty flag
                                    IsEditPaintImage = true;
                        if (IsManR_Edit == true)
                            if (pPageValue.ManR.Source.ToString().Contains("_Edit") == true)
                                if (pPageValue.txtManRPaintFirst.Text == "ColoredImageFirst")  // If first Time added to dirty flag
                                    IsEditPaintImage = true;
                        if (IsManL_Edit == true)
                            if (pPageValue.ManL.Source.ToString().Contains("_Edit") == true)
                                if (pPageValue.txtManLPaintFirst.Text == "ColoredImageFirst")  // If first Time added to dirty flag
                                    IsEditPaintImage = true;
                    }
                    else
                    {
                        // For any other mode only the quadrant named by ToothNumber is checked,
                        // with the same three conditions as the full-save branch: 1 MaxR, 4 ManR,
                        // 2 MaxL, 3 ManL.
                        if (_DentalChart.ToothNumber == 1)
                            if (IsMaxR_Edit == true)
                                if (pPageValue.MaxR.Source.ToString().Contains("_Edit") == true)
                                    if (pPageValue.txtMaxRPaintFirst.Text == "ColoredImageFirst")  // If first Time added to dirty flag
                                        IsEditPaintImage = true;

                        if (_DentalChart.ToothNumber == 4)
                            if (IsManR_Edit == true)
                                if (pPageValue.ManR.Source.ToString().Contains("_Edit") == true)
                                    if (pPageValue.txtManRPaintFirst.Text == "ColoredImageFirst")  // If first Time added to dirty flag
                                        IsEditPaintImage = true;
                        if (_DentalChart.ToothNumber == 2)
                            if (IsMaxL_Edit == true)
                                if (pPageValue.MaxL.Source.ToString().Contains("_Edit") == true)
                                    if (pPageValue.txtMaxLPaintFirst.Text == "ColoredImageFirst")  // If first Time added to dirty flag
                                        IsEditPaintImage = true;

                        if (_DentalChart.ToothNumber == 3)
                            if (IsManL_Edit == true)
                                if (pPageValue.ManL.Source.ToString().Contains("_Edit") == true)
                                    if (pPageValue.txtManLPaintFirst.Text == "ColoredImageFirst")  // If first Time added to dirty flag
                                        IsEditPaintImage = true;
                    }
                    // A painted image needs confirmation through a dialog showing pMessage. On OK
                    // with internet access the images are recreated and the flag is cleared. On OK
                    // without internet only the notice is shown, and the save goes on without
                    // recreating images. Any other result restores the buttons, cursor and view
                    // and abandons the save.
                    if (IsEditPaintImage == true)
                    {
                        frmDentalChartAllertConfirm lfrmAllert = new frmDentalChartAllertConfirm("EVVETIA Notice", pMessage, true);
                        var lResult = lfrmAllert.ShowDialog();
                        if (lResult.ToString() == "OK")
                        {
                            if (!AppNetworkListUser.IsInternetAvailable())
                            {
                                CommonResource.NoInternetConnection();
                            }
                            else
                            {
                                // Create Trim image according value get from UI.
                                CreateImage(ListDigProc, _DentalChart.PatientID, _DentalChart.DentitionID, _DentalChart.SpeciesID, lstDiagColors, lstProcColors, false);
                                IsEditPaintImage = false;
                            }
                        }
                        else
                        {
                            pPageValue.btnSave.IsEnabled = true;
                            pPageValue.btnApply.IsEnabled = true;
                            HideSaveDentalChartDialogMessage(false);
                            CommonResource.RemoveCursor();

                            EnableCurrentView(true, false);
                            return;
                        }
                    }
                    else
                    {
                        // With no painted image at stake, the images are recreated at once, and
                        // false is passed as the auto-save image argument.
                        CreateImage(ListDigProc, _DentalChart.PatientID, _DentalChart.DentitionID, _DentalChart.SpeciesID, lstDiagColors, lstProcColors, false);
                    }

                }
                else
                {
                    // A hidden text of "true", in any case, or copy mode lets ListDigProc be
                    // rebuilt from the loaded chart details. The rebuild happens only while
                    // ListDigProc is still empty, so a list that already has entries is used as it
                    // stands.
                    if ((pPageValue.txtIsAutoSave.Text.ToLower() == "true") || _isCopy == true)
                    {
                        // Dental Chart Save tooth image according to bind value in grid while loading 
                        if (_DentalChart.DentalChartDetails != null)
                        {
                            if (_DentalChart.DentalChartDetails.Count > 0 && ListDigProc.Count == 0)
                            {
                                foreach (DentalChartDetail lDentalChartDetail in _DentalChart.DentalChartDetails)
                                {
                                    if (lDentalChartDetail.DiagnosisDetails.Count > 0)
                                        foreach (DentalChartDiagProcDetail digDetail in lDentalChartDetail.DiagnosisDetails)
                                        {
                                            var btnToothNumberId = "";
                                            // For a deciduous chart the first digit of the
                                            // three-digit tooth number is raised by four: 1 to 5,
                                            // 2 to 6, 3 to 7, 4 to 8. Example: 104 becomes "5" +
                                            // "04" = "504". The chained Replace calls act on one
                                            // character, so each digit changes at most once. A
                                            // number shorter than three digits makes Substring(1,
                                            // 2) throw.
                                            if (Convert.ToInt32(pPageValue.rcbDentitionType.SelectedValue) == (int)DentitionType.Deciduous)
                                            {
                                                var myStirng = digDetail.ToothNumber.ToString().Substring(1, 2);
                                                btnToothNumberId = digDetail.ToothNumber.ToString().Substring(0, 1).Replace('1', '5').Replace('2', '6').Replace('3', '7').Replace('4', '8') + myStirng;
                                            }
                                            else
                                            {
                                                // Permanent and other dentitions keep the tooth
                                                // number as it is, so their button IDs are the
                                                // stored numbers, such as "104".
                                                btnToothNumberId = digDetail.ToothNumber.ToString();
                                            }

                                            // An entry is added only when no existing entry has
                                            // the same button ID, the same type ignoring case and
                                            // the same DiagProcId. A detail seen twice is
                                            // therefore added once.
                                            if (!ListDigProc.Any(x => (x.BtnId == btnToothNumberId && x.Type.ToLower().Equals(((DiagnosisProcedureModel)digDetail).Type.ToString().ToLower())) && x.DiagProcId == digDetail.DiagProcID))
                                            {
                                                // The stored BtnId is the same shifted ID that the
                                                // duplicate check above uses.
                                                ListDigProc.Add(new DiagnosisProcedure()
                                                {
                                                    DiagProcId = digDetail.DiagProcID,
                                                    BtnId = btnToothNumberId,
                                                    Type = ((DiagnosisProcedureModel)digDetail).Type.ToString(),
                                                    DiagProcModifiedDate = digDetail.ModifiedDate
                                                });
                                            }


                                        }

                                    // Procedure details go through the same tooth-number shift and
                                    // the same three-part duplicate check as the diagnoses above,
                                    // into the same ListDigProc.
                                    if (lDentalChartDetail.ProcedureDetails.Count > 0)
                                        foreach (DentalChartDiagProcDetail procedureDetail in lDentalChartDetail.ProcedureDetails)
                                        {
                                            var btnToothNumberId = "";
                                            if (Convert.ToInt32(pPageValue.rcbDentitionType.SelectedValue) == (int)DentitionType.Deciduous)
                                            {
                                                var myStirng = procedureDetail.ToothNumber.ToString().Substring(1, 2);
                                                btnToothNumberId = procedureDetail.ToothNumber.ToString().Substring(0, 1).Replace('1', '5').Replace('2', '6').Replace('3', '7').Replace('4', '8') + myStirng;
                                            }
                                            else
                                            {
                                                btnToothNumberId = procedureDetail.ToothNumber.ToString();
                                            }

                                            if (!ListDigProc.Any(x => (x.BtnId == btnToothNumberId && x.Type.ToLower().Equals(((DiagnosisProcedureModel)procedureDetail).Type.ToString().ToLower())) && x.DiagProcId == procedureDetail.DiagProcID))
                                            {
                                                ListDigProc.Add(new DiagnosisProcedure()
                                                {
                                                    DiagProcId = procedureDetail.DiagProcID,
                                                    BtnId = btnToothNumberId,
                                                    Type = ((DiagnosisProcedureModel)procedureDetail).Type.ToString(),
                                                    DiagProcModifiedDate = procedureDetail.ModifiedDate
                                                });
                                            }
                                        }
                                }
                            }
                        }
                        // IsAutoSaveToothImage is recomputed only in this branch: it is true when
                        // ListDigProc ends up with at least one entry. Outside this branch it
                        // keeps its earlier value and is still passed to CreateImage and
                        // UploadImages.
                        if (ListDigProc.Count > 0)
                        {
                            IsAutoSaveToothImage = true;
                        }
                        else
                        {
                            IsAutoSaveToothImage = false;
                        }
                    }

                    // CreateImage runs on every path through this branch, with the flag decided
                    // just above.
                    CreateImage(ListDigProc, _DentalChart.PatientID, _DentalChart.DentitionID, _DentalChart.SpeciesID, lstDiagColors, lstProcColors, IsAutoSaveToothImage);
                }

                // The SVG template is loaded only for a full save. In other modes xmlTextBoxes
                // stays an empty document and is still passed to UploadImages.
                XmlDocument xmlTextBoxes = new XmlDocument();
                if (pSaveTabIndex == 14)
                {
                    string exePath = string.Empty;

                    exePath = currentUser.BasePath;

                    string temFilePath = currentUser.BasePath;
                    string pFilePath = string.Empty;
                    // The template is picked from dentition text and species. "Permanent" with
                    // species 1 gives the canine permanent chart and with any other species the
                    // feline one. Any other dentition text gives the deciduous chart for the same
                    // species.
                    if (pPageValue.rcbDentitionType.Text == "Permanent")
                    {
                        if (_DentalChart.SpeciesID == 1)
                        {
                            pFilePath = Path.Combine(temFilePath, @"System\Image\DentalChart\Canine Permanent Occlusal Dental Chart.svg");
                        }
                        else
                        {
                            pFilePath = Path.Combine(temFilePath, @"System\Image\DentalChart\Feline Permanent Occlusal Dental Chart.svg");
                        }
                    }
                    else
                    {
                        if (_DentalChart.SpeciesID == 1)
                        {
                            pFilePath = Path.Combine(temFilePath, @"System\Image\DentalChart\Canine Deciduous Occlusal Dental Chart.svg");
                        }
                        else
                        {
                            pFilePath = Path.Combine(temFilePath, @"System\Image\DentalChart\Feline Deciduous Occlusal Dental Chart.svg");
                        }
                    }
                    // DTD processing is set to Ignore and validation is off, so a DOCTYPE in the
                    // template is skipped instead of being processed or causing an error.
                    XmlReaderSettings readerSettings = new XmlReaderSettings { ValidationType = ValidationType.None, DtdProcessing = DtdProcessing.Ignore };
                    // The file stream is closed when the using block ends. All colouring below
                    // writes into the in-memory document loaded from it, and the file itself is
                    // not changed.
                    using (var stream = System.IO.File.OpenRead(pFilePath))
                    {
                        xmlTextBoxes.Load(System.Xml.XmlReader.Create(stream, readerSettings));

                        #region Diagnosis Grid Value
                        // Load from DiagnosisGrid, latest entry of each tooth decides the color

                        if (lDiagnoDentalchartToothDetails[0].Tooth101DiagProcDetails != null)
                        {
                            // The newest entry by ModifiedDate decides the colour passed to
                            // fillcolor. An empty list gives null from FirstOrDefault and falls
                            // back to a new detail, so fillcolor still runs with that object's
                            // DiagProcID. The last argument is true only when the newest entry's
                            // DescriptionLayman is exactly "Missing tooth". Example: with entries
                            // for 101 at T1 and a later T2, the T2 entry is used.
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth101DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "101", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth101DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth102DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth102DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "102", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth102DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth103DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth103DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "103", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth103DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth104DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth104DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "104", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth104DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth105DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth105DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "105", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth105DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth106DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth106DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "106", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth106DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth107DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth107DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "107", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth107DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth108DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth108DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "108", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth108DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth109DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth109DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "109", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth109DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth110DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth110DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "110", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth110DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        // Quadrant 2 diagnoses use the same newest-entry rule. The tooth ID string
                        // passed to fillcolor is the literal "201" to "210", whatever the
                        // dentition.
                        if (lDiagnoDentalchartToothDetails[0].Tooth201DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth201DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "201", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth201DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth202DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth202DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "202", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth202DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth203DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth203DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "203", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth203DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth204DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth204DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "204", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth204DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth205DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth205DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "205", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth205DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth206DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth206DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "206", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth206DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth207DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth207DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "207", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth207DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth208DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth208DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "208", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth208DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth209DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth209DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "209", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth209DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth210DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth210DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "210", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth210DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        // Quadrant 3 covers "301" to "311", eleven teeth, so its block has one
                        // call more than quadrants 1 and 2.
                        if (lDiagnoDentalchartToothDetails[0].Tooth301DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth301DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "301", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth301DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth302DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth302DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "302", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth302DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth303DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth303DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "303", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth303DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth304DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth304DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "304", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth304DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth305DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth305DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "305", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth305DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth306DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth306DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "306", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth306DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth307DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth307DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "307", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth307DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth308DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth308DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "308", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth308DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth309DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth309DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "309", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth309DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth310DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth310DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "310", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth310DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth311DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth311DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "311", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth311DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        // Quadrant 4 diagnoses run "401" to "411" in ascending order here, unlike
                        // the descending order used when the lists were merged.
                        if (lDiagnoDentalchartToothDetails[0].Tooth401DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth401DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "401", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth401DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth402DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth402DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "402", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth402DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth403DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth403DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "403", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth403DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth404DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth404DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "404", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth404DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth405DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth405DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "405", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth405DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth406DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth406DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "406", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth406DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth407DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth407DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "407", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth407DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth408DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth408DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "408", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth408DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth409DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth409DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "409", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth409DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth410DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth410DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "410", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth410DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lDiagnoDentalchartToothDetails[0].Tooth411DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lDiagnoDentalchartToothDetails[0].Tooth411DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstDiagColors, lLastDetail.DiagProcID, "411", xmlTextBoxes, lDiagnoDentalchartToothDetails[0].Tooth411DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }

                        #endregion Diagnosis Grid Value 
                        #region Color Get Procedure Grid
                        //Load from Procedure Grid

                        if (lProceduDentalchartToothDetails[0].Tooth101DiagProcDetails != null)
                        {
                            // Procedure colours are applied after all diagnosis colours, into the
                            // same document, with lstProcColors instead of lstDiagColors. The
                            // missing-tooth argument comes from the newest procedure entry in the
                            // same way.
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth101DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "101", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth101DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth102DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth102DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "102", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth102DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth103DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth103DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "103", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth103DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth104DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth104DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "104", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth104DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth105DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth105DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "105", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth105DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth106DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth106DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "106", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth106DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth107DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth107DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "107", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth107DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth108DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth108DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "108", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth108DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth109DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth109DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "109", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth109DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth110DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth110DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "110", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth110DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        // Quadrant 2 procedures follow the same pattern, again only for rows whose
                        // list is not null.
                        if (lProceduDentalchartToothDetails[0].Tooth201DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth201DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "201", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth201DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth202DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth202DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "202", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth202DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth203DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth203DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "203", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth203DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth204DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth204DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "204", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth204DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth205DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth205DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "205", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth205DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth206DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth206DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "206", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth206DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth207DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth207DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "207", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth207DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth208DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth208DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "208", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth208DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth209DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth209DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "209", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth209DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth210DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth210DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "210", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth210DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        // Quadrant 3 procedures cover all eleven positions, "301" to "311".
                        if (lProceduDentalchartToothDetails[0].Tooth301DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth301DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "301", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth301DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth302DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth302DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "302", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth302DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth303DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth303DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "303", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth303DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth304DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth304DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "304", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth304DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth305DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth305DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "305", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth305DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth306DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth306DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "306", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth306DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth307DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth307DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "307", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth307DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth308DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth308DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "308", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth308DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth309DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth309DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "309", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth309DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth310DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth310DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "310", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth310DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth311DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth311DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "311", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth311DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        // Quadrant 4 procedures close the colouring. This is the last write to
                        // xmlTextBoxes before it is handed to UploadImages.
                        if (lProceduDentalchartToothDetails[0].Tooth401DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth401DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "401", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth401DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth402DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth402DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "402", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth402DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth403DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth403DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "403", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth403DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth404DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth404DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "404", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth404DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth405DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth405DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "405", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth405DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth406DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth406DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "406", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth406DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth407DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth407DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "407", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth407DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth408DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth408DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "408", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth408DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth409DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth409DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "409", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth409DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth410DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth410DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "410", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth410DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }
                        if (lProceduDentalchartToothDetails[0].Tooth411DiagProcDetails != null)
                        {
                            DentalChartDiagProcDetail lLastDetail = lProceduDentalchartToothDetails[0].Tooth411DiagProcDetails.OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                            fillcolor(lstProcColors, lLastDetail.DiagProcID, "411", xmlTextBoxes, lProceduDentalchartToothDetails[0].Tooth411DiagProcDetails, ((DiagnosisProcedureModel)lLastDetail).DescriptionLayman == "Missing tooth");
                        }

                        #endregion Color Get Procedure Grid
                    }
                }
                #endregion UI VALUE BIND

                //Save value in objects
                lToothDetails.OtherDetails[0].Tooth110ValueID = Convert.ToInt32(pPageValue.lrcbTooth110GBI.SelectedValue);
                // From here every grid control is copied into the lower-grid rows by position. Row
                // 0 takes the lrcb GBI combos as ValueID. Only teeth 107-109, 207-209, 307-309 and
                // 407-409 also take their rrcb combos as Value2ID. Rows 1 to 4 take the Fe,
                // Mobility, GI and PD combos, and row 7 takes the txtAl text boxes as plain
                // strings. Unselected combos store 0.
                lToothDetails.OtherDetails[0].Tooth109ValueID = Convert.ToInt32(pPageValue.lrcbTooth109GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth108ValueID = Convert.ToInt32(pPageValue.lrcbTooth108GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth107ValueID = Convert.ToInt32(pPageValue.lrcbTooth107GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth106ValueID = Convert.ToInt32(pPageValue.lrcbTooth106GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth105ValueID = Convert.ToInt32(pPageValue.lrcbTooth105GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth104ValueID = Convert.ToInt32(pPageValue.lrcbTooth104GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth103ValueID = Convert.ToInt32(pPageValue.lrcbTooth103GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth102ValueID = Convert.ToInt32(pPageValue.lrcbTooth102GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth101ValueID = Convert.ToInt32(pPageValue.lrcbTooth101GBI.SelectedValue);

                // Only 107, 108 and 109 have a second GBI combo in quadrant 1, so Value2ID is not
                // written here for the other seven teeth.
                lToothDetails.OtherDetails[0].Tooth109Value2ID = Convert.ToInt32(pPageValue.rrcbTooth109GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth108Value2ID = Convert.ToInt32(pPageValue.rrcbTooth108GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth107Value2ID = Convert.ToInt32(pPageValue.rrcbTooth107GBI.SelectedValue);

                // Row 7 stores raw text, not IDs. In quadrant 1 the first value exists for 103,
                // 104 and 107-109, and the second value for 107-109 only.
                lToothDetails.OtherDetails[7].Tooth109Value = pPageValue.txtAl109one.Text;
                lToothDetails.OtherDetails[7].Tooth108Value = pPageValue.txtAl108one.Text;
                lToothDetails.OtherDetails[7].Tooth107Value = pPageValue.txtAl107one.Text;
                lToothDetails.OtherDetails[7].Tooth104Value = pPageValue.txtAl104one.Text;
                lToothDetails.OtherDetails[7].Tooth103Value = pPageValue.txtAl103one.Text;

                lToothDetails.OtherDetails[7].Tooth109Value2 = pPageValue.txtAl109two.Text;
                lToothDetails.OtherDetails[7].Tooth108Value2 = pPageValue.txtAl108two.Text;
                lToothDetails.OtherDetails[7].Tooth107Value2 = pPageValue.txtAl107two.Text;

                // Rows 1 to 4 follow the same per-tooth pattern for Fe, Mobility, GI and PD, and
                // each missing selection becomes 0.
                lToothDetails.OtherDetails[1].Tooth110ValueID = Convert.ToInt32(pPageValue.rcbTooth110Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth109ValueID = Convert.ToInt32(pPageValue.rcbTooth109Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth108ValueID = Convert.ToInt32(pPageValue.rcbTooth108Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth107ValueID = Convert.ToInt32(pPageValue.rcbTooth107Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth106ValueID = Convert.ToInt32(pPageValue.rcbTooth106Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth105ValueID = Convert.ToInt32(pPageValue.rcbTooth105Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth104ValueID = Convert.ToInt32(pPageValue.rcbTooth104Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth103ValueID = Convert.ToInt32(pPageValue.rcbTooth103Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth102ValueID = Convert.ToInt32(pPageValue.rcbTooth102Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth101ValueID = Convert.ToInt32(pPageValue.rcbTooth101Fe.SelectedValue);

                lToothDetails.OtherDetails[2].Tooth110ValueID = Convert.ToInt32(pPageValue.rcbTooth110Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth109ValueID = Convert.ToInt32(pPageValue.rcbTooth109Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth108ValueID = Convert.ToInt32(pPageValue.rcbTooth108Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth107ValueID = Convert.ToInt32(pPageValue.rcbTooth107Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth106ValueID = Convert.ToInt32(pPageValue.rcbTooth106Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth105ValueID = Convert.ToInt32(pPageValue.rcbTooth105Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth104ValueID = Convert.ToInt32(pPageValue.rcbTooth104Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth103ValueID = Convert.ToInt32(pPageValue.rcbTooth103Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth102ValueID = Convert.ToInt32(pPageValue.rcbTooth102Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth101ValueID = Convert.ToInt32(pPageValue.rcbTooth101Mobility.SelectedValue);

                lToothDetails.OtherDetails[3].Tooth110ValueID = Convert.ToInt32(pPageValue.rcbTooth110GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth109ValueID = Convert.ToInt32(pPageValue.rcbTooth109GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth108ValueID = Convert.ToInt32(pPageValue.rcbTooth108GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth107ValueID = Convert.ToInt32(pPageValue.rcbTooth107GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth106ValueID = Convert.ToInt32(pPageValue.rcbTooth106GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth105ValueID = Convert.ToInt32(pPageValue.rcbTooth105GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth104ValueID = Convert.ToInt32(pPageValue.rcbTooth104GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth103ValueID = Convert.ToInt32(pPageValue.rcbTooth103GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth102ValueID = Convert.ToInt32(pPageValue.rcbTooth102GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth101ValueID = Convert.ToInt32(pPageValue.rcbTooth101GI.SelectedValue);

                lToothDetails.OtherDetails[4].Tooth110ValueID = Convert.ToInt32(pPageValue.rcbTooth110PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth109ValueID = Convert.ToInt32(pPageValue.rcbTooth109PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth108ValueID = Convert.ToInt32(pPageValue.rcbTooth108PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth107ValueID = Convert.ToInt32(pPageValue.rcbTooth107PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth106ValueID = Convert.ToInt32(pPageValue.rcbTooth106PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth105ValueID = Convert.ToInt32(pPageValue.rcbTooth105PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth104ValueID = Convert.ToInt32(pPageValue.rcbTooth104PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth103ValueID = Convert.ToInt32(pPageValue.rcbTooth103PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth102ValueID = Convert.ToInt32(pPageValue.rcbTooth102PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth101ValueID = Convert.ToInt32(pPageValue.rcbTooth101PD.SelectedValue);

                // Quadrant 2 repeats quadrant 1's layout tooth for tooth, 201-210.
                lToothDetails.OtherDetails[0].Tooth201ValueID = Convert.ToInt32(pPageValue.lrcbTooth201GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth202ValueID = Convert.ToInt32(pPageValue.lrcbTooth202GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth203ValueID = Convert.ToInt32(pPageValue.lrcbTooth203GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth204ValueID = Convert.ToInt32(pPageValue.lrcbTooth204GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth205ValueID = Convert.ToInt32(pPageValue.lrcbTooth205GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth206ValueID = Convert.ToInt32(pPageValue.lrcbTooth206GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth207ValueID = Convert.ToInt32(pPageValue.lrcbTooth207GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth208ValueID = Convert.ToInt32(pPageValue.lrcbTooth208GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth209ValueID = Convert.ToInt32(pPageValue.lrcbTooth209GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth210ValueID = Convert.ToInt32(pPageValue.lrcbTooth210GBI.SelectedValue);

                lToothDetails.OtherDetails[0].Tooth207Value2ID = Convert.ToInt32(pPageValue.rrcbTooth207GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth208Value2ID = Convert.ToInt32(pPageValue.rrcbTooth208GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth209Value2ID = Convert.ToInt32(pPageValue.rrcbTooth209GBI.SelectedValue);

                // Quadrant 2 text values match quadrant 1: the first value for 203, 204 and
                // 207-209, the second for 207-209.
                lToothDetails.OtherDetails[7].Tooth209Value = pPageValue.txtAl209one.Text;
                lToothDetails.OtherDetails[7].Tooth208Value = pPageValue.txtAl208one.Text;
                lToothDetails.OtherDetails[7].Tooth207Value = pPageValue.txtAl207one.Text;
                lToothDetails.OtherDetails[7].Tooth204Value = pPageValue.txtAl204one.Text;
                lToothDetails.OtherDetails[7].Tooth203Value = pPageValue.txtAl203one.Text;

                lToothDetails.OtherDetails[7].Tooth209Value2 = pPageValue.txtAl209two.Text;
                lToothDetails.OtherDetails[7].Tooth208Value2 = pPageValue.txtAl208two.Text;
                lToothDetails.OtherDetails[7].Tooth207Value2 = pPageValue.txtAl207two.Text;

                lToothDetails.OtherDetails[1].Tooth201ValueID = Convert.ToInt32(pPageValue.rcbTooth201Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth202ValueID = Convert.ToInt32(pPageValue.rcbTooth202Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth203ValueID = Convert.ToInt32(pPageValue.rcbTooth203Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth204ValueID = Convert.ToInt32(pPageValue.rcbTooth204Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth205ValueID = Convert.ToInt32(pPageValue.rcbTooth205Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth206ValueID = Convert.ToInt32(pPageValue.rcbTooth206Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth207ValueID = Convert.ToInt32(pPageValue.rcbTooth207Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth208ValueID = Convert.ToInt32(pPageValue.rcbTooth208Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth209ValueID = Convert.ToInt32(pPageValue.rcbTooth209Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth210ValueID = Convert.ToInt32(pPageValue.rcbTooth210Fe.SelectedValue);

                lToothDetails.OtherDetails[2].Tooth201ValueID = Convert.ToInt32(pPageValue.rcbTooth201Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth202ValueID = Convert.ToInt32(pPageValue.rcbTooth202Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth203ValueID = Convert.ToInt32(pPageValue.rcbTooth203Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth204ValueID = Convert.ToInt32(pPageValue.rcbTooth204Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth205ValueID = Convert.ToInt32(pPageValue.rcbTooth205Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth206ValueID = Convert.ToInt32(pPageValue.rcbTooth206Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth207ValueID = Convert.ToInt32(pPageValue.rcbTooth207Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth208ValueID = Convert.ToInt32(pPageValue.rcbTooth208Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth209ValueID = Convert.ToInt32(pPageValue.rcbTooth209Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth210ValueID = Convert.ToInt32(pPageValue.rcbTooth210Mobility.SelectedValue);

                lToothDetails.OtherDetails[3].Tooth201ValueID = Convert.ToInt32(pPageValue.rcbTooth201GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth202ValueID = Convert.ToInt32(pPageValue.rcbTooth202GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth203ValueID = Convert.ToInt32(pPageValue.rcbTooth203GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth204ValueID = Convert.ToInt32(pPageValue.rcbTooth204GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth205ValueID = Convert.ToInt32(pPageValue.rcbTooth205GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth206ValueID = Convert.ToInt32(pPageValue.rcbTooth206GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth207ValueID = Convert.ToInt32(pPageValue.rcbTooth207GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth208ValueID = Convert.ToInt32(pPageValue.rcbTooth208GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth209ValueID = Convert.ToInt32(pPageValue.rcbTooth209GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth210ValueID = Convert.ToInt32(pPageValue.rcbTooth210GI.SelectedValue);

                lToothDetails.OtherDetails[4].Tooth201ValueID = Convert.ToInt32(pPageValue.rcbTooth201PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth202ValueID = Convert.ToInt32(pPageValue.rcbTooth202PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth203ValueID = Convert.ToInt32(pPageValue.rcbTooth203PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth204ValueID = Convert.ToInt32(pPageValue.rcbTooth204PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth205ValueID = Convert.ToInt32(pPageValue.rcbTooth205PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth206ValueID = Convert.ToInt32(pPageValue.rcbTooth206PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth207ValueID = Convert.ToInt32(pPageValue.rcbTooth207PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth208ValueID = Convert.ToInt32(pPageValue.rcbTooth208PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth209ValueID = Convert.ToInt32(pPageValue.rcbTooth209PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth210ValueID = Convert.ToInt32(pPageValue.rcbTooth210PD.SelectedValue);

                // Quadrant 4 has eleven GBI combos, 411 down to 401.
                lToothDetails.OtherDetails[0].Tooth411ValueID = Convert.ToInt32(pPageValue.lrcbTooth411GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth410ValueID = Convert.ToInt32(pPageValue.lrcbTooth410GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth409ValueID = Convert.ToInt32(pPageValue.lrcbTooth409GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth408ValueID = Convert.ToInt32(pPageValue.lrcbTooth408GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth407ValueID = Convert.ToInt32(pPageValue.lrcbTooth407GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth406ValueID = Convert.ToInt32(pPageValue.lrcbTooth406GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth405ValueID = Convert.ToInt32(pPageValue.lrcbTooth405GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth404ValueID = Convert.ToInt32(pPageValue.lrcbTooth404GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth403ValueID = Convert.ToInt32(pPageValue.lrcbTooth403GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth402ValueID = Convert.ToInt32(pPageValue.lrcbTooth402GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth401ValueID = Convert.ToInt32(pPageValue.lrcbTooth401GBI.SelectedValue);

                lToothDetails.OtherDetails[0].Tooth409Value2ID = Convert.ToInt32(pPageValue.rrcbTooth409GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth408Value2ID = Convert.ToInt32(pPageValue.rrcbTooth408GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth407Value2ID = Convert.ToInt32(pPageValue.rrcbTooth407GBI.SelectedValue);

                // Quadrant 4 text values cover the first value for 404 and 407-409 only, with none
                // for 403, and the second value for 407-409.
                lToothDetails.OtherDetails[7].Tooth409Value = pPageValue.txtAl409one.Text;
                lToothDetails.OtherDetails[7].Tooth408Value = pPageValue.txtAl408one.Text;
                lToothDetails.OtherDetails[7].Tooth407Value = pPageValue.txtAl407one.Text;
                lToothDetails.OtherDetails[7].Tooth404Value = pPageValue.txtAl404one.Text;

                lToothDetails.OtherDetails[7].Tooth409Value2 = pPageValue.txtAl409two.Text;
                lToothDetails.OtherDetails[7].Tooth408Value2 = pPageValue.txtAl408two.Text;
                lToothDetails.OtherDetails[7].Tooth407Value2 = pPageValue.txtAl407two.Text;

                // Quadrant 4 Fe, Mobility, GI and PD rows each take eleven values, 411 down to
                // 401.
                lToothDetails.OtherDetails[1].Tooth411ValueID = Convert.ToInt32(pPageValue.rcbTooth411Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth410ValueID = Convert.ToInt32(pPageValue.rcbTooth410Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth409ValueID = Convert.ToInt32(pPageValue.rcbTooth409Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth408ValueID = Convert.ToInt32(pPageValue.rcbTooth408Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth407ValueID = Convert.ToInt32(pPageValue.rcbTooth407Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth406ValueID = Convert.ToInt32(pPageValue.rcbTooth406Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth405ValueID = Convert.ToInt32(pPageValue.rcbTooth405Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth404ValueID = Convert.ToInt32(pPageValue.rcbTooth404Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth403ValueID = Convert.ToInt32(pPageValue.rcbTooth403Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth402ValueID = Convert.ToInt32(pPageValue.rcbTooth402Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth401ValueID = Convert.ToInt32(pPageValue.rcbTooth401Fe.SelectedValue);

                lToothDetails.OtherDetails[2].Tooth411ValueID = Convert.ToInt32(pPageValue.rcbTooth411Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth410ValueID = Convert.ToInt32(pPageValue.rcbTooth410Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth409ValueID = Convert.ToInt32(pPageValue.rcbTooth409Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth408ValueID = Convert.ToInt32(pPageValue.rcbTooth408Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth407ValueID = Convert.ToInt32(pPageValue.rcbTooth407Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth406ValueID = Convert.ToInt32(pPageValue.rcbTooth406Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth405ValueID = Convert.ToInt32(pPageValue.rcbTooth405Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth404ValueID = Convert.ToInt32(pPageValue.rcbTooth404Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth403ValueID = Convert.ToInt32(pPageValue.rcbTooth403Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth402ValueID = Convert.ToInt32(pPageValue.rcbTooth402Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth401ValueID = Convert.ToInt32(pPageValue.rcbTooth401Mobility.SelectedValue);

                lToothDetails.OtherDetails[3].Tooth411ValueID = Convert.ToInt32(pPageValue.rcbTooth411GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth410ValueID = Convert.ToInt32(pPageValue.rcbTooth410GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth409ValueID = Convert.ToInt32(pPageValue.rcbTooth409GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth408ValueID = Convert.ToInt32(pPageValue.rcbTooth408GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth407ValueID = Convert.ToInt32(pPageValue.rcbTooth407GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth406ValueID = Convert.ToInt32(pPageValue.rcbTooth406GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth405ValueID = Convert.ToInt32(pPageValue.rcbTooth405GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth404ValueID = Convert.ToInt32(pPageValue.rcbTooth404GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth403ValueID = Convert.ToInt32(pPageValue.rcbTooth403GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth402ValueID = Convert.ToInt32(pPageValue.rcbTooth402GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth401ValueID = Convert.ToInt32(pPageValue.rcbTooth401GI.SelectedValue);

                lToothDetails.OtherDetails[4].Tooth411ValueID = Convert.ToInt32(pPageValue.rcbTooth411PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth410ValueID = Convert.ToInt32(pPageValue.rcbTooth410PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth409ValueID = Convert.ToInt32(pPageValue.rcbTooth409PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth408ValueID = Convert.ToInt32(pPageValue.rcbTooth408PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth407ValueID = Convert.ToInt32(pPageValue.rcbTooth407PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth406ValueID = Convert.ToInt32(pPageValue.rcbTooth406PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth405ValueID = Convert.ToInt32(pPageValue.rcbTooth405PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth404ValueID = Convert.ToInt32(pPageValue.rcbTooth404PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth403ValueID = Convert.ToInt32(pPageValue.rcbTooth403PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth402ValueID = Convert.ToInt32(pPageValue.rcbTooth402PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth401ValueID = Convert.ToInt32(pPageValue.rcbTooth401PD.SelectedValue);

                // Quadrant 3 rows run 301-311, eleven teeth each.
                lToothDetails.OtherDetails[0].Tooth301ValueID = Convert.ToInt32(pPageValue.lrcbTooth301GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth302ValueID = Convert.ToInt32(pPageValue.lrcbTooth302GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth303ValueID = Convert.ToInt32(pPageValue.lrcbTooth303GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth304ValueID = Convert.ToInt32(pPageValue.lrcbTooth304GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth305ValueID = Convert.ToInt32(pPageValue.lrcbTooth305GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth306ValueID = Convert.ToInt32(pPageValue.lrcbTooth306GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth307ValueID = Convert.ToInt32(pPageValue.lrcbTooth307GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth308ValueID = Convert.ToInt32(pPageValue.lrcbTooth308GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth309ValueID = Convert.ToInt32(pPageValue.lrcbTooth309GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth310ValueID = Convert.ToInt32(pPageValue.lrcbTooth310GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth311ValueID = Convert.ToInt32(pPageValue.lrcbTooth311GBI.SelectedValue);

                lToothDetails.OtherDetails[0].Tooth307Value2ID = Convert.ToInt32(pPageValue.rrcbTooth307GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth308Value2ID = Convert.ToInt32(pPageValue.rrcbTooth308GBI.SelectedValue);
                lToothDetails.OtherDetails[0].Tooth309Value2ID = Convert.ToInt32(pPageValue.rrcbTooth309GBI.SelectedValue);

                // Quadrant 3 text values match quadrant 4: the first value for 304 and 307-309,
                // the second for 307-309.
                lToothDetails.OtherDetails[7].Tooth309Value = pPageValue.txtAl309one.Text;
                lToothDetails.OtherDetails[7].Tooth308Value = pPageValue.txtAl308one.Text;
                lToothDetails.OtherDetails[7].Tooth307Value = pPageValue.txtAl307one.Text;
                lToothDetails.OtherDetails[7].Tooth304Value = pPageValue.txtAl304one.Text;

                lToothDetails.OtherDetails[7].Tooth309Value2 = pPageValue.txtAl309two.Text;
                lToothDetails.OtherDetails[7].Tooth308Value2 = pPageValue.txtAl308two.Text;
                lToothDetails.OtherDetails[7].Tooth307Value2 = pPageValue.txtAl307two.Text;

                // Quadrant 3 fills rows 1 to 4 last. After this every row the chart sends has been
                // written.
                lToothDetails.OtherDetails[1].Tooth301ValueID = Convert.ToInt32(pPageValue.rcbTooth301Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth302ValueID = Convert.ToInt32(pPageValue.rcbTooth302Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth303ValueID = Convert.ToInt32(pPageValue.rcbTooth303Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth304ValueID = Convert.ToInt32(pPageValue.rcbTooth304Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth305ValueID = Convert.ToInt32(pPageValue.rcbTooth305Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth306ValueID = Convert.ToInt32(pPageValue.rcbTooth306Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth307ValueID = Convert.ToInt32(pPageValue.rcbTooth307Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth308ValueID = Convert.ToInt32(pPageValue.rcbTooth308Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth309ValueID = Convert.ToInt32(pPageValue.rcbTooth309Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth310ValueID = Convert.ToInt32(pPageValue.rcbTooth310Fe.SelectedValue);
                lToothDetails.OtherDetails[1].Tooth311ValueID = Convert.ToInt32(pPageValue.rcbTooth311Fe.SelectedValue);

                lToothDetails.OtherDetails[2].Tooth301ValueID = Convert.ToInt32(pPageValue.rcbTooth301Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth302ValueID = Convert.ToInt32(pPageValue.rcbTooth302Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth303ValueID = Convert.ToInt32(pPageValue.rcbTooth303Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth304ValueID = Convert.ToInt32(pPageValue.rcbTooth304Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth305ValueID = Convert.ToInt32(pPageValue.rcbTooth305Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth306ValueID = Convert.ToInt32(pPageValue.rcbTooth306Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth307ValueID = Convert.ToInt32(pPageValue.rcbTooth307Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth308ValueID = Convert.ToInt32(pPageValue.rcbTooth308Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth309ValueID = Convert.ToInt32(pPageValue.rcbTooth309Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth310ValueID = Convert.ToInt32(pPageValue.rcbTooth310Mobility.SelectedValue);
                lToothDetails.OtherDetails[2].Tooth311ValueID = Convert.ToInt32(pPageValue.rcbTooth311Mobility.SelectedValue);

                lToothDetails.OtherDetails[3].Tooth301ValueID = Convert.ToInt32(pPageValue.rcbTooth301GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth302ValueID = Convert.ToInt32(pPageValue.rcbTooth302GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth303ValueID = Convert.ToInt32(pPageValue.rcbTooth303GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth304ValueID = Convert.ToInt32(pPageValue.rcbTooth304GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth305ValueID = Convert.ToInt32(pPageValue.rcbTooth305GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth306ValueID = Convert.ToInt32(pPageValue.rcbTooth306GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth307ValueID = Convert.ToInt32(pPageValue.rcbTooth307GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth308ValueID = Convert.ToInt32(pPageValue.rcbTooth308GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth309ValueID = Convert.ToInt32(pPageValue.rcbTooth309GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth310ValueID = Convert.ToInt32(pPageValue.rcbTooth310GI.SelectedValue);
                lToothDetails.OtherDetails[3].Tooth311ValueID = Convert.ToInt32(pPageValue.rcbTooth311GI.SelectedValue);

                lToothDetails.OtherDetails[4].Tooth301ValueID = Convert.ToInt32(pPageValue.rcbTooth301PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth302ValueID = Convert.ToInt32(pPageValue.rcbTooth302PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth303ValueID = Convert.ToInt32(pPageValue.rcbTooth303PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth304ValueID = Convert.ToInt32(pPageValue.rcbTooth304PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth305ValueID = Convert.ToInt32(pPageValue.rcbTooth305PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth306ValueID = Convert.ToInt32(pPageValue.rcbTooth306PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth307ValueID = Convert.ToInt32(pPageValue.rcbTooth307PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth308ValueID = Convert.ToInt32(pPageValue.rcbTooth308PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth309ValueID = Convert.ToInt32(pPageValue.rcbTooth309PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth310ValueID = Convert.ToInt32(pPageValue.rcbTooth310PD.SelectedValue);
                lToothDetails.OtherDetails[4].Tooth311ValueID = Convert.ToInt32(pPageValue.rcbTooth311PD.SelectedValue);



                // The rows are attached only after every grid value is written, so the chart sent
                // below carries the merged diagnosis, procedure and measurement data together.
                _DentalChart.ToothDetails = lToothDetails;

                _DentalChart.NoteID = _DentalChart.NoteID;

                _DentalChart.NotesDetail = new NotesModel();

                // The note takes the chart's NoteID, patient and practice, so a new chart with an
                // empty NoteID gets a note with an empty ID too. The note type is the fixed value
                // 9.
                _DentalChart.NotesDetail.ID = _DentalChart.NoteID;

                _DentalChart.NotesDetail.PatientID = _DentalChart.PatientID;

                _DentalChart.NotesDetail.PracticeID = _DentalChart.PracticeID;

                _DentalChart.NotesDetail.NoteType = 9;

                _DentalChart.NotesDetail.FileDetails = new List<FileModel>();

                _DentalChart.NotesDetail.RemoveFiles = new List<Guid>();

                // UploadImages receives the coloured template (an empty document unless this is a
                // full save), the chart and patient IDs and the auto-save image flag. Its result
                // replaces the empty list assigned above.
                _DentalChart.NotesDetail.FileDetails = UploadImages(xmlTextBoxes, _DentalChart.ID, _DentalChart.PatientID, IsAutoSaveToothImage);

                // Existing files on the form are matched against the new upload list by exact
                // FileName, and a match copies the existing file's ID onto the new entry. Example:
                // an existing CPMaxR_Edit.jpeg with ID A and a new file of that name leave the new
                // entry carrying A. On the first save of a duplicate FileDetails is null, so this
                // block is skipped.
                if (pPageValue.FileDetails != null)
                {
                    if (pPageValue.FileDetails.Count != 0)
                    {
                        foreach (FileModel item in pPageValue.FileDetails)
                        {
                            if (_DentalChart.NotesDetail.FileDetails != null)
                            {
                                foreach (FileModel lItem in _DentalChart.NotesDetail.FileDetails)
                                {
                                    // When tooth images were rebuilt, old painted _Edit images are
                                    // queued in RemoveFiles. For a full save this covers any
                                    // quadrant whose edit flag is set, whose name is one of its
                                    // four _Edit names and whose paint marker reads
                                    // DisplayColoredImage. For other modes it covers only the
                                    // quadrant of the tab captured at entry.
                                    if (IsToothsave == true)
                                    {
                                        if (pSaveTabIndex == 14)
                                        {

                                            if (item.FileName.Contains("_Edit") == true)
                                            {
                                                // Each quadrant has four possible edit file names,
                                                // one for each prefix CD, CP, FD and FP. Names must
                                                // match exactly, including the .jpeg extension and
                                                // letter case.
                                                if (IsMaxR_Edit == true)
                                                    if ((item.FileName == "CDMaxR_Edit.jpeg") || (item.FileName == "CPMaxR_Edit.jpeg") || (item.FileName == "FDMaxR_Edit.jpeg") || (item.FileName == "FPMaxR_Edit.jpeg"))
                                                        if (pPageValue.txtMaxRPaint.Text == "DisplayColoredImage")
                                                            _DentalChart.NotesDetail.RemoveFiles.Add(item.ID);
                                                if (IsMaxL_Edit == true)
                                                    if ((item.FileName == "CDMaxL_Edit.jpeg") || (item.FileName == "CPMaxL_Edit.jpeg") || (item.FileName == "FDMaxL_Edit.jpeg") || (item.FileName == "FPMaxL_Edit.jpeg"))
                                                        if (pPageValue.txtMaxLPaint.Text == "DisplayColoredImage")
                                                            _DentalChart.NotesDetail.RemoveFiles.Add(item.ID);
                                                if (IsManL_Edit == true)
                                                    if ((item.FileName == "CDManL_Edit.jpeg") || (item.FileName == "CPManL_Edit.jpeg") || (item.FileName == "FDManL_Edit.jpeg") || (item.FileName == "FPManL_Edit.jpeg"))
                                                        if (pPageValue.txtManLPaint.Text == "DisplayColoredImage")
                                                            _DentalChart.NotesDetail.RemoveFiles.Add(item.ID);
                                                if (IsManR_Edit == true)
                                                    if ((item.FileName == "CDManR_Edit.jpeg") || (item.FileName == "CPManR_Edit.jpeg") || (item.FileName == "FDManR_Edit.jpeg") || (item.FileName == "FPManR_Edit.jpeg"))
                                                        if (pPageValue.txtManRPaint.Text == "DisplayColoredImage")
                                                            _DentalChart.NotesDetail.RemoveFiles.Add(item.ID);
                                            }
                                        }
                                        else
                                        {
                                            // The tab captured at entry picks the quadrant whose
                                            // edit files may be removed, using the same four-name
                                            // and paint-marker tests as the full-save branch.
                                            string lQuadrantName = GetRadTabName(pRadtabIndex);
                                            switch (lQuadrantName)
                                            {
                                                case "MaxR":
                                                    if (item.FileName.Contains("_Edit") == true)
                                                        if (IsMaxR_Edit == true)
                                                            if ((item.FileName == "CDMaxR_Edit.jpeg") || (item.FileName == "CPMaxR_Edit.jpeg") || (item.FileName == "FDMaxR_Edit.jpeg") || (item.FileName == "FPMaxR_Edit.jpeg"))
                                                                if (pPageValue.txtMaxRPaint.Text == "DisplayColoredImage")
                                                                    _DentalChart.NotesDetail.RemoveFiles.Add(item.ID);
                                                    break;
                                                case "MaxL":
                                                    if (item.FileName.Contains("_Edit") == true)
                                                        if (IsMaxL_Edit == true)
                                                            if ((item.FileName == "CDMaxL_Edit.jpeg") || (item.FileName == "CPMaxL_Edit.jpeg") || (item.FileName == "FDMaxL_Edit.jpeg") || (item.FileName == "FPMaxL_Edit.jpeg"))
                                                                if (pPageValue.txtMaxLPaint.Text == "DisplayColoredImage")
                                                                    _DentalChart.NotesDetail.RemoveFiles.Add(item.ID);
                                                    break;
                                                case "ManR":
                                                    if (item.FileName.Contains("_Edit") == true)
                                                        if (IsManR_Edit == true)
                                                            if ((item.FileName == "CDManR_Edit.jpeg") || (item.FileName == "CPManR_Edit.jpeg") || (item.FileName == "FDManR_Edit.jpeg") || (item.FileName == "FPManR_Edit.jpeg"))
                                                                if (pPageValue.txtManRPaint.Text == "DisplayColoredImage")
                                                                    _DentalChart.NotesDetail.RemoveFiles.Add(item.ID);
                                                    break;
                                                case "ManL":
                                                    if (item.FileName.Contains("_Edit") == true)
                                                        if (IsManL_Edit == true)
                                                            if ((item.FileName == "CDManL_Edit.jpeg") || (item.FileName == "CPManL_Edit.jpeg") || (item.FileName == "FDManL_Edit.jpeg") || (item.FileName == "FPManL_Edit.jpeg"))
                                                                if (pPageValue.txtManLPaint.Text == "DisplayColoredImage")
                                                                    _DentalChart.NotesDetail.RemoveFiles.Add(item.ID);
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    // The ID copy happens for every pair with equal names,
                                    // independent of the removal checks above.
                                    if (lItem.FileName == item.FileName)
                                        lItem.ID = item.ID;
                                }
                            }
                        }
                    }
                }







                // Shwo Notes what is Done

                bool p = false;
                // A leading marker line is kept in step with the procedures. If any procedure's
                // abbreviation ends with "*", "* DONE PREVIOUSLY" is put at the top of the notes.
                // If none does, the marker lines are stripped. The scan stops at the first match.
                string r = string.Empty;
                r = "* DONE PREVIOUSLY";
                if (_DentalChart.DentalChartDetails != null)
                {
                    if (_DentalChart.DentalChartDetails.Count > 0)
                    {
                        foreach (DentalChartDetail item in _DentalChart.DentalChartDetails)
                        {
                            if (item.ProcedureDetails != null)
                            {
                                if (item.ProcedureDetails.Count > 0)
                                    foreach (DentalChartDiagProcDetail item1 in item.ProcedureDetails.Where(x => x.DiagProcAbbreviation.ToString().EndsWith("*")))
                                    {
                                        p = true;
                                        break;
                                    }
                            }
                            if (p == true)
                                break;
                        }
                    }
                }
                if (p == true)
                {
                    // The presence check looks for "DONE PREVIOUSLY" anywhere in the notes, so
                    // notes already holding those words are left as they are. Empty notes get the
                    // marker plus one newline, and other notes get a blank line between marker and
                    // text. Example: "Scaled" becomes "* DONE PREVIOUSLY" + NewLine + NewLine +
                    // "Scaled".
                    if (!pPageValue.txtNotes.Text.ToString().Contains("DONE PREVIOUSLY"))
                    {
                        if (string.IsNullOrEmpty(pPageValue.txtNotes.Text.ToString()))
                            r = r + Environment.NewLine;
                        else
                            r = r + Environment.NewLine + Environment.NewLine;

                        pPageValue.txtNotes.Text = pPageValue.txtNotes.Text.Insert(0, r);
                    }
                }
                else
                {
                    if (pPageValue.txtNotes.Text.ToString().Contains("DONE PREVIOUSLY"))
                    {
                        // The two-newline form is removed first and the one-newline form second,
                        // which undoes either kind of insert. In the reverse order the longer form
                        // would leave a stray newline behind.
                        pPageValue.txtNotes.Text = pPageValue.txtNotes.Text.Replace(r + Environment.NewLine + Environment.NewLine, string.Empty);
                        pPageValue.txtNotes.Text = pPageValue.txtNotes.Text.Replace(r + Environment.NewLine, string.Empty);
                    }
                }

                // The edited text is written back to the form before it goes into the note, so the
                // user sees the same notes that are saved.
                pNotes = pPageValue.txtNotes.Text.ToString();

                _DentalChart.NotesDetail.Notes = pNotes;

                #region Tooth
                
                // Only a full save sends data to the server from this method. Other modes reload a
                // quadrant image instead.
                if (pSaveTabIndex == 14)
                {
                    if (_isCopy == true)
                    {
                        // A copy is sent on the calling thread, so this method waits for
                        // SendDataToServer before it goes on.
                        SendDataToServer(_DentalChart, lActionType, pSaveTabIndex, pRadtabIndex, pNotes, pPageValue, false);
                    }
                    else
                    {
                        Boolean IsLoginActionConfigured = false;
                        if (IsLoginActionConfigured)
                        {
                            SendDataToServer(_DentalChart, lActionType, pSaveTabIndex, pRadtabIndex, pNotes, pPageValue, IsLoginActionConfigured);
                        }
                        else
                        {
                            // IsDTCbyRupdated is reset before the send starts. SendDataToServer
                            // then runs on a thread-pool thread while this method carries on with
                            // the temp-file and flag cleanup below, so those steps do not wait for
                            // the server result.
                            IsDTCbyRupdated = false;
                            System.Threading.Tasks.Task.Run(() =>
                            {
                                SendDataToServer(_DentalChart, lActionType, pSaveTabIndex, pRadtabIndex, pNotes, pPageValue, false);
                            });
                        }
                    }
                }
                else
                {
                    // The image for the tab captured at entry is reloaded from its stored quadrant
                    // path. An unknown tab name or an empty stored path skips the reload.
                    string imagePath = string.Empty;
                    string lQuadrantName = GetRadTabName(pRadtabIndex);
                    switch (lQuadrantName)
                    {
                        case "MaxR":
                            imagePath = string.Empty;
                            imagePath = QuadrantLoadImagePatheMaxR;
                            break;
                        case "MaxL":
                            imagePath = string.Empty;
                            imagePath = QuadrantLoadImagePatheMaxL;
                            break;
                        case "ManR":
                            imagePath = string.Empty;
                            imagePath = QuadrantLoadImagePatheManR;
                            break;
                        case "ManL":
                            imagePath = string.Empty;
                            imagePath = QuadrantLoadImagePatheManL;
                            break;
                        default:
                            imagePath = string.Empty;
                            break;
                    }

                    if (!string.IsNullOrEmpty(imagePath))
                    {
                        LoadQuadrantImage(_DentalChart.DentitionID, _DentalChart.SpeciesID, imagePath, pRadtabIndex);
                    }
                }

                #endregion Tooth

                // After an auto-save an empty ListDentalChartDetails is replaced by the chart's
                // details, and a null list is left null.
                if ((pSaveTabIndex == 13) && (ListDentalChartDetails != null))
                {
                    if (ListDentalChartDetails.Count == 0)
                        ListDentalChartDetails = _DentalChart.DentalChartDetails;
                }

      

                // Remove Temporary Edit tooth image
                DirectoryInfo dir = new DirectoryInfo(currentUser.BasePath + "\\Temp");
                foreach (System.IO.FileInfo file in dir.GetFiles())
                {
                    if (file.Name.Contains("_Edit"))
                    {
                        try
                        {
                            // A forced collection and a wait for finalizers let unreferenced
                            // objects that still hold the file let go of it. The read-only bit is
                            // cleared before the delete, and any failure is ignored so the
                            // remaining files are still tried.
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            file.IsReadOnly = false;
                            file.Delete();
                        }
                        catch
                        {

                        }
                    }
                }
                // Only a full save clears the edit flags and the paint markers, so the next pass
                // starts with no painted quadrants. After other modes these values are kept and
                // are read again by the next full save.
                if (pSaveTabIndex == 14)
                {
                    IsToothsave = false;
                    IsManL_Edit = false;
                    IsManR_Edit = false;
                    IsMaxL_Edit = false;
                    IsMaxR_Edit = false;
                    IsEditPaintImage = false;

                    pPageValue.txtMaxRPaint.Text = "";
                    pPageValue.txtMaxLPaint.Text = "";
                    pPageValue.txtManRPaint.Text = "";
                    pPageValue.txtManLPaint.Text = "";
                }

                // On the first open after auto-save, the chart and ListDentalChartDetails are
                // reloaded for pChartID and the flag is cleared, so this runs once. An empty
                // pChartID leaves the flag set.
                if (IsAutoSaveOpenFirstTime == true)
                {
                    if (pChartID != Guid.Empty)
                    {
                        ListDentalChartRgv = listDentalCharts(pChartID);

                        ListDentalChartDetails = ListDentalChartRgv.DentalChartDetails;
                        IsAutoSaveOpenFirstTime = false;
                    }
                }

                // The cursor and buttons are restored on the success path. For a non-copy full
                // save this happens while the background send may still be running.
                CommonResource.RemoveCursor();
               
                pPageValue.btnApply.IsEnabled = true;

                pPageValue.btnSave.IsEnabled = true;

            }
            else // Client, Patient, Vet and Dentition Type are required
            {
                // The message is chosen by the first matching case, with most missing fields
                // first. Example: a client chosen, a patient showing its placeholder and no vet
                // give "Patient and Vet are required.". These checks use SelectedItem where the
                // entry test used SelectedValue for client and patient, so a combo with an item
                // but no value reaches the final general message.
                string lRequiredMessage = "";
                if ((pPageValue.rcbClient.SelectedItem == null || pPageValue.rcbClient.Text == "Please Select Client")
                    && (pPageValue.rcbPatient.SelectedItem == null || pPageValue.rcbPatient.Text == "Please Select Patient")
                    && pPageValue.rcbReferral.SelectedItem == null)
                {
                    lRequiredMessage = "Client, Patient and Vet are required.";
                }
                else if ((pPageValue.rcbPatient.SelectedItem == null || pPageValue.rcbPatient.Text == "Please Select Patient")
                    && pPageValue.rcbReferral.SelectedItem == null)
                {
                    lRequiredMessage = "Patient and Vet are required.";
                }
                else if (pPageValue.rcbReferral.SelectedItem == null)
                {
                    lRequiredMessage = "Vet is required.";
                }
                else if (pPageValue.rcbPatient.SelectedItem == null || pPageValue.rcbPatient.Text == "Please Select Patient")
                {
                    lRequiredMessage = "A Patient is required.";
                }
                else if (pPageValue.rcbClient.SelectedItem == null || pPageValue.rcbClient.Text == "Please Select Client")
                {
                    lRequiredMessage = "Client is required.";
                }
                else if (pPageValue.rcbDentitionType.SelectedItem == null)
                {
                    lRequiredMessage = "Dentition Type is required.";
                }
                else
                    lRequiredMessage = "General tab value is required.";

                // The chain above always assigns a non-empty message, so this notice is shown on
                // every required-field failure, and both buttons are re-enabled after it closes.
                if (!string.IsNullOrWhiteSpace(lRequiredMessage))
                {
                    HideSaveDentalChartDialogMessage(false);
                    frmAllertConfirmFor_OK lfrmAllertConfirmFor = new frmAllertConfirmFor_OK("EVVETIA Notice", lRequiredMessage, false);
                    lfrmAllertConfirmFor.ShowDialog();

                    pPageValue.btnSave.IsEnabled = true;
                    pPageValue.btnApply.IsEnabled = true;
                }

                // Focus is chosen by comparing against the exact message strings above. If a
                // message text changes without its comparison here, focus goes to the notes box
                // instead.
                if (lRequiredMessage == "Client, Patient and Vet are required.")
                    pPageValue.rcbClient.Focus();
                else if (lRequiredMessage == "Patient and Vet are required.")
                    pPageValue.rcbPatient.Focus();
                else if (lRequiredMessage == "Vet is required.")
                    pPageValue.rcbReferral.Focus();
                else if (lRequiredMessage == "A Patient is required.")
                    pPageValue.rcbPatient.Focus();
                else if (lRequiredMessage == "Client is required.")
                    pPageValue.rcbClient.Focus();
                else if (lRequiredMessage == "Dentition Type is required.")
                    pPageValue.rcbDentitionType.Focus();
                else
                    pPageValue.txtNotes.Focus();


                // The wait cursor set at entry is also cleared on this path, after the notice and
                // the focus change.
                CommonResource.RemoveCursor();
            }
        }
        #endregion Procedures
    }
}
