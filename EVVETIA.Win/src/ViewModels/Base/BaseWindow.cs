/*
 * Provides a window base class and a general value converter. The window runs given actions off
 * the UI thread and then runs a completion action back on it, showing a standard message and
 * calling an optional error action when either one fails. Construction gives every derived window
 * its own name scope and makes the window its own binding source. The converter turns a bound
 * value into whatever type the binding asks for and falls back to the input when it cannot.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using EVVETIA.Win.BusinessLogic.Controller.Common;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Common;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Base
{
    public class BaseWindow : Window
    {
        #region variables
        BackgroundWorker worker;

        EVVETIA.Win.BusinessLogic.Controller.Common.ErrorLogger _errorLogController;
        #endregion

        #region constructor

        /// <summary>
        /// Each read creates a new converter, so markup that uses this property gets a fresh
        /// instance every time.
        /// </summary>
        public static IValueConverter UniversalValueConverter
        {
            get { return new UniversalValueConverter(); }
        }

        public BaseWindow()
        {
            NameScope.SetNameScope(this, new NameScope());
            // Registers the window under the name "window" in its own scope, so markup inside it
            // can reach the window by that element name.
            NameScope.GetNameScope((DependencyObject)this).RegisterName("window", (object)this);
            object target = (object)this;
            System.Type type = target.GetType();
            // Looks up InitializeComponent on the runtime type rather than on BaseWindow, so a
            // derived window's own component setup runs from here, before the DataContext below is
            // set.
            type.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
            // Bindings that name no source resolve against the window's own properties.
            this.DataContext = this;
            _errorLogController = new ErrorLogger();
        }

        private void InitializeComponent()
        {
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
            // The field points only at the most recent worker; an earlier worker keeps running
            // because its handlers capture their own local actions.
            worker = new BackgroundWorker();
            DoWorkEventHandler dowork = null;
            RunWorkerCompletedEventHandler doworkcompleted = null;

            if (doWork != null)
            {
                dowork = (object o, DoWorkEventArgs args) =>
                {
                    // doWork runs on the worker thread, so the UI stays free while it runs; only a
                    // failure is reported back on the UI thread.
                    try
                    {
                        doWork();
                    }
                    catch
                    {
                        // Invoke blocks the worker thread until the UI thread has shown the
                        // message and run onError. The exception is not rethrown, so the completed
                        // event still fires and doWorkCompleted still runs after a failure.
                        Dispatcher.Invoke(() =>
                        {
                            CommonResource.DisplayMessage("Your request could not be processed. Please try again.");
                            Mouse.OverrideCursor = null;
                            if (onError != null)
                            {
                                onError();
                            }
                        });
                    }

                };
            }
            if (doWorkCompleted != null)
            {

                doworkcompleted = (object o, RunWorkerCompletedEventArgs args) =>
                {
                    // The completion action runs 200 ms after the worker finishes, then on the UI
                    // thread through the dispatcher, where its own failures get the same message
                    // and onError.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        Thread.Sleep(200);
                        Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                doWorkCompleted();
                            }
                            catch
                            {
                                CommonResource.DisplayMessage("Your request could not be processed. Please try again.");
                                Mouse.OverrideCursor = null;
                                if (onError != null)
                                {
                                    onError();
                                }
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
            // With only doWorkCompleted given, the worker starts with no DoWork handler and simply
            // raises completion; with both actions null nothing runs.
            if (doWork != null || doWorkCompleted != null)
            {
                // Run worker
                worker.RunWorkerAsync();
            }
        }

        #endregion
        /// <summary>
        /// Code for on application error
        /// </summary>
        protected void OnError()
        {
            AppHelper.HideLoader();
        }
    }

    /// <summary>
    /// Value converter class
    /// </summary>
    public class UniversalValueConverter : IValueConverter
    {
        /// <summary>
        /// Convert value in different types
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, "12" bound to an int target: Int32Converter accepts strings, so it
            // returns 12.
            var converter = TypeDescriptor.GetConverter(targetType);
            try
            {
                if (converter.CanConvertFrom(value.GetType()))
                    return converter.ConvertFrom(value);
                // A type the converter cannot take is tried as its text: the int 5 bound to a
                // string target becomes "5".
                return converter.ConvertFrom(value.ToString());
            }
            catch (Exception)
            {
                // A failed conversion, such as "abc" to int, hands back the original value. A null
                // value throws on GetType and so also returns null.
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way; a two-way binding through it throws when the target pushes
            // a value back.
            throw new NotSupportedException();
        }
    }
}
