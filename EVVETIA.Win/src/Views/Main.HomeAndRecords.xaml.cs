/*
 * Handles the main window's first load and its navigation buttons. Window_Loaded starts a
 * repeating System.Timers.Timer whose handler downloads system files, and it gives the
 * MainViewModel a reference back to this window. Most navigation handlers reset shared flags in
 * Application.Current.Properties and check for an internet connection. They then call
 * RefreshSettingsForHomeButtonClick and ReturnHomeCommand to restore the home layout and clear
 * search keys, run a MainViewModel command, and swap the menu border for the patient pane. The two
 * helpers cooperate through the IsPopupClosed flag, and an open bone and soft tissue chart window
 * blocks both resets. Short one-shot DispatcherTimers later undo the wait cursor or default-button
 * markers.
 */
namespace EVVETIA.Win.Views
{
    using Partial;
    using System;
    using System.Configuration;
    using System.Timers;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Telerik.Windows.Controls;
    using ViewModels;
    using ViewModels.Common;

    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main
    {
        /// <summary>
        /// Runs once when Main has loaded: it reads the auto-lock setting, starts the download
        /// timer and links the view model to this window.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region On Load

            // Brings Main to the foreground and gives it focus as it first appears.
            Activate();

            var autoLockServiceTime = ConfigurationManager.AppSettings["AutoLockServiceTime"].ToString();
            // The setting is read as hours and converted to milliseconds: a value of 2 gives
            // 3,600,000 × 2 = 7,200,000 ms. System.Timers.Timer rejects an interval of zero or
            // less, or above Int32.MaxValue (about 596.5 hours), with an ArgumentException.
            Timer aTimer = new Timer
            {
                Interval = 3600000 * Convert.ToDouble(autoLockServiceTime)
            };
            // AutoReset keeps its default of true, so Elapsed repeats every interval on a
            // thread-pool thread rather than the UI thread.
            aTimer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            aTimer.Start();
            // The first tick comes only after the interval, so the download also runs once now.
            System.Threading.Tasks.Task.Run(() => timer_Elapsed(aTimer, null));
            // Skipped while no DataContext is set; the as-cast below also skips any DataContext
            // that is not a MainViewModel.
            if (DataContext != null)
            {
                MainViewModel mvm = DataContext as MainViewModel;
                // View gives the view model a reference to this window.
                if (mvm != null) mvm.View = this;

            }
            #endregion
        }
        /// <summary>
        /// Runs off the UI thread when Main opens and on every interval; every exception is swallowed so a failed
        /// download never ends the process or stops later ticks.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                CommonResource.DownloadSystemFiles();

            }
            catch
            { }
        }

        /// <summary>
        /// Opens the owner list: clears the unsaved-changes flag, checks connectivity, restores
        /// home state, then runs ListOwnersCommand and shows the patient pane.
        /// </summary>
        private void btnClient_Click(object sender, RoutedEventArgs e)
        {
            // Properties is a Hashtable whose Add throws when the key already exists, so each flag
            // is removed first; Remove on a missing key does nothing. Setting IsSaveChanged to
            // false here makes RefreshSettingsForHomeButtonClick below take its branch without a
            // save prompt.
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);

            MainViewModel mainVm = DataContext as MainViewModel;

            // When offline this returns before any layout or navigation change, after the notice
            // from NoInternetConnection; IsSaveChanged has already been cleared by then.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            try
            {
                // Must run before ReturnHomeCommand, which reads the IsPopupClosed flag this call
                // sets.
                RefreshSettingsForHomeButtonClick();

                ReturnHomeCommand();

                // Marks the button as the window's default for two seconds; the DispatcherTimer
                // below turns the marker off again.
                btnClient.IsDefault = true;

                // mainVm comes from an as-cast, so a DataContext that is not a MainViewModel
                // raises a NullReferenceException here, which the catch logs after clearing
                // IsDefault.
                mainVm.ListOwnersCommand.Execute(null);
                // Swaps the menu border for the patient pane and sets the content panel 30 below
                // the menu height; a MenuBorder height of 600 gives 570.
                // RefreshSettingsForHomeButtonClick restores the full height.
                MenuBorder.Visibility = Visibility.Collapsed;
                pnlPatientPane.Visibility = Visibility.Visible;
                mainContentPanel.Height = MenuBorder.Height - 30;

                // The timer starts before its Tick handler is attached, but DispatcherTimer ticks
                // on this same UI thread and cannot fire until this handler returns. The handler
                // stops the timer on its first tick, so it fires once.
                var timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                timer.Start();
                timer.Tick += (s, args) =>
                {
                    timer.Stop();
                    btnClient.IsDefault = false;
                };
            }

            catch (Exception ex)
            {
                // Clears the default marker the try may already have set, because the timer that
                // would clear it may never have been created.
                btnClient.IsDefault = false;
                CommonResource.LogException(ex);

            }
        }

        /// <summary>
        /// Returns to the home page: it restores home state, then reloads the home page content and
        /// reconfigures the application through the view model. RefreshSettingsForHomeButtonClick
        /// returns nothing, so the loads below run even when it stops early offline or
        /// ConfirmSaveChanged returns false.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            RefreshSettingsForHomeButtonClick();
            LoadHomePagefileForRtfEditor();
            (DataContext as MainViewModel).ConfigureApplication();
            LoadHomePageContentImage();
        }

        #region Private Implementation
        /// <summary>
        /// Restores the home layout and clears session flags unless it is offline or blocked.
        /// Offline, it returns with nothing changed. If IsSaveChanged is true, it asks
        /// ConfirmSaveChanged first: on true it resets (when no bone chart window is open) and
        /// clears IsSaveChanged, otherwise it sets IsPopupClosed. If IsSaveChanged is false or
        /// absent, it resets directly when no bone chart window is open.
        /// </summary>
        private void RefreshSettingsForHomeButtonClick()
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            // IsPopupClosed starts each online call as false; only the branch where
            // ConfirmSaveChanged returns false sets it to true, and ReturnHomeCommand reads it
            // next.
            Application.Current.Properties.Remove("IsPopupClosed");
            Application.Current.Properties.Add("IsPopupClosed", false);

            // if there are unsaved changes, stop proceeding
            // unless changes were saved
            var medicalHistoryReferringVet = new Partial.Patient.MedicalHistoryReferringVet();

            // Removed on every online call before the save check, so this search detail is dropped
            // even when the reset is blocked or the prompt is answered false.
            Application.Current.Properties.Remove("searchReferringDetail");

            #region IsSaveChanged

            // Indexing a Hashtable with a missing key returns null, and Convert.ToBoolean(null) is
            // false, so an unset flag counts as no unsaved changes.
            if (Convert.ToBoolean(Application.Current.Properties["IsSaveChanged"]))
            {
                // A true result from ConfirmSaveChanged leads to the reset below; false leads to
                // the else branch that only sets IsPopupClosed.
                if (ConfirmSaveChanged(string.Empty, true))
                {
                    Window w = null;
                    // Keeps the last open window whose title exactly matches either bone and soft
                    // tissue chart title; any such window blocks the whole reset below.
                    foreach (Window v in Application.Current.Windows)
                    {
                        if (v.Title == "Add Bone And Soft Tissue Chart" || v.Title == "Bone And Soft Tissue Chart Window")
                        {
                            w = v;
                        }
                    }

                    // With no chart window open, the user details, session flags, layout,
                    // default-button markers and anesthetic chart windows are all reset.
                    if (w == null)
                    {
                        RefreshUserDetails();

                        Application.Current.Properties.Remove("IsMedicalHistoryOpen");
                        Application.Current.Properties.Add("IsMedicalHistoryOpen", false);


                        Application.Current.Properties.Remove("btnAnestheticIsDefault");
                        Application.Current.Properties.Add("btnAnestheticIsDefault", false);


                        Application.Current.Properties.Remove("IsMedicalHistoryViewOnly");
                        Application.Current.Properties.Add("IsMedicalHistoryViewOnly", true);

                        // vetID and QuickViewSearchDetail are removed rather than given a value,
                        // so later lookups of them return null.
                        Application.Current.Properties.Remove("vetID");

                        // pIsAutoSave and IsCalendarBack are stored as the string "0", while the
                        // other flags here are booleans.
                        System.Windows.Application.Current.Properties.Remove("pIsAutoSave");
                        System.Windows.Application.Current.Properties.Add("pIsAutoSave", "0");

                        Application.Current.Properties.Remove("IsOpenAutosave");
                        Application.Current.Properties.Add("IsOpenAutosave", false);

                        Application.Current.Properties.Remove("IsCalendarBack");
                        Application.Current.Properties.Add("IsCalendarBack", "0");

                        Application.Current.Properties.Remove("QuickViewSearchDetail");

                        // Reverses what the navigation buttons do: the menu border shows again,
                        // the patient pane hides, and the content panel regains the full
                        // MenuBorder height instead of 30 less.
                        MenuBorder.Visibility = Visibility.Visible;
                        pnlPatientPane.Visibility = Visibility.Collapsed;

                        //enable margin
                        ReSetMargin();

                        mainContentPanel.Height = MenuBorder.Height;

                        //disable default next buttons
                        btnClient.IsDefault = false;
                        // Together with btnClient just above, each navigation button loses its
                        // default marker, even if its two-second timer has not fired yet.
                        btnPatient.IsDefault = false;
                        btnCalendar.IsDefault = false;
                        btnMedicalHistory.IsDefault = false;
                        btnReff.IsDefault = false;
                        btnMedicalRecord.IsDefault = false;
                        btnAbbreviation.IsDefault = false;

                        // Anesthetic monitoring chart windows are minimized, not closed, so they
                        // stay open behind the home page.
                        foreach (Window window in Application.Current.Windows)
                        {
                            if (window.Title == "Anesthetic Monitoring Chart" || window.Title == "Anesthetic Monitoring Chart Detail")
                            {
                                window.WindowState = WindowState.Minimized;
                            }
                        }

                        // Clearing the override restores each element's own cursor; the handlers
                        // that show a wait cursor set it only after this call.
                        System.Windows.Input.Mouse.OverrideCursor = null;
                    }

                    // Runs after a confirmed save whether or not a chart window blocked the reset,
                    // so the next call does not prompt again.
                    Application.Current.Properties.Remove("IsSaveChanged");
                    Application.Current.Properties.Add("IsSaveChanged", false);
                }
                else
                {
                    // When ConfirmSaveChanged returns false, IsSaveChanged stays true and the
                    // reset is skipped; IsPopupClosed set to true stops ReturnHomeCommand from
                    // clearing the search keys.
                    Application.Current.Properties.Remove("IsPopupClosed");
                    Application.Current.Properties.Add("IsPopupClosed", true);

                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
            }
            #endregion

            else
            {
                // Same chart-window check and reset as the confirmed-save branch, taken when there
                // are no unsaved changes; IsSaveChanged is left untouched here.
                Window w = null;
                foreach (Window v in Application.Current.Windows)
                {
                    if (v.Title == "Add Bone And Soft Tissue Chart" || v.Title == "Bone And Soft Tissue Chart Window")
                    {
                        w = v;
                    }
                }

                if (w == null)
                {
                    RefreshUserDetails();

                    Application.Current.Properties.Remove("IsMedicalHistoryOpen");
                    Application.Current.Properties.Add("IsMedicalHistoryOpen", false);


                    Application.Current.Properties.Remove("btnAnestheticIsDefault");
                    Application.Current.Properties.Add("btnAnestheticIsDefault", false);


                    Application.Current.Properties.Remove("IsMedicalHistoryViewOnly");
                    Application.Current.Properties.Add("IsMedicalHistoryViewOnly", true);

                    Application.Current.Properties.Remove("vetID");

                    System.Windows.Application.Current.Properties.Remove("pIsAutoSave");
                    System.Windows.Application.Current.Properties.Add("pIsAutoSave", "0");

                    Application.Current.Properties.Remove("IsOpenAutosave");
                    Application.Current.Properties.Add("IsOpenAutosave", false);

                    Application.Current.Properties.Remove("IsCalendarBack");
                    Application.Current.Properties.Add("IsCalendarBack", "0");

                    Application.Current.Properties.Remove("QuickViewSearchDetail");

                    MenuBorder.Visibility = Visibility.Visible;
                    pnlPatientPane.Visibility = Visibility.Collapsed;

                    //enable margin
                    ReSetMargin();

                    mainContentPanel.Height = MenuBorder.Height;

                    //disable default next buttons
                    btnClient.IsDefault = false;
                    btnPatient.IsDefault = false;
                    btnCalendar.IsDefault = false;
                    btnMedicalHistory.IsDefault = false;
                    btnReff.IsDefault = false;
                    btnMedicalRecord.IsDefault = false;
                    btnAbbreviation.IsDefault = false;

                    foreach (Window window in Application.Current.Windows)
                    {
                        if (window.Title == "Anesthetic Monitoring Chart" || window.Title == "Anesthetic Monitoring Chart Detail")
                        {
                            window.WindowState = WindowState.Minimized;
                        }
                    }

                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
            }

        }

        /// <summary>
        /// Clears the patient, client, referring-patient, history-record and vet keys from
        /// Application.Current.Properties. Nothing happens when IsPopupClosed is true; when a bone
        /// and soft tissue chart window is open, an OK-only notice is shown instead.
        /// </summary>
        private void ReturnHomeCommand()
        {

            // A never-set IsPopupClosed converts to false, so the clearing also runs in that case.
            if (Convert.ToBoolean(Application.Current.Properties["IsPopupClosed"]) == false)
            {
                Window w = null;
                foreach (Window v in Application.Current.Windows)
                {
                    if (v.Title == "Add Bone And Soft Tissue Chart" || v.Title == "Bone And Soft Tissue Chart Window")
                    {
                        w = v;
                    }
                }

                if (w == null)
                {
                    // Remove on an absent key is a no-op, so any of these keys may already be
                    // gone.
                    Application.Current.Properties.Remove("SearchPatientID");
                    Application.Current.Properties.Remove("SearchClientID");
                    Application.Current.Properties.Remove("ReferringPatientID");
                    //Remove these entries as they are held with the parent window
                    Application.Current.Properties.Remove("HistoryRecordID");
                    Application.Current.Properties.Remove("vetID");
                }
                else
                {
                    // iscancel false asks for an OK-only notice; the result is ignored and the
                    // keys stay in place.
                    AlertConfirm("A Bone And Soft Tissue Chart is already open.\n Please use the Chart that is currently open.", string.Empty, false);
                }
            }
        }

        /// <summary>
        /// Shows a modal notice titled EVVETIA Notice with property appended directly to message,
        /// and returns true only when the dialog result's text is "OK".
        /// </summary>
        public bool AlertConfirm(string message, string property, bool iscancel = false)
        {
            var popUp = new frmAllertConfirmFor_OK("EVVETIA Notice", message + property, iscancel);
            if (popUp.ShowDialog().ToString() == "OK")
                return true;

            return false;
        }
        /// <summary>
        /// Sets the header height from wrpbutton's visibility, then reloads the current user by ID
        /// from the service and writes the welcome text. When the service returns a user, its title
        /// and names are first copied into the stored UserSetting; when it returns null, the stored
        /// values are shown unchanged.
        /// </summary>
        private void RefreshUserDetails()
        {
            if (wrpbutton.Visibility == Visibility.Visible)
            {
                // The header is 75 when wrpbutton is visible and 40 when it is Hidden or
                // Collapsed.
                HeaderBorder.Height = 75;
            }
            else
            {
                HeaderBorder.Height = 40;
            }

            // The ExpandoObject's userID member is the request parameter sent to the
            // GET_USER_BY_ID route.
            dynamic parameters = new System.Dynamic.ExpandoObject();
            parameters.userID = currentUser.CurrentUser.ID;
            Objects.Models.User.LogonModel user = Objects.Helpers.APIHelper<Objects.Models.User.LogonModel>.GetJsonAsync(Objects.Constants.ServiceRouteData.App.User.GET_USER_BY_ID, Objects.Constants.SourceIdenfifier.Self, parameters);
            if (user != null)
            {
                (Application.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting).CurrentUser.Title = user.Title;
                (Application.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting).CurrentUser.FirstName = user.FirstName;
                (Application.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting).CurrentUser.LastName = user.LastName;
                // Two spaces follow Welcome: a user with Title T, FirstName F and LastName L gives
                // "Welcome  T F L", and an empty title leaves one more space.
                txbUserName.Text = "Welcome  " + user.Title + " " + user.FirstName + " " + user.LastName;
            }
            else
            {
                // Requires Application.Current.Properties["UserSetting"] to hold a UserSetting, as
                // the copy above also does.
                txbUserName.Text = "Welcome  " + (Application.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting).CurrentUser.Title + " " + (Application.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting).CurrentUser.FirstName + " " + (Application.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting).CurrentUser.LastName;

            }
        }

        /// <summary>
        /// Opens the patient list. Before the connectivity check it clears IsSaveChanged, stores
        /// ReferringPatientID as a present key with a null value and removes vetID, so these
        /// changes stand even when offline.
        /// </summary>
        private void btnPatient_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);

            Application.Current.Properties.Remove("ReferringPatientID");
            Application.Current.Properties.Add("ReferringPatientID", null);

            Application.Current.Properties.Remove("vetID");

            MainViewModel vm = DataContext as MainViewModel;

            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();

                return;
            }

            // DoGenericWork receives an empty set-up delegate, the navigation logic, and
            // StopSpinnerOnError for the error case.
            DoGenericWork(
                //Set Up
                 () =>
                 {
                 },
                //Logic
                 () =>
                 {

                     try
                     {
                         // No save prompt appears because IsSaveChanged was set to false above;
                         // ReturnHomeCommand then removes the ReferringPatientID key just stored,
                         // unless a bone chart window is open.
                         RefreshSettingsForHomeButtonClick();

                         ReturnHomeCommand();

                         // Same two-second default-button marker as the client button, here on
                         // btnPatient.
                         btnPatient.IsDefault = true;

                         vm.ListPatientsCommand.Execute(null);
                         MenuBorder.Visibility = Visibility.Collapsed;
                         pnlPatientPane.Visibility = Visibility.Visible;
                         mainContentPanel.Height = MenuBorder.Height - 30;

                         var timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                         timer.Start();
                         timer.Tick += (s, args) =>
                         {
                             timer.Stop();
                             btnPatient.IsDefault = false;
                         };
                     }
                     catch (Exception ex)
                     {
                         btnPatient.IsDefault = false;
                         CommonResource.LogException(ex);
                     }
                 },
                 //Error
                 StopSpinnerOnError
                 );
        }


        /// <summary>
        /// Opens client education through ClientEducationCommand. It uses the same flag reset,
        /// connectivity check and home-state restore as the patient button, but a one-second wait
        /// cursor instead of a default-button marker.
        /// </summary>
        private void btnClientEducation_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);

            MainViewModel vm = DataContext as MainViewModel;

            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();

                return;
            }

            DoGenericWork(
                //Set Up
                 () =>
                 {
                 },
                //Logic
                 () =>
                 {
                     try
                     {
                         RefreshSettingsForHomeButtonClick();
                         ReturnHomeCommand();
                         // The wait cursor is set after RefreshSettingsForHomeButtonClick because
                         // that call clears Mouse.OverrideCursor; set before it, the cursor would
                         // be lost.
                         Mouse.OverrideCursor = Cursors.Wait;

                         vm.ClientEducationCommand.Execute(null);
                         MenuBorder.Visibility = Visibility.Collapsed;
                         pnlPatientPane.Visibility = Visibility.Visible;
                         mainContentPanel.Height = MenuBorder.Height - 30;

                         // Clears the wait cursor one second later; an exception earlier in the
                         // try skips this line.
                         SetDispatcherTimer();
                     }
                     catch (Exception ex)
                     {
                         CommonResource.LogException(ex);
                     }
                 },
                 //Error
                 StopSpinnerOnError
                 );


        }
        /// <summary>
        /// Same flow as client education, running DischargeSummaryCommand; its RadRoutedEventArgs
        /// parameter ties it to a Telerik routed event.
        /// </summary>
        private void btnDischargeSummary_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);


            MainViewModel vm = DataContext as MainViewModel;

            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();

                return;
            }

            DoGenericWork(
                //Set Up
                 () =>
                 {
                 },
                //Logic
                 () =>
                 {
                     try
                     {
                         RefreshSettingsForHomeButtonClick();
                         ReturnHomeCommand();
                         Mouse.OverrideCursor = Cursors.Wait;

                         vm.DischargeSummaryCommand.Execute(null);
                         MenuBorder.Visibility = Visibility.Collapsed;
                         pnlPatientPane.Visibility = Visibility.Visible;
                         mainContentPanel.Height = MenuBorder.Height - 30;

                         SetDispatcherTimer();
                     }
                     catch (Exception ex)
                     {
                         CommonResource.LogException(ex);
                     }
                 },
                 //Error
                 StopSpinnerOnError
                 );
        }
        /// <summary>
        /// Body weight: nothing runs when DataContext is not a MainViewModel, and the connectivity
        /// check sits inside the logic delegate given to DoGenericWork.
        /// </summary>
        private void btnWeight_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);
            MainViewModel vm = DataContext as MainViewModel;

            if (vm != null)
            {
                DoGenericWork(
                    //Set Up
                    () =>
                    {
                    },
                    //Logic
                    () =>
                    {
                        if (!AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();

                            // Ends only the logic delegate, so neither the home reset nor
                            // BodyWeightCommand runs.
                            return;
                        }

                        try
                        {
                            RefreshSettingsForHomeButtonClick();
                            ReturnHomeCommand();
                            Mouse.OverrideCursor = Cursors.Wait;

                            vm.BodyWeightCommand.Execute(null);
                            MenuBorder.Visibility = Visibility.Collapsed;
                            pnlPatientPane.Visibility = Visibility.Visible;
                            mainContentPanel.Height = MenuBorder.Height - 30;

                            SetDispatcherTimer();
                        }
                        catch (Exception ex)
                        {
                            CommonResource.LogException(ex);

                        }
                    },
                    //Error
                    StopSpinnerOnError
                );
            }
        }

        /// <summary>
        /// One-shot, one-second timer that clears Mouse.OverrideCursor on the UI thread; it uses no
        /// instance members. Each call creates its own timer, so several quick clicks queue several
        /// clears.
        /// </summary>
        private static void SetDispatcherTimer()
        {
            var timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };
            timer.Start();
            timer.Tick += (s, args) =>
            {
                // Stopping on the first tick makes the timer fire only once.
                timer.Stop();
                Mouse.OverrideCursor = null;
            };
        }


        /// <summary>
        /// Consultation does not clear IsSaveChanged first, so with unsaved changes
        /// RefreshSettingsForHomeButtonClick prompts through ConfirmSaveChanged.
        /// ConsultationCommand still runs afterwards whatever the answer; a false answer only skips
        /// the home reset and ReturnHomeCommand's key clearing.
        /// </summary>
        private void btnConsultation_Click(object sender, RoutedEventArgs e)
        {
            MainViewModel vm = DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(
                    //Set Up
                    () =>
                    {

                    },
                    //Logic
                    () =>
                    {
                        if (!AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();

                            return;
                        }

                        try
                        {
                            RefreshSettingsForHomeButtonClick();
                            ReturnHomeCommand();
                            Mouse.OverrideCursor = Cursors.Wait;

                            vm.ConsultationCommand.Execute(null);
                            MenuBorder.Visibility = Visibility.Collapsed;
                            pnlPatientPane.Visibility = Visibility.Visible;
                            mainContentPanel.Height = MenuBorder.Height - 30;

                            SetDispatcherTimer();
                        }
                        catch (Exception ex)
                        {
                            CommonResource.LogException(ex);

                        }
                    },
                    //Error
                    StopSpinnerOnError
                );
            }
        }

        /// <summary>
        /// Recheck follows the consultation flow, also without clearing IsSaveChanged, so it can
        /// prompt before RecheckCommand runs.
        /// </summary>
        private void btnRecheck_Click(object sender, RoutedEventArgs e)
        {
            MainViewModel vm = DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(
                    //Set Up
                    () =>
                    {
                    },
                    //Logic
                    () =>
                    {
                        if (!AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();

                            return;
                        }

                        try
                        {
                            RefreshSettingsForHomeButtonClick();
                            ReturnHomeCommand();
                            Mouse.OverrideCursor = Cursors.Wait;

                            vm.RecheckCommand.Execute(null);
                            MenuBorder.Visibility = Visibility.Collapsed;
                            pnlPatientPane.Visibility = Visibility.Visible;
                            mainContentPanel.Height = MenuBorder.Height - 30;


                            SetDispatcherTimer();
                        }
                        catch (Exception ex)
                        {
                            CommonResource.LogException(ex);

                        }
                    },
                    //Error
                    StopSpinnerOnError
                );
            }
        }

        /// <summary>
        /// Master problem list follows the same prompting flow as consultation and runs
        /// MasterProblemListCommand.
        /// </summary>
        private void btnMasterProblemList_Click(object sender, RoutedEventArgs e)
        {
            MainViewModel vm = DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(
                    //Set Up
                    () =>
                    {
                    },
                    //Logic
                    () =>
                    {
                        if (!AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();

                            return;
                        }

                        try
                        {
                            RefreshSettingsForHomeButtonClick();
                            ReturnHomeCommand();
                            Mouse.OverrideCursor = Cursors.Wait;

                            vm.MasterProblemListCommand.Execute(null);
                            MenuBorder.Visibility = Visibility.Collapsed;
                            pnlPatientPane.Visibility = Visibility.Visible;
                            mainContentPanel.Height = MenuBorder.Height - 30;

                            SetDispatcherTimer();
                        }
                        catch (Exception ex)
                        {
                            CommonResource.LogException(ex);

                        }
                    },
                    //Error
                    StopSpinnerOnError
                );
            }
        }

        /// <summary>
        /// Progress notes follow the consultation flow, prompting on unsaved changes, then run
        /// ProgressNotesCommand.
        /// </summary>
        private void btnProgressNotes_Click(object sender, RoutedEventArgs e)
        {
            MainViewModel vm = DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(
                    //Set Up
                    () =>
                    {
                    },
                    //Logic
                    () =>
                    {
                        if (!AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();

                            return;
                        }

                        try
                        {
                            RefreshSettingsForHomeButtonClick();
                            ReturnHomeCommand();
                            Mouse.OverrideCursor = Cursors.Wait;

                            vm.ProgressNotesCommand.Execute(null);
                            MenuBorder.Visibility = Visibility.Collapsed;
                            pnlPatientPane.Visibility = Visibility.Visible;
                            mainContentPanel.Height = MenuBorder.Height - 30;

                            SetDispatcherTimer();
                        }
                        catch (Exception ex)
                        {
                            CommonResource.LogException(ex);

                        }
                    },
                    //Error
                    StopSpinnerOnError
                );
            }
        }

        /// <summary>
        /// Case summary follows the consultation flow, prompting on unsaved changes, then runs
        /// CaseSummaryCommand.
        /// </summary>
        private void btnCaseSummary_Click(object sender, RoutedEventArgs e)
        {
            MainViewModel vm = DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(
                    //Set Up
                    () =>
                    {
                    },
                    //Logic
                    () =>
                    {
                        if (!AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();

                            return;
                        }

                        try
                        {
                            RefreshSettingsForHomeButtonClick();
                            ReturnHomeCommand();
                            Mouse.OverrideCursor = Cursors.Wait;

                            vm.CaseSummaryCommand.Execute(null);
                            MenuBorder.Visibility = Visibility.Collapsed;
                            pnlPatientPane.Visibility = Visibility.Visible;
                            mainContentPanel.Height = MenuBorder.Height - 30;

                            SetDispatcherTimer();
                        }
                        catch (Exception ex)
                        {
                            CommonResource.LogException(ex);

                        }
                    },
                    //Error
                    StopSpinnerOnError
                );
            }
        }

        /// <summary>
        /// Anesthetic charts: IsSaveChanged is cleared first, as in the body weight handler, so no
        /// save prompt appears before ListChartCommand runs.
        /// </summary>
        private void btnAnesthetic_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);

            MainViewModel vm = DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(
                    //Set Up
                    () =>
                    {
                    },
                    //Logic
                    () =>
                    {
                        if (!AppNetworkListUser.IsInternetAvailable())
                        {
                            CommonResource.NoInternetConnection();

                            return;
                        }

                        try
                        {
                            RefreshSettingsForHomeButtonClick();
                            ReturnHomeCommand();
                            Mouse.OverrideCursor = Cursors.Wait;

                            // Set after RefreshSettingsForHomeButtonClick, which resets
                            // btnAnestheticIsDefault to false when it restores home state; set
                            // before that call, the true value would be overwritten.
                            Application.Current.Properties.Remove("btnAnestheticIsDefault");
                            Application.Current.Properties.Add("btnAnestheticIsDefault", true);

                            vm.ListChartCommand.Execute(null);
                            MenuBorder.Visibility = Visibility.Collapsed;
                            pnlPatientPane.Visibility = Visibility.Visible;
                            mainContentPanel.Height = MenuBorder.Height - 30;

                            SetDispatcherTimer();
                        }
                        catch (Exception ex)
                        {
                            CommonResource.LogException(ex);

                        }
                    },
                    //Error
                    StopSpinnerOnError
                );
            }
        }
        #endregion

    }

}
