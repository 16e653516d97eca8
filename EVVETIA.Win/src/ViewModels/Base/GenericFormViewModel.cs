using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Base
{
    /// <summary>
    /// Base of the screens' view models: the view they drive, the list screens' count lines, the
    /// busy cursor, background work with the same error handling as BaseWindow, the shared
    /// application properties, alerts and confirmations, and the role check.
    /// </summary>
    public partial class GenericFormViewModel : ViewModelBase
    {
        /// <summary>
        /// Start times of the stages timed by InitExecutionLogger, by stage name.
        /// </summary>
        private readonly Dictionary<string, Stopwatch> _executionTimers = new Dictionary<string, Stopwatch>();

        private string _totalCount;
        private bool _showandHide;
        private string _totalDisplayingRecentRecords;
        private bool _displayingRecentRecordsShowandHide;

        /// <summary>
        /// Application property set while a dental chart save is under way.
        /// </summary>
        private const string DentalChartSaveInitiated = "IsDentalChartSaveInitiated";

        /// <summary>
        /// The signed-in user's setting, read when the view model is made.
        /// </summary>
        protected UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public GenericFormViewModel()
        {
        }

        /// <summary>
        /// A view model for the given view.
        /// </summary>
        public GenericFormViewModel(IGenericView view)
        {
            View = view;
        }

        /// <summary>
        /// The view this view model drives (an IGenericView); the view sets it once it has its
        /// DataContext. It is dynamic because the screens reach their own view's named elements
        /// through it (View.lblTotalCount, View.MaxR, ...).
        /// </summary>
        public dynamic View { get; set; }

        /// <summary>
        /// Text of a list screen's count line: empty while there are records, "No record was
        /// found." when there are none.
        /// </summary>
        public string TotalCount
        {
            get { return _totalCount; }
            set
            {
                _totalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }

        /// <summary>
        /// Whether a list screen shows its list (true) or its empty state (false).
        /// </summary>
        public bool ShowandHide
        {
            get { return _showandHide; }
            set
            {
                _showandHide = value;
                OnPropertyChanged("ShowandHide");
            }
        }

        /// <summary>
        /// Text of a list screen's "Displaying N recent records." line; empty when the whole list
        /// is shown.
        /// </summary>
        public string TotalDisplayingRecentRecords
        {
            get { return _totalDisplayingRecentRecords; }
            set
            {
                _totalDisplayingRecentRecords = value;
                OnPropertyChanged("TotalDisplayingRecentRecords");
            }
        }

        /// <summary>
        /// Whether the "Displaying N recent records." line is shown.
        /// </summary>
        public bool DisplayingRecentRecordsShowandHide
        {
            get { return _displayingRecentRecordsShowandHide; }
            set
            {
                _displayingRecentRecordsShowandHide = value;
                OnPropertyChanged("DisplayingRecentRecordsShowandHide");
            }
        }

        /// <summary>
        /// The data handed to the screen when it was opened (AppHelper.SetFormData).
        /// </summary>
        public object FormData
        {
            get { return AppHelper.GetFormData(); }
        }

        /// <summary>
        /// The application's UI dispatcher; work touching WPF elements is marshalled through it.
        /// </summary>
        protected Dispatcher Dispatcher
        {
            get
            {
                return Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
            }
        }

        #region Loader

        /// <summary>
        /// Shows the busy cursor while the screen works.
        /// </summary>
        protected void ShowChildFormLoader()
        {
            AppHelper.ShowLoader();
        }

        /// <summary>
        /// Takes the busy cursor away again.
        /// </summary>
        protected void HideChildFormLoader()
        {
            AppHelper.HideLoader();
        }

        /// <summary>
        /// Takes the busy cursor away after a long (progress) operation.
        /// </summary>
        protected void HideChildFormProgressLoader()
        {
            AppHelper.HideLoader();
        }

        /// <summary>
        /// Enables or disables the whole view; with busy the wait cursor is shown, else cleared.
        /// </summary>
        protected void EnableCurrentView(bool isEnabled, bool busy = false)
        {
            var element = View as UIElement;
            if (element != null)
            {
                element.IsEnabled = isEnabled;
            }
            if (busy)
            {
                AppHelper.ShowLoader();
            }
            else
            {
                AppHelper.HideLoader();
            }
        }

        /// <summary>
        /// After the given delay (ms), gives keyboard focus to the first tile view of the view.
        /// </summary>
        protected void SetTileViewFocussed(int delay)
        {
            var element = View as DependencyObject;
            if (element == null)
            {
                return;
            }
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(Math.Max(delay, 0)) };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                var tileView = FindChild<RadTileView>(element);
                if (tileView != null)
                {
                    tileView.Focus();
                }
            };
            timer.Start();
        }

        private static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent is T found)
            {
                return found;
            }
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = FindChild<T>(VisualTreeHelper.GetChild(parent, i));
                if (child != null)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Closes the main window's "saving dental chart" dialog (dlgSaveDentalChart) and the wait
        /// cursor; after a failed save the save-under-way flag is cleared too, so the user can save
        /// again.
        /// </summary>
        protected void HideSaveDentalChartDialogMessage(bool saveFailed = false)
        {
            SetSaveDentalChartDialogOpen(false);
            AppHelper.HideLoader();
            if (saveFailed)
            {
                RemoveProperty(DentalChartSaveInitiated);
            }
        }

        /// <summary>
        /// A dental chart save has completed: the save-under-way flag is cleared and the saving
        /// dialog stays open only when keepOpen.
        /// </summary>
        protected void ShowCompletedDentalChartDialogMessage(bool keepOpen)
        {
            RemoveProperty(DentalChartSaveInitiated);
            SetSaveDentalChartDialogOpen(keepOpen);
        }

        private static void SetSaveDentalChartDialogOpen(bool open)
        {
            var window = Application.Current != null ? Application.Current.MainWindow : null;
            var dialog = window != null ? window.FindName("dlgSaveDentalChart") as System.Windows.Controls.Primitives.Popup : null;
            if (dialog != null)
            {
                dialog.IsOpen = open;
            }
        }

        #endregion

        #region Background work

        /// <summary>
        /// Runs doWork on the worker thread, then doWorkCompleted at least 200 ms later on the UI
        /// dispatcher (the BaseWindow pattern). An exception in either shows "Your request could
        /// not be processed", clears the cursor and runs onError on the UI dispatcher, and is
        /// logged; the completed action still runs after a failed doWork. With both actions null
        /// nothing runs.
        /// </summary>
        protected void DoGenericWork(Action doWork, Action doWorkCompleted, Action onError = null)
        {
            if (doWork == null && doWorkCompleted == null)
            {
                return;
            }
            var worker = new BackgroundWorker();
            worker.DoWork += (o, args) =>
            {
                if (doWork != null)
                {
                    Run(doWork, onError);
                }
            };
            worker.RunWorkerCompleted += (o, args) =>
            {
                if (doWorkCompleted != null)
                {
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        Thread.Sleep(200);
                        Dispatcher.Invoke(() => Run(doWorkCompleted, onError));
                    });
                }
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs an action on the UI dispatcher with the DoGenericWork error handling; with
        /// hideLoader the busy cursor is taken away afterwards, whether or not it failed.
        /// </summary>
        protected void ExecuteAction(Action action, bool hideLoader)
        {
            if (action == null)
            {
                return;
            }
            Dispatcher.Invoke(() =>
            {
                Run(action, OnError);
                if (hideLoader)
                {
                    HideChildFormLoader();
                }
            });
        }

        private void Run(Action action, Action onError)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(() =>
                {
                    CommonResource.DisplayMessage("Your request could not be processed. Please try again.");
                    Mouse.OverrideCursor = null;
                    onError?.Invoke();
                });
                try
                {
                    CommonResource.LogException(ex);
                }
                catch
                {
                    // Logging is best effort: a failed log must not hide the first error.
                }
            }
        }

        /// <summary>
        /// What a failed work item does by default: the busy cursor goes away.
        /// </summary>
        protected void OnError()
        {
            HideChildFormLoader();
        }

        #endregion

        #region Application properties

        /// <summary>
        /// The application property of that key, or null when there is none.
        /// </summary>
        protected object GetProperty(string key)
        {
            return ApplicationStorage.Get(key);
        }

        /// <summary>
        /// Sets the application property of that key, adding or replacing it.
        /// </summary>
        protected void SetProperty(string key, object value)
        {
            ApplicationStorage.Set(key, value);
        }

        /// <summary>
        /// Removes the application property of that key; a missing key is ignored.
        /// </summary>
        protected void RemoveProperty(string key)
        {
            ApplicationStorage.Remove(key);
        }

        #endregion

        #region Alerts

        /// <summary>
        /// Shows the message in the EVVETIA alert (header "EVVETIA Notice" when none is given),
        /// with a Cancel button when iscancel; true when the user answers OK.
        /// </summary>
        protected bool AlertConfirm(string message, string header = "", bool iscancel = false)
        {
            Mouse.OverrideCursor = null;
            if (string.IsNullOrWhiteSpace(header))
            {
                header = "EVVETIA Notice";
            }
            if (iscancel)
            {
                var confirm = new frmAllertConfirm(header, message, true) { TopMost = false };
                return confirm.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            }
            var alert = new frmAllertConfirmFor_OK(header, message, false) { TopMost = false };
            return alert.ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Asks "Are you sure you want to delete this {name}?"; true when the user answers OK.
        /// </summary>
        protected bool ConfirmDelete(string name, bool iscancel = true)
        {
            return AlertConfirm("Are you sure you want to delete this " + name + "?", string.Empty, iscancel);
        }

        /// <summary>
        /// Asks "Do you wish to exit without saving changes{name}?" (name is appended as given, so
        /// pass it with a leading space); true when the user answers OK.
        /// </summary>
        protected bool ConfirmSaveChanged(string name, bool iscancel = false)
        {
            return AlertConfirm("Do you wish to exit without saving changes" + name + "?", string.Empty, iscancel);
        }

        /// <summary>
        /// Asks "Are you sure you want to deactivate {type} {name}?"; true when the user answers OK.
        /// </summary>
        protected bool ConfirmDeActivate(string name, string type, bool iscancel = true)
        {
            return AlertConfirm("Are you sure you want to deactivate " + type + " " + name + "?", string.Empty, iscancel);
        }

        #endregion

        #region Roles

        /// <summary>
        /// True when the screen permission gives access to all records
        /// (RoleAccessValue == RolePermission.AllRecords); a missing permission gives false.
        /// </summary>
        protected bool IsAllRole(ScreenRolePermissionModel screenPermission)
        {
            return AppHelper.IsAllRole(screenPermission);
        }

        #endregion

        #region Execution timing

        /// <summary>
        /// Starts timing a stage of an operation.
        /// </summary>
        protected void InitExecutionLogger(string stage)
        {
            _executionTimers[stage ?? string.Empty] = Stopwatch.StartNew();
        }

        /// <summary>
        /// Stops timing the stage and writes its duration to the trace; a stage never started is
        /// ignored.
        /// </summary>
        protected void EndExecutionLogger(string stage, string operation, string source)
        {
            Stopwatch timer;
            if (_executionTimers.TryGetValue(stage ?? string.Empty, out timer))
            {
                timer.Stop();
                _executionTimers.Remove(stage ?? string.Empty);
                Trace.WriteLine(string.Format("{0} - {1}: {2} ms ({3})", operation, stage, timer.ElapsedMilliseconds, source));
            }
        }

        #endregion
    }
}
