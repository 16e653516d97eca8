/*
 * Opens the bone and soft tissue chart from the dental chart form, and applies dental chart
 * changes. ShowBoneAndSoftTissueChart checks the client, patient, dentition and occlusion inputs.
 * It then stores an add-details object and the "IsOpenDentalChart" flag in the view model's
 * property bag and calls ListOfBoneSoftChart. That method reads the details back, queries the
 * charts, and stores the id of the best matching chart under "BoneAndSoftTissueChartID" before a
 * chart window is opened. ApplyDentalChart cancels pending work, resets save flags and hands the
 * view to SaveDentalChart.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using Telerik.Windows.Controls;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial.Chart;
using EVVETIA.Win.Views.Partial;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
    /// <summary>
    /// Fetches every bone and soft tissue chart for the stored client and patient. It keeps only
    /// the charts dated on the dental chart's date and saves the first one's id, or Guid.Empty if
    /// none match.
    /// </summary>
    private void ListOfBoneSoftChart()
    {
        var resultList = new List<BoneSoftTissueChart>();
        dynamic parameter = new ExpandoObject();
        // If "adddetails" is absent or of another type, both ids fall back to Guid.Empty.
        var addDetails = GetProperty("adddetails") == null ? null : GetProperty("adddetails") as BoneAndSoftTissueChartAddDetails;
        parameter.clientId = addDetails != null ? new Guid(addDetails.ClientId) : Guid.Empty;
        parameter.patientId = addDetails != null ? new Guid(addDetails.PatientId) : Guid.Empty;
        // pracVetId gets the user's reference vet id only when that id is set, IsAllRole passes
        // for the user's permission on this screen, and the role bit value is 4.
        if (currentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart")) && currentUser.CurrentUser.RoleBitValue == 4)
        {
            parameter.pracVetId = currentUser.CurrentUser.RefVatId;
        }
        else
        {
            parameter.pracVetId = Guid.Empty;
        }

        // refVatId follows the same test with role bit value 16. A user has one role value, so at
        // most one of pracVetId and refVatId is non-empty.
        if (currentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart")) && currentUser.CurrentUser.RoleBitValue == 16)
        {
            parameter.refVatId = currentUser.CurrentUser.RefVatId;
        }
        else
        {
            parameter.refVatId = Guid.Empty;
        }

        parameter.searchText = string.Empty;

        resultList = APIHelper<List<BoneSoftTissueChart>>.GetJsonAsync(ServiceRouteData.App.Chart.ALL_BONESOFTTISSUE_CHART, SourceIdenfifier.Web, parameter);
        // The user's date format only fills FormattedDate, the display string; the Date values
        // used for filtering are left unchanged.
        var dateFormat = (this.GetProperty("UserSetting") as UserSetting).DateFormat;
        this.BoneAndSoftTissueCharts = resultList.Select(c =>
        {
            c.FormattedDate = c.Date.ToString(dateFormat);
            return c;
        }).ToList();
        var pDentalChartCreationDate =
            CommonResource.ParseRdrDateTime(((_AddDentalChart)View).txtDate.DateTimeText);
        // All kept charts share the same Date, so ModifiedDate decides the order. The first item
        // is the most recently modified chart for that day.
        this.BoneAndSoftTissueCharts = this.BoneAndSoftTissueCharts.Where(p => p.Date == pDentalChartCreationDate)
            .OrderByDescending(p => p.Date).ThenByDescending(p => p.ModifiedDate).ToList();
        resultList = new List<BoneSoftTissueChart>();
        var BoneAndSoftTissueChartID = Guid.Empty;
        // An empty filtered list leaves the id as Guid.Empty.
        if (this.BoneAndSoftTissueCharts != null && this.BoneAndSoftTissueCharts.Count > 0)
        {
            BoneAndSoftTissueChartID = this.BoneAndSoftTissueCharts.FirstOrDefault().ID;
        }
        else
        {
            BoneAndSoftTissueChartID = Guid.Empty;
        }
        this.RemoveProperty("BoneAndSoftTissueChartID");
        this.SetProperty("BoneAndSoftTissueChartID", BoneAndSoftTissueChartID);
    }
    /// <summary>
    /// Validates the form and opens the bone and soft tissue chart window only if none is open yet.
    /// </summary>
    private void ShowBoneAndSoftTissueChart()
        {
        var thisGenericView = View;
        var view = (_AddDentalChart)View;
        if (!AppNetworkListUser.IsInternetAvailable())
        {
            CommonResource.NoInternetConnection();
            return;
        }
        // Each return after the wait cursor is set calls CommonResource.RemoveCursor, so the
        // cursor is not left stuck.
        Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        // An unselected client or patient gives Guid.Empty, and an unselected dentition gives 0.
        // Any of these sends control to the "A Patient is required." branch.
        Guid clientId = view.rcbClient.SelectedValue == null ? Guid.Empty : new Guid(view.rcbClient.SelectedValue.ToString());
        Guid patientId = view.rcbPatient.SelectedValue == null ? Guid.Empty : new Guid(view.rcbPatient.SelectedValue.ToString());
        int DentitionTypeId = (view.rcbDentitionType.SelectedValue == null) ? 0 : Convert.ToInt32(view.rcbDentitionType.SelectedValue.ToString());
        string clientName = view.rcbClient.Text;
        string patientName = view.rcbPatient.Text;
        string occlusion = view.txtOcclusion.Content.ToString();
        if (clientId != Guid.Empty && patientId != Guid.Empty && DentitionTypeId != 0)
        {
            // IsDefault serves as the selected state of these buttons, so one of Yes, No or Unable
            // to assess must be chosen.
            if (!view.btnYes.IsDefault && !view.btnNo.IsDefault && !view.btnUnabletoassess.IsDefault)
            {
                frmAllertConfirmFor_OK al = new EVVETIA.Win.Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter the occlusion assessment.", false);
                al.ShowDialog();
                CommonResource.RemoveCursor();
                return;
            }

            // When No is chosen, at least one malocclusion button and a functional Yes or No must
            // also be chosen. "OK" marks a passing check, and any other text is shown as the
            // alert.
            if (view.btnNo.IsDefault == true)
            {
                string shortMsg = "";
                if ((view.btnMal1.IsDefault == true || view.btnMal2.IsDefault == true || view.btnMal3.IsDefault == true || view.btnCxb.IsDefault == true || view.btnRxb.IsDefault == true || view.btnMmaLtoR.IsDefault == true))
                {
                    if (view.btnYesPro.IsDefault == true || view.btnNoPro.IsDefault == true)
                    {
                        shortMsg = "OK";
                    }
                    else
                    {
                        shortMsg = "Please select if the malocclusion is functional.";
                    }
                }
                else
                {
                    shortMsg = "Please select at least one malocclusion abbreviation.";
                }

                if (shortMsg != "OK")
                {
                    frmAllertConfirmFor_OK al = new EVVETIA.Win.Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", shortMsg, false);
                    al.ShowDialog();
                    CommonResource.RemoveCursor();
                    return;
                }
            }

            var BoneSoftChartadddetails = new EVVETIA.Win.ViewModels.Chart.AddDentalChartViewModel.BoneAndSoftTissueChartAddDetails();
            BoneSoftChartadddetails.ClientId = clientId.ToString();
            BoneSoftChartadddetails.PatientId = patientId.ToString();
            BoneSoftChartadddetails.DentitionID = DentitionTypeId;
            BoneSoftChartadddetails.ClientName = clientName;
            BoneSoftChartadddetails.PatientName = patientName;
            BoneSoftChartadddetails.Occlusion = occlusion;
            // The date is parsed with the same call that ListOfBoneSoftChart uses for filtering,
            // so the two dates compare on equal terms.
            BoneSoftChartadddetails.Date = CommonResource.ParseRdrDateTime(((_AddDentalChart)thisGenericView).txtDate.DateTimeText);
            this.RemoveProperty("adddetails");
            this.SetProperty("adddetails", BoneSoftChartadddetails);

            this.RemoveProperty("IsOpenDentalChart");
            this.SetProperty("IsOpenDentalChart", true);

            // This call has to follow the "adddetails" assignment above, because it reads those
            // details back.
            ListOfBoneSoftChart();
            var win = (Window)null;
            // Either title counts as an open chart window. Only whether a match exists matters,
            // not which one.
            foreach (Window item in Application.Current.Windows)
            {
                if (item.Title == "Add Bone And Soft Tissue Chart" || item.Title == "Bone And Soft Tissue Chart Window")
                {
                    win = item;
                }
            }

            if (win == null)
            {
                // Show is non-modal, so the method returns while the new maximized window stays
                // open.
                var dialog = new Window()
                {
                    MinHeight = 720d,
                    MinWidth = 1014d,
                    Title = "Add Bone And Soft Tissue Chart",
                    Content = new _AddBoneAndSoftTissueChart(),
                    WindowState = WindowState.Maximized
                };
                dialog.Show();
                CommonResource.RemoveCursor();
            }
            else{
                
                // The properties set above stay in place even though no new window is opened.
                AlertConfirm("A Bone And Soft Tissue Chart is open.\n Please Save this other Chart first.", String.Empty, false);
                CommonResource.RemoveCursor();
                return;
            }
        }
        else
        {
            // When the inputs are incomplete, the open flag is cleared, "searchdetail" is removed
            // and the chart id is reset to Guid.Empty before the alert.
            this.RemoveProperty("IsOpenDentalChart");
            this.SetProperty("IsOpenDentalChart", false);
            this.RemoveProperty("searchdetail");
            this.RemoveProperty("BoneAndSoftTissueChartID");
            this.SetProperty("BoneAndSoftTissueChartID", Guid.Empty);
            frmAllertConfirmFor_OK al = new EVVETIA.Win.Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "A Patient is required.", false);
            al.ShowDialog();
            CommonResource.RemoveCursor();
            return;
        }
    }
    /// <summary>
    /// Checks connectivity, sets the confirmation text, cancels pending work and saves the dental
    /// chart with auto-save turned off.
    /// </summary>
    private void ApplyDentalChart()
    {
        var view = (_AddDentalChart)View;
        if (!AppNetworkListUser.IsInternetAvailable())
        {
            CommonResource.NoInternetConnection();
            return;
        }
        pMessage = string.Empty;
        pMessage = "Images will be replaced in quadrants where you have made a change in any Diagnosis or Procedure.  You will need to redraw annotations in each quadrant, as required.\n Are you sure you wish to Apply changes?";

        // When cts exists it is cancelled, so work tied to it stops before the save starts.
        if (cts != null)
        {
            cts.Cancel();
        }
        view.btnSave.TabIndex = 13;
        // Both flags are reset to false before SaveDentalChart runs, and the view is passed to it.
        IsAutoSaveDefault = false;
        IsRemovedExistImage = false;
        SaveDentalChart(view);
    }
    }
}
