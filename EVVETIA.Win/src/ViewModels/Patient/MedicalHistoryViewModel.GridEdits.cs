/*
 * Handles the medical-history grid's edit links for a client, a patient or a referring vet, and
 * finishes a dental-chart save. Each edit handler runs inside DoGenericWork and passes `() =>
 * this.OnError()` as its third delegate. It stops early when there is no network, when another
 * user holds the record, or when the patient check fails. Otherwise it writes navigation state
 * into Application.Current.Properties, sets shell flags through AppHelper, and loads the target
 * view model. The live handlers read GUIDs from the view's rcbClient and rcbPatient combo boxes,
 * so View must be a _MedicalHistory with those selections set before a grid link is clicked.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Client;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Referral;
using EVVETIA.Win.Views.Partial;
using EVVETIA.Win.Views.Partial.Patient;
using System;
using System.Windows;
using System.Windows.Input;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// Class MedicalHistoryViewModel
    /// Implements the <see cref="GenericFormViewModel" />
    /// Implements the <see cref="IGenericView" />
    /// </summary>
    /// <seealso cref="GenericFormViewModel" />
    /// <seealso cref="IGenericView" />
    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {
        /// <summary>
        /// Reads the IsDentalChartSaveInitiated application property, treating a missing value as
        /// false. Only when it is true does the method schedule hiding the save-dental-chart
        /// message and re-enabling the view.
        /// </summary>
        private void SaveCompleted()
        {
            bool IsDentalChartSaveInitiated = false;
            // GetProperty yields an object, and unboxing null to bool would throw, so the cast
            // only happens after this null check.
            if (GetProperty(StaticMessageResource.IsDentalChartSaveInitiated) != null)
            {
                IsDentalChartSaveInitiated = (bool)GetProperty(StaticMessageResource.IsDentalChartSaveInitiated);
            }
            if (IsDentalChartSaveInitiated == true)
            {
                // The flag is cleared before the delayed work is queued, so a second call made
                // before the flag is set again sees false and schedules nothing.
                SetProperty(StaticMessageResource.IsDentalChartSaveInitiated, false);
                // Task.Run keeps the wait off the UI thread, so the message stays visible for
                // about 1.5 seconds without freezing the window.
                System.Threading.Tasks.Task.Run(() =>
                {
                    System.Threading.Thread.Sleep(1500);
                    // Hiding the dialog and enabling the view touch UI elements, so they are
                    // marshalled back through Dispatcher.Invoke instead of running on the
                    // thread-pool thread.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        HideSaveDentalChartDialogMessage();
                        EnableCurrentView(true);
                    }));
                });
            }
        }


        /// <summary>
        /// Lazily creates and caches the command in _ownerSelectedCommand, so every binding gets
        /// the same instance. The can-execute delegate always returns true, so the grid link is
        /// never disabled by the command itself.
        /// </summary>
        public DelegateCommand<EVVETIA.Win.Models.Patient> GridItemClientEditCommand
        {
            get
            {
                return _ownerSelectedCommand ?? (_ownerSelectedCommand =
                    new DelegateCommand<EVVETIA.Win.Models.Patient>(OwnerSelected, arg => true));
            }
        }
        /// <summary>
        /// Same lazy, always-executable pattern; it routes the clicked grid row to PatientSelected.
        /// </summary>
        public DelegateCommand<EVVETIA.Win.Models.Patient> GridItemPatientEditCommand
        {
            get
            {
                return _patientSelectedCommand ?? (_patientSelectedCommand =
                    new DelegateCommand<EVVETIA.Win.Models.Patient>(PatientSelected, arg => true));
            }
        }
        /// <summary>
        /// Same lazy, always-executable pattern; it routes the clicked grid row to
        /// ReferringVetSelected.
        /// </summary>
        public DelegateCommand<EVVETIA.Win.Models.Patient> GridItemReferringVetEditCommand
        {
            get
            {
                return _referringVetSelectedCommand ?? (_referringVetSelectedCommand =
                    new DelegateCommand<EVVETIA.Win.Models.Patient>(ReferringVetSelected, arg => true));
            }
        }

        /// <summary>
        /// Checks the lock on context.ID, declines when a client popup is already open, then stores
        /// the row as form data, TabID 1 and ClientId. It removes Client_Name without adding a new
        /// one and loads no view itself.
        /// </summary>
        private void OwnerSelected121(EVVETIA.Win.Models.Patient context)
        {
            ShowChildFormLoader();
            DoGenericWork(() => { },
               () =>
               {

                   // When offline, it hides the loader, shows the no-connection notice and returns
                   // before any lookup.
                   if (AppNetworkListUser.IsInternetAvailable() == false)
                   {
                       HideChildFormLoader();
                       CommonResource.NoInternetConnection();
                       return;
                   }
                   System.Collections.Generic.List<EVVETIA.Objects.Models.Master.RecordModified_UserDetailModel> UserDetail = new System.Collections.Generic.List<EVVETIA.Objects.Models.Master.RecordModified_UserDetailModel>();
                   UserDetail = EVVETIA.Win.ViewModels.Common.CommonResource.GetUserDetailByUserIDandRecordID(context.ID , currentUser.CurrentUser.ID);
                   if (UserDetail != null && UserDetail.Count > 0)
                   {
                       frmAllertConfirmFor_OK frmMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "This record is currently\n in use by " + UserDetail[0].UserName + ".", false);
                       frmMessage.ShowDialog();

                       EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                       HideChildFormLoader();
                       return;
                   }
                   if (CommonMethod.PopupAlreadyOpen("Client"))
                   {
                       HideChildFormLoader();
                       return;
                   }
                   // Application.Current.Properties rejects Add for a key that already exists, so
                   // each key is removed first; the Remove/Add pairs below act as overwrites.
                   Application.Current.Properties.Remove(StaticMessageResource.IsClientPopup);
                   Mouse.OverrideCursor = Cursors.Wait;
                   AppHelper.SetFormData(context);
                   Application.Current.Properties.Remove("TabID");
                   Application.Current.Properties.Add("TabID", 1);
                   Guid clientUID = context.ID;
                   if (clientUID != Guid.Empty)
                   {
                       Application.Current.Properties.Remove("ClientId");
                       Application.Current.Properties.Add("ClientId", clientUID);
                       Application.Current.Properties.Remove("Client_Name");
                   }
                   
                   EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                   this.HideChildFormLoader();

               }
               , () => this.OnError());
        }

        /// <summary>
        /// Opens the client edit screen for the client chosen in the view's rcbClient combo. The
        /// grid row supplies the form data, the record type shown in the permission message and the
        /// client name.
        /// </summary>
        private void OwnerSelected(EVVETIA.Win.Models.Patient context)
        {
            ShowChildFormLoader();
            DoGenericWork(() => { },
               () =>
               {

                   // The offline branch only hides the loader and shows the notice, then falls
                   // through to the final HideChildFormLoader, so the loader is hidden twice on
                   // that path.
                   if (AppNetworkListUser.IsInternetAvailable() == false)
                   {
                       HideChildFormLoader();
                       CommonResource.NoInternetConnection();
                   }
                   else
                   {
                   // Marks the medical history as not open before the client view replaces it.
                   Application.Current.Properties.Remove(StaticMessageResource.IsMedicalHistoryOpen);
                   Application.Current.Properties.Add(StaticMessageResource.IsMedicalHistoryOpen, false);

                   Mouse.OverrideCursor = Cursors.Wait;
                   // new Guid throws if nothing is selected (null SelectedValue) or the text is
                   // not a GUID, so a client must be selected in the combo.
                   Guid RecordId = new Guid(((_MedicalHistory)View).rcbClient.SelectedValue.ToString());
                   System.Collections.Generic.List<EVVETIA.Objects.Models.Master.RecordModified_UserDetailModel> UserDetail = new System.Collections.Generic.List<EVVETIA.Objects.Models.Master.RecordModified_UserDetailModel>();
                   // A non-empty result means another user holds this client record. The first
                   // entry's UserName is shown in a modal notice, and the cursor and loader are
                   // cleared before returning.
                   UserDetail = EVVETIA.Win.ViewModels.Common.CommonResource.GetUserDetailByUserIDandRecordID(RecordId, currentUser.CurrentUser.ID);
                   if (UserDetail != null && UserDetail.Count > 0)
                   {
                       frmAllertConfirmFor_OK frmMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + UserDetail[0].UserName + ".", false);
                       frmMessage.ShowDialog();
                       EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                       HideChildFormLoader();
                       return;
                   }
                   
                   // Permission is checked against the patient selected in the combo, not against
                   // the clicked grid row.
                   Guid PetUid = new Guid(((_MedicalHistory)View).rcbPatient.SelectedValue.ToString());

                   if (!EVVETIA.Win.ViewModels.Common.CommonResource.IsValidPatients(PetUid))
                   {
                       frmAllertConfirmFor_OK frm = new frmAllertConfirmFor_OK("EVVETIA Notice", "does not have permission to change the " + context.RecordType + " for this Patient.",false);
                       frm.ShowDialog();
                       EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                       HideChildFormLoader();
                       return;
                   }
                   string NoteType = context.NoteType; 
                   // HistoryRecordID is set to the client GUID from the combo. PatientSelected and
                   // ReferringVetSelected store their own GUIDs under this same key.
                   Application.Current.Properties.Remove(StaticMessageResource.HistoryRecordID);
                   Application.Current.Properties.Add(StaticMessageResource.HistoryRecordID, RecordId);
                   // Shell state for the next screen: patient marked selected, medical record
                   // hidden, medical panel shown, return button hidden, and the view-only flag set
                   // to true.
                   AppHelper.SetPatientSelected(true,"");
                   AppHelper.SetMedicalRecordVisible(false);
                   AppHelper.SetMedicalPanelVisible(true);
                   AppHelper.SetMedicalReturnButton(false);
                   Application.Current.Properties.Remove(StaticMessageResource.IsMedicalHistoryViewOnly);
                   Application.Current.Properties.Add(StaticMessageResource.IsMedicalHistoryViewOnly, true);
                   new EVVETIA.Win.Models.Animal();
                   AppHelper.SetFormData(null);
                   // When a client popup is already open, only the loader is hidden and no view is
                   // loaded; the state set above stays in place.
                   if (CommonMethod.PopupAlreadyOpen("Client"))
                   {
                       HideChildFormLoader();
                       return;
                   }
                   Application.Current.Properties.Remove(StaticMessageResource.IsClientPopup);
                   Mouse.OverrideCursor = Cursors.Wait;
                   // The grid row is stored as form data here and cleared again before LoadView.
                   AppHelper.SetFormData(context);
                   Application.Current.Properties.Remove("TabID");
                   Application.Current.Properties.Add("TabID", 1);
                   Guid clientUID = context.ID;
                   // ClientId and Client_Name are replaced only when the row's ID is non-empty.
                   // ClientId receives the combo's client GUID (RecordId), while Client_Name comes
                   // from context.clientName.
                   if (clientUID != Guid.Empty)
                   {
                       Application.Current.Properties.Remove("ClientId");
                       Application.Current.Properties.Add("ClientId", RecordId);
                       Application.Current.Properties.Remove("Client_Name");
                       Application.Current.Properties.Add("Client_Name", context.clientName);
                   }

                   AppHelper.SetPageHeader("Client");
                   // Form data is null again when AddClientViewModel is created, so the
                   // identifiers remain only in ClientId, Client_Name and HistoryRecordID.
                   AppHelper.SetFormData(null);
                   AppHelper.LoadView(new AddClientViewModel(null) { });
                   EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                   }
                   // Reached on both the offline path and the successful path; the early returns
                   // above hide the loader themselves.
                   HideChildFormLoader();
                   return;


               }, () => this.OnError());
        }

        /// <summary>
        /// Opens the patient edit screen for the patient chosen in rcbPatient. Both the lock lookup
        /// and the permission check use that patient GUID, and it also becomes HistoryRecordID.
        /// </summary>
        private void PatientSelected(EVVETIA.Win.Models.Patient context)
        {
            ShowChildFormLoader();
            DoGenericWork(() => { },
               () =>
               {

                   if (AppNetworkListUser.IsInternetAvailable() == false)
                   {
                       HideChildFormLoader();
                       CommonResource.NoInternetConnection();
                   }
                   else
                   {

                   // The patient GUID is parsed first and throws on an empty or non-GUID
                   // selection, before any state is changed.
                   Guid PetUid = new Guid(((_MedicalHistory)View).rcbPatient.SelectedValue.ToString());
                   Application.Current.Properties.Remove(StaticMessageResource.IsMedicalHistoryOpen);
                   Application.Current.Properties.Add(StaticMessageResource.IsMedicalHistoryOpen, false);
                   Mouse.OverrideCursor = Cursors.Wait;
                   System.Collections.Generic.List<EVVETIA.Objects.Models.Master.RecordModified_UserDetailModel> UserDetail = new System.Collections.Generic.List<EVVETIA.Objects.Models.Master.RecordModified_UserDetailModel>();
                   UserDetail = EVVETIA.Win.ViewModels.Common.CommonResource.GetUserDetailByUserIDandRecordID(PetUid, currentUser.CurrentUser.ID);
                   if (UserDetail != null && UserDetail.Count > 0)
                   {
                       frmAllertConfirmFor_OK frmMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + UserDetail[0].UserName + ".", false);
                       frmMessage.ShowDialog();
                       EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                       HideChildFormLoader();
                       return;
                   }
                   if (!EVVETIA.Win.ViewModels.Common.CommonResource.IsValidPatients(PetUid))
                   {
                       frmAllertConfirmFor_OK frm = new frmAllertConfirmFor_OK("EVVETIA Notice", "does not have permission to change the " + context.RecordType + " for this Patient.",false);
                       frm.ShowDialog();
                       EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                       HideChildFormLoader();
                       return;
                   }
                   // The client combo is parsed here as well, so it must also hold a GUID, or this
                   // throws after the checks have passed.
                   Guid RecordId = new Guid(((_MedicalHistory)View).rcbClient.SelectedValue.ToString());
                   string NoteType = context.NoteType;
                   Application.Current.Properties.Remove(StaticMessageResource.HistoryRecordID);
                   Application.Current.Properties.Add(StaticMessageResource.HistoryRecordID, PetUid);
                   AppHelper.SetPatientSelected(true,"");
                   AppHelper.SetMedicalRecordVisible(false);
                   AppHelper.SetMedicalPanelVisible(true);
                   AppHelper.SetMedicalReturnButton(false);
                   Application.Current.Properties.Remove(StaticMessageResource.IsMedicalHistoryViewOnly);
                   Application.Current.Properties.Add(StaticMessageResource.IsMedicalHistoryViewOnly, true);
                   new EVVETIA.Win.Models.Animal();
                   AppHelper.SetFormData(null);
                   // Unlike OwnerSelected, there is no popup-open check and no ClientId or
                   // Client_Name update before NewPatientViewModel is loaded.
                   AppHelper.SetPageHeader("Patient");
                   AppHelper.SetFormData(null);
                   AppHelper.LoadView(new NewPatientViewModel(null) { });
                   EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                   }
                   HideChildFormLoader();
                   return;

               }, () => this.OnError());
        }

        /// <summary>
        /// Opens the referring-vet edit screen. The lock lookup and HistoryRecordID use
        /// context.referringVet from the grid row, while the permission check still uses the
        /// patient selected in rcbPatient.
        /// </summary>
        private void ReferringVetSelected(EVVETIA.Win.Models.Patient context)
        {
            ShowChildFormLoader();
            DoGenericWork(() => { },
               () =>
               {
                   if (AppNetworkListUser.IsInternetAvailable() == false)
                   {
                       HideChildFormLoader();
                       CommonResource.NoInternetConnection();
                   }
                   else
                   {

                   Application.Current.Properties.Remove(StaticMessageResource.IsMedicalHistoryOpen);
                   Application.Current.Properties.Add(StaticMessageResource.IsMedicalHistoryOpen, false);
                   Mouse.OverrideCursor = Cursors.Wait;
                   System.Collections.Generic.List<EVVETIA.Objects.Models.Master.RecordModified_UserDetailModel> UserDetail = new System.Collections.Generic.List<EVVETIA.Objects.Models.Master.RecordModified_UserDetailModel>();
                   // A non-empty list means another user holds the referring-vet record; the first
                   // user's name is shown and the handler returns.
                   UserDetail = EVVETIA.Win.ViewModels.Common.CommonResource.GetUserDetailByUserIDandRecordID(context.referringVet, currentUser.CurrentUser.ID);
                   if (UserDetail != null && UserDetail.Count > 0)
                   {
                       frmAllertConfirmFor_OK frmMessage = new frmAllertConfirmFor_OK("EVVETIA Notice", "This medical record is currently\n in use by " + UserDetail[0].UserName + ".", false);
                       frmMessage.ShowDialog();
                       EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                       HideChildFormLoader();
                       return;
                   }

                   // The referring-vet flow requires a patient GUID in rcbPatient; an empty
                   // selection throws here.
                   Guid PetUid = new Guid(((_MedicalHistory)View).rcbPatient.SelectedValue.ToString());

                   if (!EVVETIA.Win.ViewModels.Common.CommonResource.IsValidPatients(PetUid))
                   {
                       frmAllertConfirmFor_OK frm = new frmAllertConfirmFor_OK("EVVETIA Notice", "does not have permission to change the " + context.RecordType + " for this Patient.",false);
                       frm.ShowDialog();
                       EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                       HideChildFormLoader();
                       return;
                   }
                   string NoteType = context.NoteType;
                   Application.Current.Properties.Remove(StaticMessageResource.HistoryRecordID);
                   // Stores the grid row's referring-vet GUID as HistoryRecordID for the
                   // AddReferringVetViewModel loaded below.
                   Application.Current.Properties.Add(StaticMessageResource.HistoryRecordID, context.referringVet);
                   AppHelper.SetPatientSelected(true,"");
                   AppHelper.SetMedicalRecordVisible(false);
                   AppHelper.SetMedicalPanelVisible(true);
                   AppHelper.SetMedicalReturnButton(false);
                   Application.Current.Properties.Remove(StaticMessageResource.IsMedicalHistoryViewOnly);
                   Application.Current.Properties.Add(StaticMessageResource.IsMedicalHistoryViewOnly, true);
                   new EVVETIA.Win.Models.Animal();
                   AppHelper.SetFormData(null);
                   // The header text is set before the view loads, and form data is null when
                   // AddReferringVetViewModel is created.
                   AppHelper.SetPageHeader("Referring Vet");
                   AppHelper.SetFormData(null);
                   AppHelper.LoadView(new AddReferringVetViewModel(null) { });
                   EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                   }
                   HideChildFormLoader();
                   return;

               }, () => this.OnError());
        }

    }
}
