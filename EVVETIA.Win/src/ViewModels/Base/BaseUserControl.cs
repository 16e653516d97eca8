using EVVETIA.Win.BusinessLogic.Controller.Common;
using EVVETIA.Win.Helpers;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using EVVETIA.Win.ViewModels.Common;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Base
{
    /// <summary>
    /// Base for user controls; unlike BaseWindow it leaves DataContext alone so a view model can be
    /// assigned from outside.
    /// </summary>
    public class BaseUserControl : UserControl
    {
        #region variables
        BackgroundWorker worker;

        EVVETIA.Win.BusinessLogic.Controller.Common.ErrorLogger _errorLogController;
        #endregion

        #region constructor

        public static IValueConverter UniversalValueConverter
        {
            get { return new UniversalValueConverter(); }
        }

        public BaseUserControl()
        {
            NameScope.SetNameScope(this, new NameScope());
            NameScope.GetNameScope((DependencyObject)this).RegisterName("window", (object)this);
            object target = (object)this;
            System.Type type = target.GetType();
            // Calls the derived class's generated InitializeComponent through reflection, as in
            // BaseWindow.
            type.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
            _errorLogController = new ErrorLogger();
        }

        private void InitializeComponent()
        {
        }

        private void LogException(Exception ex)
        {
            // Logging is sent through DoGenericWork, so it runs on the dispatcher after the 200 ms
            // completion delay rather than at once.
            DoGenericWork(() => { }, //empty action as we are not expecting any code to run here in background
                ()  => {                    
                    try
                    {
                        _errorLogController.LogException(ex);
                    }
                    catch (Exception)
                    {
                        // a failure while logging is not logged again
                    }
                }, null);
        }

        #endregion

        #region background work
        /// <summary>
        /// Background worker
        /// </summary>
        /// <param name="doWork">what to do in background</param>
        /// <param name="doWorkCompleted">action to perform once background work completed</param>
        /// <param name="onError">on error to perform otherthan regular</param>
        protected void DoGenericWork(Action doWork, Action doWorkCompleted, Action onError = null)
        {
            // This outer catch covers only setting up and starting the worker; failures inside the
            // handlers are caught within them.
            try
            {
                worker = new BackgroundWorker();
                DoWorkEventHandler dowork = null;
                RunWorkerCompletedEventHandler doworkcompleted = null;

                if (doWork != null)
                {
                    dowork = (object o, DoWorkEventArgs args) =>
                    {
                        // doWork runs on the worker thread; only a failure is reported back on the
                        // UI thread.
                        try
                        {
                            doWork();
                        }
                        catch (Exception ex)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                CommonResource.DisplayMessage("Your request could not be processed. Please try again.");
                                Mouse.OverrideCursor = null;
                                if (onError != null)
                                {
                                    onError();
                                }
                                // LogException goes back into DoGenericWork and replaces the
                                // worker field.
                                LogException(ex);
                            });
                        }

                    };
                }
                if (doWorkCompleted != null)
                {

                    doworkcompleted = (object o, RunWorkerCompletedEventArgs args) =>
                    {
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            // Same 200 ms pause before the completion action as in BaseWindow.
                            Thread.Sleep(200);
                            Dispatcher.Invoke(() =>
                            {
                                try
                                {
                                    doWorkCompleted();
                                }
                                catch (Exception ex)
                                {
                                    CommonResource.DisplayMessage("Your request could not be processed. Please try again.");
                                    Mouse.OverrideCursor = null;
                                    if (onError != null)
                                    {
                                        onError();
                                    }
                                    LogException(ex);
                                }
                            });
                        });

                    };
                }

                if (doWork != null)
                {
                    worker.DoWork += dowork;
                }
                if (doWorkCompleted != null)
                {
                    // Add event handler for method to be run after background task is complete
                    worker.RunWorkerCompleted += doworkcompleted;
                }
                // With both actions null no worker is started.
                if (doWork != null || doWorkCompleted != null)
                {
                    // Run worker
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                CommonResource.DisplayMessage("Your request could not be processed. Please try again.");
                Mouse.OverrideCursor = null;
                if (onError != null)
                {
                    onError();
                }
                LogException(ex);
            }
        }

        #endregion
        /// <summary>
        /// Code for display loading screen
        /// </summary>
        protected void ShowLoader()
        {
            AppHelper.ShowLoader();
        }
        /// <summary>
        /// Hide loader screen
        /// </summary>
        protected void HideLoader()
        {
            AppHelper.HideLoader();
        }
        /// <summary>
        /// Code for on application error
        /// </summary>
        protected void OnError()
        {
            AppHelper.HideLoader();
        }
        /// <summary>
        /// Retrieve txtbkheight to display current height.
        /// </summary>
        /// <param name="currentHeight"></param>
        /// <returns></returns>
        protected int GetCurrentHeight(object currentHeight)
        {
            // Null, non-string or blank input gives 0.
            int _currentHeight = 0;

            var height = currentHeight as string;
            if (!string.IsNullOrWhiteSpace(height))
            {
                decimal txtHeight = 0;
                // Decimal parsing comes first so fractional text works, for example "12.7" becomes
                // 12 because ToInt32 truncates toward zero.
                if (decimal.TryParse(height, out txtHeight))
                    _currentHeight = decimal.ToInt32(txtHeight);
                else
                    _currentHeight = Convert.ToInt32(height);
            }
            return _currentHeight;
        }


        #region event handler

        /// <summary>
        /// Handles the KeyDown event for the TileView
        /// Enables Home, End, Up and Down key tile selections
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TileView_KeyDown(object sender, KeyEventArgs e)
        {
            // Handlers are public so XAML in derived views can wire them up; a sender that is not
            // a RadTileView is ignored.
            RadTileView _tileView = sender as RadTileView;

            if (_tileView != null)
            {
                // track keyboard keys we want to process -->CTRL+Home, CTRL+End, UpArrow and DownArrow
                e.Handled = (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) && Keyboard.IsKeyDown(Key.Home)
                         || (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) && Keyboard.IsKeyDown(Key.End)
                         || e.Key == Key.Up || e.Key == Key.Down;

                // if key we want to process, drill down and change selection
                if (e.Handled)
                {
                    // Selection only changes when the tile view has a ScrollViewer in its visual
                    // tree.
                    ScrollViewer _scroller = VisualTreeUtilities.GetVisualChild<ScrollViewer>(_tileView);
                    if (_scroller != null)
                    {
                        // determine if process HOME or END keys
                        int index = -1;

                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            if (Keyboard.IsKeyDown(Key.Home))
                                index = 0;
                        }
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            // An empty list gives -1 here, which the index check below skips.
                            if (Keyboard.IsKeyDown(Key.End))
                                index = _tileView.Items.Count - 1;
                        }

                        // Up and Down are marked handled but keep index -1, so they only stop
                        // default handling and never move the selection.
                        if (index >= 0)
                        {
                            _tileView.SelectedIndex = index;
                            // Raises SelectedEvent by hand so listeners react to the keyboard
                            // selection.
                            _tileView.RaiseEvent(new RoutedEventArgs(RadTileView.SelectedEvent, _tileView));
                            _tileView.Focus();
                        }
                    }
                }
                else
                {
                    // Keys that are not handled still give the tile view focus.
                    _tileView.Focus();
                }
            }
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event for the TileView 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TileView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it bubbling to parent controls.
            e.Handled = true;

            RadTileView _tileView = sender as RadTileView;

            if (_tileView != null)
            {
                _tileView.Focus();
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event for the TileView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TileView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;

            RadTileView _tileView = sender as RadTileView;

            if (_tileView != null)
            {
                _tileView.Focus();
            }
        }
        
        #endregion
    }
}
