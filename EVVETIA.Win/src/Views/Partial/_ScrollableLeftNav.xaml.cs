/*
 * Builds a scrollable left menu of twelve chart and note buttons. Each button is enabled only when
 * the current user's permission list gives some access to a matching screen. The buttons are
 * striped in two alternating colours and greyed when disabled. Each of the twelve click handlers
 * checks for an internet connection and runs a MainViewModel command inside DoGenericWork. It then
 * has the Main window reset its margin and resize its content panel. A clicked button carries
 * IsDefault as a two-second highlight; a one-shot DispatcherTimer, the catch blocks, RemoveCursor
 * and StopSpinnerOnError clear it, and every Application.Current.Properties key written here is
 * replaced by Remove then Add.
 */
#region NameSpaces

using EVVETIA.Objects;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;
using EVVETIA.Win.ViewModels.Common;
using System.IO;
using System.Windows.Threading;
using ios = System.Windows.Controls;

#endregion

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _ScrollableLeftNav.xaml
    /// </summary>
    public partial class _ScrollableLeftNav : BaseUserControl, IGenericView
    {
        #region Variable Declaration
        /// <summary>
        /// Read once, when the control is constructed and before the constructor body runs.
        /// PageLoad runs only from the constructor, so the buttons reflect the permissions held at
        /// that moment and are not updated later.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        #endregion

        #region Constructor
        public _ScrollableLeftNav()
        {
            InitializeComponent();

            // Properties.Add throws on a key that already exists, so the old entry is removed
            // first; Remove on a missing key does nothing. Each new menu starts the flag at false,
            // so it only reads true after btnAnesthetic_Click sets it.
            Application.Current.Properties.Remove("btnAnestheticIsDefault");
            Application.Current.Properties.Add("btnAnestheticIsDefault", false);

            // Runs after InitializeComponent because it uses the named buttons, Leftmainpanel and
            // wrapPnl, which are null until the XAML is loaded.
            PageLoad();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets the content panel 30 below the menu area, as the main window does for the screens
        /// of the patient pane.
        /// </summary>
        private static void SetContentPanelHeight(Main obj)
        {
            // For example, a menu border height of 700 gives a content panel of 670. A MenuBorder
            // height below 30 would give a negative value, which WPF rejects for Height with an
            // ArgumentException.
            obj.mainContentPanel.Height = obj.MenuBorder.Height - 30f;
        }

        /// <summary>
        /// True as soon as any one of the five access flags is non-zero. For example, ViewRecord =
        /// 1 with the other four at 0 is enough to show the screen, while all five at 0 hides it.
        /// The caller must pass a non-null model, since each field is read directly.
        /// </summary>
        private bool IsShow(ScreenRolePermissionModel type)
        {
            if (type.AddRecord == 0 && type.EditRecord == 0 && type.DeleteRecord == 0 && type.Report == 0 && type.ViewRecord == 0)
                return false;
            else
                return true;
        }

        private void PageLoad()
        {
            // Find means this is a List. Each lookup returns the first entry whose ScreenName
            // equals the given text exactly, case included, so any further entries with the same
            // name are ignored.
            var permissions = currentUser.CurrentUser.Permissions;

            // This one converter is reused below for the grey background and the text colour of
            // disabled buttons.
            var brushConverter = new BrushConverter();
            var color = (Brush)brushConverter.ConvertFrom("#8B008B");
            color.Freeze();
            // The null test short-circuits, so a screen with no permission entry disables its
            // button without IsShow being called. The same pattern decides each of the twelve
            // buttons that follow, each with its own screen name.
            btnWeight.IsEnabled = permissions.Find(x => x.ScreenName == "_BodyWeight") != null && IsShow(permissions.Find(x => x.ScreenName == "_BodyWeight"));

            btnConsultation.IsEnabled = permissions.Find(x => x.ScreenName == "_Consultation") != null && IsShow(permissions.Find(x => x.ScreenName == "_Consultation"));

            btnRecheck.IsEnabled = permissions.Find(x => x.ScreenName == "_Recheck") != null && IsShow(permissions.Find(x => x.ScreenName == "_Recheck"));

            btnAnesthetic.IsEnabled = permissions.Find(x => x.ScreenName == "_AnestheticMonitoringChart") != null && IsShow(permissions.Find(x => x.ScreenName == "_AnestheticMonitoringChart"));

            btnDentalChart.IsEnabled = permissions.Find(x => x.ScreenName == "_ListDentalChart") != null && IsShow(permissions.Find(x => x.ScreenName == "_ListDentalChart"));

            btnOcclusalChart.IsEnabled = permissions.Find(x => x.ScreenName == "_ListOcclusalDentalChart") != null && IsShow(permissions.Find(x => x.ScreenName == "_ListOcclusalDentalChart"));

            btnDentalSummary.IsEnabled = permissions.Find(x => x.ScreenName == "_ListDentalSummaryChart") != null && IsShow(permissions.Find(x => x.ScreenName == "_ListDentalSummaryChart"));

            btnBoneSoftTissueChart.IsEnabled = permissions.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart") != null && IsShow(permissions.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart"));

            btnBoneSoftTissueSummary.IsEnabled = permissions.Find(x => x.ScreenName == "_ListBoneandSoftTissueSummaryChart") != null && IsShow(permissions.Find(x => x.ScreenName == "_ListBoneandSoftTissueSummaryChart"));

            btnMasterProblemList.IsEnabled = permissions.Find(x => x.ScreenName == "_MasterProblemList") != null && IsShow(permissions.Find(x => x.ScreenName == "_MasterProblemList"));

            btnProgressNotes.IsEnabled = permissions.Find(x => x.ScreenName == "_ProgressNotes") != null && IsShow(permissions.Find(x => x.ScreenName == "_ProgressNotes"));

            btnCaseSummary.IsEnabled = permissions.Find(x => x.ScreenName == "_CaseSummary") != null && IsShow(permissions.Find(x => x.ScreenName == "_CaseSummary"));

            var lst = new List<CommonIdModel>();
            // Names of the twelve menu buttons in the order used for striping. A button added to
            // the menu needs its name here too, or it gets no stripe colour.
            List<string> dtList = new List<string>();
            dtList.Add("btnWeight");
            dtList.Add("btnConsultation");
            dtList.Add("btnRecheck");
            dtList.Add("btnAnesthetic");
            dtList.Add("btnDentalChart");
            dtList.Add("btnOcclusalChart");
            dtList.Add("btnDentalSummary");
            dtList.Add("btnBoneSoftTissueChart");
            dtList.Add("btnBoneSoftTissueSummary");
            dtList.Add("btnMasterProblemList");
            dtList.Add("btnProgressNotes");
            dtList.Add("btnCaseSummary");
            // Even positions get the first brush and odd positions the second. For example,
            // btnWeight (0) gets the first, btnConsultation (1) the second and btnRecheck (2) the
            // first again, ending with btnCaseSummary (11) on the second.
            for (int i = 0; i < dtList.Count; i++)
            {
                // FindName resolves an x:Name in the panel's namescope. Every listed name must
                // exist there as a RadButton: a missing name gives null and the Background
                // assignment throws, and a control of another type fails the explicit cast.
                var btnMenu = (RadButton)Leftmainpanel.FindName(dtList[i]);
                if (i % 2 == 0)
                {
                    // A fresh converter is made for each button. Converting a hex colour string
                    // yields a SolidColorBrush, so the cast holds for both branches.
                    btnMenu.Background = (SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#ff070b");

                }
                else
                {
                    btnMenu.Background = (SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom("#9b2bb3");
                }
            }


            // Disabled buttons are repainted after the striping loop, so the grey background and
            // fontColor text replace their stripe. Enabled buttons keep their stripe and the
            // foreground set in XAML.
            var greyColor = (Brush)brushConverter.ConvertFrom("#DCDCDC");
            var fontColor = (Brush)brushConverter.ConvertFrom("#5A5A5A");

            // Only buttons that PageLoad's permission checks left disabled are greyed. The same
            // test repeats for all twelve buttons, in a different order from the list above, which
            // does not change the result.
            if (btnWeight.IsEnabled == false)
            {
                btnWeight.Background = greyColor;
                btnWeight.Foreground = fontColor;
            }

            if (btnConsultation.IsEnabled == false)
            {
                btnConsultation.Background = greyColor;
                btnConsultation.Foreground = fontColor;

            }

            if (btnRecheck.IsEnabled == false)
            {
                btnRecheck.Background = greyColor;
                btnRecheck.Foreground = fontColor;

            }

            if (btnAnesthetic.IsEnabled == false)
            {
                btnAnesthetic.Background = greyColor;
                btnAnesthetic.Foreground = fontColor;

            }

            if (btnDentalChart.IsEnabled == false)
            {
                btnDentalChart.Background = greyColor;
                btnDentalChart.Foreground = fontColor;
            }

            if (btnOcclusalChart.IsEnabled == false)
            {
                btnOcclusalChart.Background = greyColor;
                btnOcclusalChart.Foreground = fontColor;

            }
            if (btnBoneSoftTissueChart.IsEnabled == false)
            {
                btnBoneSoftTissueChart.Background = greyColor;
                btnBoneSoftTissueChart.Foreground = fontColor;
            }

            if (btnBoneSoftTissueSummary.IsEnabled == false)
            {
                btnBoneSoftTissueSummary.Background = greyColor;
                btnBoneSoftTissueSummary.Foreground = fontColor;
            }

            if (btnDentalSummary.IsEnabled == false)
            {
                btnDentalSummary.Background = greyColor;
                btnDentalSummary.Foreground = fontColor;
            }

            if (btnMasterProblemList.IsEnabled == false)
            {
                btnMasterProblemList.Background = greyColor;
                btnMasterProblemList.Foreground = fontColor;
            }

            if (btnProgressNotes.IsEnabled == false)
            {
                btnProgressNotes.Background = greyColor;
                btnProgressNotes.Foreground = fontColor;
            }

            if (btnCaseSummary.IsEnabled == false)
            {
                btnCaseSummary.Background = greyColor;
                btnCaseSummary.Foreground = fontColor;
            }

            // Sets wrapPnl to 500 device-independent units, replacing whatever width the XAML
            // gives it.
            wrapPnl.Width = 500;

            // Runs last, so the finished menu has no button marked IsDefault.
            RemoveCursor();
        }

        /// <summary>
        /// Remove Focus
        /// </summary>
        public void RemoveCursor()
        {

            // IsDefault serves as the click highlight set by the handlers below. Clearing it on
            // all twelve buttons also means Enter activates none of them as the window's default
            // button.
            btnWeight.IsDefault = false;
            btnConsultation.IsDefault = false;
            btnRecheck.IsDefault = false;
            btnAnesthetic.IsDefault = false;
            btnDentalChart.IsDefault = false;
            btnOcclusalChart.IsDefault = false;
            btnBoneSoftTissueChart.IsDefault = false;
            btnBoneSoftTissueSummary.IsDefault = false;
            btnDentalSummary.IsDefault = false;
            btnMasterProblemList.IsDefault = false;
            btnProgressNotes.IsDefault = false;
            btnCaseSummary.IsDefault = false;
        }

        #endregion

        #region Interface Member

        /// <summary>
        /// Left empty, so messages sent to this view through IGenericView are dropped.
        /// </summary>
        public void ShowMessage(string message)
        {
        }
        /// <summary>
        /// Left empty, so a context passed through IGenericView does not change this menu. Its
        /// state comes from the constructor and from DataContext.
        /// </summary>
        public void Display(object context)
        {
        }
        #endregion

        /// <summary>
        /// Returns Collapsed for any button passed in, null included, since the argument is never
        /// read.
        /// </summary>
        private Visibility GetVisibility(Button btnMenu)
        {
            return Visibility.Collapsed;
        }

        #region Event

        /// <summary>
        /// Opens the admission and consent form for the patient chosen (the shared client and
        /// patient selection, else the medical history's).
        /// </summary>
        private void btnAdmissionConsent_Click(object sender, RoutedEventArgs e)
        {
            // The connection check comes first, so while offline nothing is read and no form is
            // created.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            // The ?? picks QuickViewSearchDetail whenever that key holds any non-null value, and
            // the as cast is applied afterwards. So if that key holds an object of another type,
            // the result is null and the handler returns without trying searchdetail.
            var selected = (Application.Current.Properties["QuickViewSearchDetail"] ?? Application.Current.Properties["searchdetail"]) as Patient.MedicalHistoryClient;
            // Without a selected patient and a patient id, the click does nothing and shows no
            // message.
            if (selected == null || string.IsNullOrEmpty(selected.PatientId))
            {
                return;
            }
            // The form supplies its own view model through DataContext. It must be an
            // AddAdmissionAndConsentViewModel, or viewModel is null and the Load call throws.
            var form = new Patient._AddAdmissionAndConsent();
            var viewModel = form.DataContext as ViewModels.Patient.AddAdmissionAndConsentViewModel;
            // PatientId must be a GUID string; new Guid throws FormatException otherwise, and
            // nothing here catches it. Load runs before Display reads viewModel.Model, so the form
            // is given the model only after loading.
            viewModel.Load(new Guid(selected.PatientId));
            form.Display(viewModel.Model);
            AppHelper.SetPageHeader("Admission And Consent Form");
            AppHelper.LoadView(form);
        }

        private void btnWeight_Click(object sender, RoutedEventArgs e)
        {
            // Written as soon as the button is clicked, before the view model and connection
            // checks, so the flag goes back to false even when nothing opens. Add would throw on
            // an existing key, so the key is removed first.
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);

            // Without a MainViewModel in DataContext, the click does nothing beyond resetting the
            // flag.
            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                // The first action given to DoGenericWork is empty and the second does all the
                // work. StopSpinnerOnError goes third; it clears the IsDefault mark on every menu
                // button.
                DoGenericWork(() =>
                {
                }, () =>
                {
                    // Checked inside the work action, so while offline the button is never marked
                    // and the command never runs.
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        // Marked before the command runs, so the highlight covers the time the
                        // command takes. If anything below throws, the catch clears the mark
                        // again.
                        btnWeight.IsDefault = true;
                        vm.BodyWeightCommand.Execute(null);

                        // If the main window is not a Main, obj is null and ReSetMargin throws.
                        // The catch then clears the mark and logs, after the command has already
                        // run.
                        Main obj = Application.Current.MainWindow as Main;
                        obj.ReSetMargin();
                        // The height is set 30 below the menu area's, so repeated clicks do not
                        // add up. An Auto height is NaN and stays NaN.
                        SetContentPanelHeight(obj);
                        // A one-shot timer: each click makes its own, and it stops itself on its
                        // first tick two seconds later. Tick is attached after Start without
                        // losing a tick, because a DispatcherTimer tick is queued on the
                        // dispatcher and cannot run until this code returns. Two clicks within two
                        // seconds leave two timers, and each clears the mark when it fires.
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();
                            btnWeight.IsDefault = false;

                        };

                    }
                    catch (Exception exc)
                    {
                        // The exception is logged and not rethrown, so it does not leave this
                        // action.
                        btnWeight.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }
        }


        private void btnChart_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Same sequence as btnWeight_Click, marking btnOcclusalChart and running
        /// OcclusalDentalChartCommand.
        /// </summary>
        private void btnOcclusalChart_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);

            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(() =>
                {
                }, () =>
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        btnOcclusalChart.IsDefault = true;
                        vm.OcclusalDentalChartCommand.Execute(null);

                        Main obj = Application.Current.MainWindow as Main;
                        obj.ReSetMargin();
                        SetContentPanelHeight(obj);
                        // Clears only this button's mark. Another menu button clicked in the
                        // meantime keeps its mark until its own timer fires.
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();
                            btnOcclusalChart.IsDefault = false;

                        };
                    }
                    catch (Exception exc)
                    {
                        btnOcclusalChart.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }

        }

        /// <summary>
        /// Same sequence as btnWeight_Click, marking btnDentalSummary and running
        /// DentalSummaryChartCommand.
        /// </summary>
        private void btnDentalSummary_Click(object sender, RoutedEventArgs e)
        {

            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);
            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(() =>
                {
                }, () =>
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        btnDentalSummary.IsDefault = true;
                        vm.DentalSummaryChartCommand.Execute(null);

                        Main obj = Application.Current.MainWindow as Main;
                        obj.ReSetMargin();
                        SetContentPanelHeight(obj);
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();
                            btnDentalSummary.IsDefault = false;

                        };
                    }
                    catch (Exception exc)
                    {
                        btnDentalSummary.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }
        }

        /// <summary>
        /// Same sequence as btnWeight_Click, marking btnBoneSoftTissueSummary and running
        /// BoneandSoftTissueSummaryChartCommand.
        /// </summary>
        private void btnBoneSoftTissueSummary_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);
            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(() =>
                {
                }, () =>
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        btnBoneSoftTissueSummary.IsDefault = true;
                        vm.BoneandSoftTissueSummaryChartCommand.Execute(null);
                        Main obj = Application.Current.MainWindow as Main;
                        obj.ReSetMargin();
                        SetContentPanelHeight(obj);
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();
                            btnBoneSoftTissueSummary.IsDefault = false;
                        };
                    }

                    catch (Exception exc)
                    {
                        btnBoneSoftTissueSummary.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }
        }

        /// <summary>
        /// Follows btnWeight_Click's sequence with RecheckCommand, but leaves IsSaveChanged
        /// untouched, so whatever value another screen stored stays in place.
        /// </summary>
        private void btnRecheck_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(() =>
                {
                }, () =>
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        btnRecheck.IsDefault = true;
                        vm.RecheckCommand.Execute(null);

                        Main obj = Application.Current.MainWindow as Main;
                        obj.ReSetMargin();
                        SetContentPanelHeight(obj);
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();

                            btnRecheck.IsDefault = false;
                        };
                    }
                    catch (Exception exc)
                    {
                        btnRecheck.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }
        }

        /// <summary>
        /// Resets IsSaveChanged and clears the local temp folder, then follows btnWeight_Click's
        /// sequence with DentalChartCommand.
        /// </summary>
        private void btnDentalChart_Click(object sender, RoutedEventArgs e)
        {

            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);

            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(() =>
                {
                }, () =>
                {
                    try
                    {
                        // The folder is <LocalApplicationData>\EVVETIA\Temp. Recreating it empty
                        // means each opening of the dental chart starts with no files left over
                        // from an earlier one.
                        string appPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA");
                        DirectoryInfo directory = new DirectoryInfo(Path.Combine(appPath, "Temp"));
                        if (directory.Exists)
                        {
                            // Delete(true) removes the folder together with all its files and
                            // subfolders. A file held open elsewhere makes it throw.
                            directory.Delete(true);
                        }
                        // Runs after the delete, so the folder exists again and is empty. If the
                        // delete threw, this step is skipped as well, because both share the same
                        // try.
                        if (!Directory.Exists(Path.Combine(appPath, "Temp")))
                        {
                            Directory.CreateDirectory(Path.Combine(appPath, "Temp"));
                        }
                    }
                    catch
                    {
                        // Any failure in the clean-up is swallowed and the chart still opens. The
                        // clean-up runs before the connection check, so it also happens while
                        // offline.
                        ;
                    }

                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        btnDentalChart.IsDefault = true;
                        vm.DentalChartCommand.Execute(null);

                        Main obj = Application.Current.MainWindow as Main;
                        obj.ReSetMargin();
                        SetContentPanelHeight(obj);
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();
                            btnDentalChart.IsDefault = false;

                        };
                    }
                    catch (Exception exc)
                    {
                        btnDentalChart.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }
        }

        /// <summary>
        /// Same sequence as btnWeight_Click with BoneAndSoftTissueChartCommand, after resetting two
        /// shared keys.
        /// </summary>
        private void btnBoneSoftTissueChart_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);

            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(() =>
                {
                }, () =>
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        // Both keys are reset before the command runs, so anything reading them
                        // while the command executes sees false and Guid.Empty instead of values
                        // left by an earlier chart.
                        Application.Current.Properties.Remove("IsOpenDentalChart");
                        Application.Current.Properties.Add("IsOpenDentalChart", false);

                        Application.Current.Properties.Remove("BoneAndSoftTissueChartID");
                        Application.Current.Properties.Add("BoneAndSoftTissueChartID", Guid.Empty);
                        btnBoneSoftTissueChart.IsDefault = true;
                        vm.BoneAndSoftTissueChartCommand.Execute(null);

                        Main obj = Application.Current.MainWindow as Main;
                        obj.ReSetMargin();
                        SetContentPanelHeight(obj);
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();
                            btnBoneSoftTissueChart.IsDefault = false;
                        };
                    }
                    catch (Exception exc)
                    {
                        btnBoneSoftTissueChart.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }
        }

        /// <summary>
        /// Marks btnAnesthetic, records that mark application-wide in btnAnestheticIsDefault, then
        /// runs ListChartCommand.
        /// </summary>
        private void btnAnesthetic_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);

            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(() =>
                {
                }, () =>
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        btnAnesthetic.IsDefault = true;

                        // Unlike IsDefault, which the timer clears after two seconds, this flag
                        // stays true. In this class only the constructor sets it back to false,
                        // when a new menu is built.
                        Application.Current.Properties.Remove("btnAnestheticIsDefault");
                        Application.Current.Properties.Add("btnAnestheticIsDefault", true);

                        // The window is fetched before the command runs. If it is not a Main, the
                        // command still executes, and the failure only comes at ReSetMargin, where
                        // the catch handles it.
                        var mainWindow = (Application.Current.MainWindow as Main);

                        vm.ListChartCommand.Execute(null);

                        mainWindow.ReSetMargin();
                        SetContentPanelHeight(mainWindow);
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();
                            btnAnesthetic.IsDefault = false;

                        };
                    }
                    catch (Exception exc)
                    {
                        btnAnesthetic.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }

        }

        /// <summary>
        /// Follows btnWeight_Click's sequence with ConsultationCommand, without resetting
        /// IsSaveChanged.
        /// </summary>
        private void btnConsultation_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(() =>
                {
                }, () =>
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        btnConsultation.IsDefault = true;
                        vm.ConsultationCommand.Execute(null);

                        Main obj = Application.Current.MainWindow as Main;
                        obj.ReSetMargin();
                        SetContentPanelHeight(obj);
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();
                            btnConsultation.IsDefault = false;

                        };
                    }
                    catch (Exception exc)
                    {
                        btnConsultation.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }
        }

        /// <summary>
        /// Follows btnWeight_Click's sequence with MasterProblemListCommand, without resetting
        /// IsSaveChanged.
        /// </summary>
        private void btnMasterProblemList_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(() =>
                {
                }, () =>
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        btnMasterProblemList.IsDefault = true;
                        vm.MasterProblemListCommand.Execute(null);

                        Main obj = Application.Current.MainWindow as Main;
                        obj.ReSetMargin();
                        SetContentPanelHeight(obj);
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();

                            btnMasterProblemList.IsDefault = false;
                        };
                    }
                    catch (Exception exc)
                    {
                        btnMasterProblemList.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }
        }

        /// <summary>
        /// Follows btnWeight_Click's sequence with ProgressNotesCommand, without resetting
        /// IsSaveChanged.
        /// </summary>
        private void btnProgressNotes_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(() =>
                {
                }, () =>
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        btnProgressNotes.IsDefault = true;
                        vm.ProgressNotesCommand.Execute(null);

                        Main obj = Application.Current.MainWindow as Main;
                        obj.ReSetMargin();
                        SetContentPanelHeight(obj);
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();

                            btnProgressNotes.IsDefault = false;

                        };
                    }
                    catch (Exception exc)
                    {
                        btnProgressNotes.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }
        }

        /// <summary>
        /// Follows btnWeight_Click's sequence with CaseSummaryCommand, without resetting
        /// IsSaveChanged.
        /// </summary>
        private void btnCaseSummary_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as MainViewModel;
            if (vm != null)
            {
                DoGenericWork(() =>
                {
                }, () =>
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        btnCaseSummary.IsDefault = true;
                        vm.CaseSummaryCommand.Execute(null);

                        Main obj = Application.Current.MainWindow as Main;
                        obj.ReSetMargin();
                        SetContentPanelHeight(obj);
                        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
                        timer.Start();
                        timer.Tick += (s, args) =>
                        {
                            timer.Stop();
                            btnCaseSummary.IsDefault = false;

                        };
                    }
                    catch (Exception exc)
                    {
                        btnCaseSummary.IsDefault = false;
                        CommonResource.LogException(exc);
                    }
                }, StopSpinnerOnError);
            }
        }

        /// <summary>
        /// Passed to every DoGenericWork call in this class. It clears IsDefault on all twelve menu
        /// buttons, not only the one clicked, so any highlight still waiting on its timer
        /// disappears as well. A timer that fires afterwards just sets false again, which changes
        /// nothing.
        /// </summary>
        private void StopSpinnerOnError()
        {
            btnCaseSummary.IsDefault = false;
            btnWeight.IsDefault = false;
            btnOcclusalChart.IsDefault = false;
            btnDentalSummary.IsDefault = false;
            btnBoneSoftTissueSummary.IsDefault = false;
            btnRecheck.IsDefault = false;
            btnDentalChart.IsDefault = false;
            btnBoneSoftTissueChart.IsDefault = false;
            btnAnesthetic.IsDefault = false;
            btnConsultation.IsDefault = false;
            btnMasterProblemList.IsDefault = false;
            btnProgressNotes.IsDefault = false;
        }

        /// <summary>
        /// ResetTabs runs first for any sender. The rest goes on only when the sender is a Button.
        /// </summary>
        private void SetTab(object sender)
        {
            ResetTabs();

            var button = sender as Button;
            if (button != null)
            {
                var name = button.Content.ToString().Trim();
            }
        }

        private void ResetTabs()
        {
        }

        private void btnMedicalRecordReturn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void RadTileList1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // e.Source is cast with as, so a source that is not a RadTileList gives null instead
            // of an exception.
            var radTile = e.Source as RadTileList;
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Window state changed  event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window1_StateChanged(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
