/*
 * A role-permission editing control that sizes its permission grid from a height stored in the
 * application-wide properties and keeps the grid and its six columns in step with width changes.
 * The constructor creates the view model, shows the save button only if the current user may add
 * or edit on this screen, and subscribes two size handlers, one for width and one for height.
 * Choosing a role hides the grid, shows a wait cursor and busy indicator, and runs a background
 * worker whose progress feeds the popup's progress bar. When the worker completes, the grid and
 * buttons return and the cursor saved by WaitCursor is restored. Choosing an access level in a
 * grid row enables or locks that row's checkboxes and delete button.
 */
namespace EVVETIA.Win.Views.Partial
{
    using EVVETIA.Objects.Models;
    using EVVETIA.Objects.Models.Admin;
    using EVVETIA.Win.Classes;
    using EVVETIA.Win.Helpers;
    using EVVETIA.Win.Models;
    using EVVETIA.Win.ViewModels;
    using EVVETIA.Win.ViewModels.Base.Interface;
    using EVVETIA.Win.ViewModels.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for _RolePermissions.xaml
    /// </summary>
    public partial class _RolePermissions : IGenericView
    {
        #region MemberVariables

        /// <summary>
        /// Read once when the control is created; the constructor uses it to look up this screen's
        /// permission entry.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        public string currentWidth;
        public string currentHeight;
        public string heig;
        /// <summary>
        /// Replaced with a fresh popup each time a load completes, so every load closes one popup
        /// and leaves a new one ready for the next.
        /// </summary>
        Popup pop = new Popup();

        #endregion MemberVariable

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public _RolePermissions()
        {
            this.InitializeComponent();
            ScreenRolePermissionModel ScreenPermission = new ScreenRolePermissionModel();

            DataContext = new RolePermissionViewModel(ScreenPermission);
            // The user's permission list must contain an entry whose screen name is
            // "_RolePermissions". Find returns null otherwise, and reading AddRecord then throws.
            // Save is shown if either the add or the edit right grants it.
            btnSave.Visibility = CommonMethod.IsShow(this.currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_RolePermissions").AddRecord);
            if (btnSave.Visibility != Visibility.Visible)
            {
                btnSave.Visibility = CommonMethod.IsShow(this.currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_RolePermissions").EditRecord);
            }
            (DataContext as RolePermissionViewModel).View = this;
            // This handler keeps the grid width and column widths in step with the control's
            // width; the second handler subscribed below handles height.
            SizeChanged += OnWindowSizeChanged;
            if (Application.Current.Properties["currentHeight"] != null)
            {
                // 385 pixels of the stored height are kept for the rest of the layout; for
                // example, a stored height of 1000 gives a grid 615 high.
                rgvRolePermission.Height = (GetCurrentHeight(Application.Current.Properties["currentHeight"])) - 385;
            }
            else
            {
                // With no stored height, the primary screen's working area is used instead; a
                // 1040-pixel working area gives a grid 655 high.
                double h = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 385;
                rgvRolePermission.Height = h;
            }
            this.SizeChanged += OnWindowSizeChanged1;
        }
        #endregion Constructors

        #region Method
        /// <summary>
        /// Reapplies the stored height minus 385 and ignores the event's own sizes; nothing changes
        /// when no height has been stored.
        /// </summary>
        protected void OnWindowSizeChanged1(object sender, SizeChangedEventArgs e)
        {
            if (Application.Current.Properties["currentHeight"] != null)
            {
                rgvRolePermission.Height = (GetCurrentHeight(Application.Current.Properties["currentHeight"])) - 385;
            }
        }
        private void Windowresize1(SizeChangedEventArgs e)
        {
            if (e.PreviousSize.Height != 0)
            {
                if (e.HeightChanged == true)
                {
                    double a = e.NewSize.Height - e.PreviousSize.Height;
                    if ((rgvRolePermission.Width + a) > 0)
                    {
                        rgvRolePermission.Height = rgvRolePermission.Width + a;
                    }
                    currentHeight = e.NewSize.Height.ToString();
                    Application.Current.Properties.Remove("currentHeight");
                    Application.Current.Properties.Add("currentHeight", currentHeight);
                }
            }
            else
            {
                double b = e.NewSize.Height - 50;
                if (b > 0)
                {
                    rgvRolePermission.Height = b;
                }
                currentHeight = e.NewSize.Height.ToString();
                Application.Current.Properties.Remove("currentHeight");
                Application.Current.Properties.Add("currentHeight", currentHeight);
            }
        }
        /// <summary>
        /// For layout updated event.
        /// </summary>       
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated is raised after every layout pass, so this reapplies the same stored
            // height many times and keeps the grid height fixed against later layout changes.
            if (Application.Current.Properties["currentHeight"] != null)
            {
                rgvRolePermission.Height = (GetCurrentHeight(Application.Current.Properties["currentHeight"])) - 385;
            }
        }

        /// <summary>
        /// For display.
        /// </summary>
        /// <param name="context">The Context.</param>
        public void Display(object context)
        {
        }

        /// <summary>
        /// For showing the message.
        /// </summary>
        /// <param name="message">The Message.</param>
        public void ShowMessage(string message)
        {
        }

        /// <summary>
        /// Window Loaded event.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        protected void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Windowresize(e);
        }

