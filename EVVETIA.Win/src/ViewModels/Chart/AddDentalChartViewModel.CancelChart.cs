/*
 * Handles leaving the dental chart form. CancelDentalChart first requires an internet connection.
 * If the app-wide IsSaveChanged flag is set, it asks the user to confirm. It refuses to leave
 * while a bone and soft tissue chart window is open. Otherwise it resets the autosave flags and
 * loads either the dental chart list or the medical history view, depending on whether the
 * SearchPatientID property holds a non-empty GUID. The lazily created SelectionChangedCommand
 * routes selection events to SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using EVVETIA.Objects;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models.Chart;
using EVVETIA.Win.Properties;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using EVVETIA.Win.Views;
using EVVETIA.Win.Views.Partial.Chart;
using Telerik.Windows.Controls;
using QuickZip.IO;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {

        #region [ Command ]

        public object SelectionChangedCommand
        {
            // Created on first access and cached in the backing field, so every binding gets the
            // same instance; the predicate makes the command always executable.
            get { return _SelectionChangedCommand ?? (_SelectionChangedCommand = new DelegateCommand<object>(SelectionChanged, arg => true)); }
        }

        #endregion

        /// <summary>ดำเนินการ event CancelDentalChart</summary>
        private void CancelDentalChart()
        {
            // Cast with as, so view is null if View is another type; it is only dereferenced
            // later, when no other chart window is open.
            var view = (View as _AddDentalChart);

            // When offline, nothing is reset and the current form stays loaded.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }


            // Convert.ToBoolean returns false for a null object, so a missing IsSaveChanged
            // property takes the path with no confirmation.
            if (Convert.ToBoolean(Application.Current.Properties["IsSaveChanged"]))
            {
                // Only a true result continues; otherwise the cursor override is cleared and the
                // form stays open.
                if (ConfirmSaveChanged(string.Empty, true))
                {
                    //Check Addictional Chart

                    Window addDentalChart = null;

                    // If several windows match either title, the last one found in the collection
                    // is kept.
                    foreach (Window win in Application.Current.Windows)
                    {
                        if (win.Title == "Add Bone And Soft Tissue Chart" ||
                            win.Title == "Bone And Soft Tissue Chart Window")
                        {
                            addDentalChart = win;
                        }
                    }


                    if (addDentalChart == null)
                    {

                        RemoveProperty("IsAutosaveOpenFirstTime");
                        SetProperty("IsAutosaveOpenFirstTime", false);

                        view.btnCancel.IsDefault = true;
                        // A missing property or Guid.Empty returns to the dental chart list, after
                        // clearing the quick view search and the form data; any other GUID returns
                        // to the medical history view. A stored string that is not a valid GUID
                        // makes the Guid constructor throw a FormatException.
                        if ((this.GetProperty("SearchPatientID") == null ? Guid.Empty : new Guid(this.GetProperty("SearchPatientID").ToString())) == Guid.Empty)
                        {
                            Application.Current.Properties.Remove("QuickViewSearchDetail");
                            RemoveProperty("IsOpenAutosave");
                            SetProperty("IsOpenAutosave", false);
                            AppHelper.SetFormData(null);
                            AppHelper.LoadView(new ListDentalChartViewModel(null));
                        }
                        else
                        {
                            RemoveProperty("IsOpenAutosave");
                            SetProperty("IsOpenAutosave", false);
                            AppHelper.LoadView(new MedicalHistoryViewModel());
                        }

                        // These resets run after the new view has been requested, whichever view
                        // was chosen.
                        IsFisttime = false;
                        IsUnSelected(null);
                        RemoveProperty("pIsAutoSave");
                        SetProperty("pIsAutoSave", "0");
                    }
                    else
                    {
                        AlertConfirm("A Bone And Soft Tissue Chart is open.\n Please Save this other Chart first.", string.Empty, false);
                        // After the alert, the blocking chart window is brought to full size.
                        addDentalChart.WindowState = WindowState.Maximized;
                    }

                }
                else
                {
                    // Setting the override to null restores the normal cursor when the user does
                    // not confirm.
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }   
            }
            else
            {

                //Check Addictional Chart

                Window addDentalChart = null;

                // Same window scan as the confirmed path; this branch is reached when no changes
                // are flagged, so no confirmation is asked.
                foreach (Window win in Application.Current.Windows)
                {
                    if (win.Title == "Add Bone And Soft Tissue Chart" ||
                        win.Title == "Bone And Soft Tissue Chart Window")
                    {
                        addDentalChart = win;
                    }
                }


                if (addDentalChart == null)
                {

                    RemoveProperty("IsAutosaveOpenFirstTime");
                    SetProperty("IsAutosaveOpenFirstTime", false);

                    view.btnCancel.IsDefault = true;
                    if ((this.GetProperty("SearchPatientID") == null ? Guid.Empty : new Guid(this.GetProperty("SearchPatientID").ToString())) == Guid.Empty)
                    {
                        Application.Current.Properties.Remove("QuickViewSearchDetail");
                        RemoveProperty("IsOpenAutosave");
                        SetProperty("IsOpenAutosave", false);
                        AppHelper.SetFormData(null);
                        AppHelper.LoadView(new ListDentalChartViewModel(null));
                    }
                    else
                    {
                        RemoveProperty("IsOpenAutosave");
                        SetProperty("IsOpenAutosave", false);
                        AppHelper.LoadView(new MedicalHistoryViewModel());
                    }

                    IsFisttime = false;
                    IsUnSelected(null);
                    RemoveProperty("pIsAutoSave");
                    SetProperty("pIsAutoSave", "0");
                }
                else
                {
                    // Unlike the confirmed path, this branch leaves the blocking window's state
                    // unchanged.
                    AlertConfirm("A Bone And Soft Tissue Chart is open.\n Please Save this other Chart first.", string.Empty, false);
                }
            }

        }

    }
}