        private void Windowresize(SizeChangedEventArgs e)
        {
            // A previous width of zero marks the first sizing of the control. In that case the
            // grid is sized from the new width; after that, the grid only grows or shrinks by the
            // change in width.
            if (e.PreviousSize.Width != 0)
            {
                if (e.WidthChanged == true)
                {
                    // The change in control width is applied to the grid. For example, with a
                    // 1200-wide grid and a resize from 1250 to 1350, a is 100, the grid becomes
                    // 1300 wide and each column (1300-100)/6 ≈ 200.
                    double a = e.NewSize.Width - e.PreviousSize.Width;
                    if ((rgvRolePermission.Width + a) > 0)
                    {
                        rgvRolePermission.Width = rgvRolePermission.Width + a;
                        // The six columns share the grid width after 100 pixels are set aside, and
                        // the same split is repeated in the first-sizing branch below.
                        colScreenName.Width = (rgvRolePermission.Width - 100) / 6;
                        colAdd.Width = (rgvRolePermission.Width - 100) / 6;
                        colEdit.Width = (rgvRolePermission.Width - 100) / 6;
                        colView.Width = (rgvRolePermission.Width - 100) / 6;
                        colDelete.Width = (rgvRolePermission.Width - 100) / 6;
                        colRoleAccess.Width = (rgvRolePermission.Width - 100) / 6;
                    }

                    currentWidth = e.NewSize.Width.ToString();
                    // Application properties reject Add for a key that already exists, so the old
                    // value is removed first. Remove does nothing if the key is absent.
                    Application.Current.Properties.Remove("currentWidth");
                    Application.Current.Properties.Add("currentWidth", currentWidth);
                }

            }
            else
            {
                // On first sizing the grid is 50 pixels narrower than the control; for example,
                // 1250 gives a 1200-wide grid and columns of about 183.3 each.
                double b = e.NewSize.Width - 50;
                if (b > 0)
                {
                    rgvRolePermission.Width = b;
                    colScreenName.Width = (rgvRolePermission.Width - 100) / 6;
                    colAdd.Width = (rgvRolePermission.Width - 100) / 6;
                    colEdit.Width = (rgvRolePermission.Width - 100) / 6;
                    colView.Width = (rgvRolePermission.Width - 100) / 6;
                    colDelete.Width = (rgvRolePermission.Width - 100) / 6;
                    colRoleAccess.Width = (rgvRolePermission.Width - 100) / 6;
                }
                currentWidth = e.NewSize.Width.ToString();
                Application.Current.Properties.Remove("currentWidth");
                Application.Current.Properties.Add("currentWidth", currentWidth);
            }
        }

        /// <summary>
        /// Selection change event for Role Acess radcombobox.
        /// </summary>
        private void rcbRoleAccess_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Without a connection the grid, the button section and save are all shut off, so no
            // change can be made offline.
            if (!(AppNetworkListUser.IsInternetAvailable()))
            {
                CommonResource.NoInternetConnection();
                rgvRolePermission.Visibility = Visibility.Collapsed;
                wrpButtonSection.Visibility = Visibility.Collapsed;
                btnSave.IsEnabled = false;
            }
            else
            {
                // Finds the grid row holding the combo box that raised the event, then that row's
                // checkboxes, screen-name label and delete button.
                if (e.OriginalSource is UIElement element)
                {
                    if (element.ParentOfType<GridViewRow>() is GridViewRow currentRow)
                    {
                        List<CheckBox> results = currentRow.ChildrenOfType<CheckBox>().ToList();
                        Telerik.Windows.Controls.Label LblPracticeName = currentRow.ChildrenOfType<Telerik.Windows.Controls.Label>().Where(c => c.Name == "lblScreenName").FirstOrDefault();
                        RadButton btnDelete = currentRow.ChildrenOfType<RadButton>().Where(c => c.Name == "btnDelete").FirstOrDefault();
                        foreach (CheckBox item in results)
                        {
                            if (e.AddedItems.Count > 0)
                            {
                                // The first newly selected item is read as a CommonIdModel. An ID
                                // of 0 clears and locks every checkbox in the row and disables its
                                // delete button.
                                if (((CommonIdModel)((object[])(e.AddedItems))[0]).ID == 0)
                                {
                                    item.IsChecked = false;
                                    item.IsEnabled = false;
                                    btnDelete.IsEnabled = false;
                                }
                                else
                                {
                                    // For role values "2" and "128" every row is unlocked. For any
                                    // other role, the "Practice Users" row stays locked and all
                                    // other rows are unlocked.
                                    if (rcbRoleName.SelectedValue.ToString() != "2" && rcbRoleName.SelectedValue.ToString() != "128")
                                    {
                                        
                                        if (LblPracticeName.Content.ToString() != "Practice Users")
                                        {
                                            item.IsEnabled = true;
                                            btnDelete.IsEnabled = true;
                                        }
                                        else
                                        {
                                            item.IsEnabled = false;
                                            btnDelete.IsEnabled = false;
                                        }
                                    }
                                    else
                                    {
                                        item.IsEnabled = true;
                                        btnDelete.IsEnabled = true;
                                    }
                                    // For any non-zero access level the View box is forced on and
                                    // locked, even after the unlocking above.
                                    if (item.Name == "chkView")
                                    {
                                        item.IsChecked = true;
                                        item.IsEnabled = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To report load progress asynchronously.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the iteration count; the role-selection handler passes 800.
            int poll = (int)e.Argument;
            int reportPointCount = 0;
            for (int i = 0; i < poll; i++) // report every 42th item
            {
                // The percentage is the share of iterations done so far; for example, i = 400 of
                // 800 gives 50.
                int ProgressPercentage = Convert.ToInt32(((double)i / poll) * 100);
                // Only iterations where i is a multiple of 42 pass i as user state and are
                // counted. For 800 iterations that is i = 0, 42, …, 798, which is 20 points, and
                // that count becomes the result.
                if (i % 42 == 0)
                {
                    reportPointCount++;
                    (sender as BackgroundWorker).ReportProgress(ProgressPercentage, (object)i);
                }
                else
                {
                    (sender as BackgroundWorker).ReportProgress(ProgressPercentage);
                }
                // The sleep sets the pace of the progress bar, so 800 iterations take at least 800
                // milliseconds.
                Thread.Sleep(1);
            }
            e.Result = reportPointCount;
        }

        /// <summary>
        /// To restore the view when data load completed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Because the worker was started on the UI thread, this runs there and can touch
            // controls directly. It undoes every step of the role-selection handler, including the
            // wait cursor.
            pop.Close();
            pop = new Popup();
            rgvRolePermission.Visibility = Visibility.Visible;
            wrpButtonSection.Visibility = Visibility.Visible;
            {
                MainPanel.IsEnabled = true;
                RadBusyIndicator.IsBusy = false;
                Dispose();
            }
        }

        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Progress events also arrive on the UI thread, so the popup's progress bar can be set
            // here without a dispatcher.
            pop.prgTest.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// To show data load progress bar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rcbRoleName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(AppNetworkListUser.IsInternetAvailable()))
            {
                rgvRolePermission.Visibility = Visibility.Collapsed;
                wrpButtonSection.Visibility = Visibility.Collapsed;
                btnSave.IsEnabled = false;
            }
            else
            {
                btnSave.IsEnabled = true;
                // Must come before the worker starts, because the completion handler calls Dispose
                // to put back the cursor saved here.
                WaitCursor();
                MainPanel.IsEnabled = false;
                RadBusyIndicator.IsBusy = true;
                rgvRolePermission.Visibility = Visibility.Collapsed;
                wrpButtonSection.Visibility = Visibility.Collapsed;
                // WorkerReportsProgress must be true or ReportProgress in worker_DoWork throws
                // InvalidOperationException.
                BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                worker.RunWorkerAsync(800);
            }
        }

        #endregion
        /// <summary>
        /// Holds the override cursor that was active before WaitCursor, so Dispose can restore it.
        /// </summary>
        private Cursor _previousCursor;

        public void WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Only restores the saved cursor; the worker's completion handler calls it after a load.
        /// </summary>
        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }
    }
}
