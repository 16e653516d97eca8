/*
 * Code-behind for a data-analysis filter panel. It attaches a DataAnalysisViewModel as data
 * context, sets the two date pickers to the user's date format, and uses each filter button's
 * IsDefault flag as an on/off marker. Species and sex buttons toggle on their own and clear their
 * group's "All" button, while each "All" button clears the rest of its group. The age checkbox
 * hides or shows the year and month range pickers, and the summary grid can be exported to a
 * spreadsheet.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Chart;
using EVVETIA.Win.ViewModels.Base.Interface;
using System.Windows.Controls;
using System.Windows;
using Telerik.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using EVVETIA.Win.Helpers;
using Telerik.Windows.Controls.GridView;
using System.Globalization;
using System.Windows.Interop;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for _DataAnalysis.xaml
    /// </summary>
    public partial class _DataAnalysis : BaseUserControl, IGenericView
    {
        public string pDateFormat = string.Empty;

        UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public _DataAnalysis()
        {
            this.InitializeComponent();
            // The view model is created first and then given this control as its View, so it can
            // call back into the IGenericView members below.
            this.DataContext = new DataAnalysisViewModel();
            (this.DataContext as DataAnalysisViewModel).View = this;
           
            // The "UserSetting" application property must be set before this control is built;
            // otherwise the as-cast yields null and reading DateFormat throws.
            string format = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            // Each picker gets its own new en-US culture, which is writable, so overriding
            // ShortDatePattern affects only that picker; a null user format falls back to the
            // fixed pattern.
            txtStartDate.Culture = new System.Globalization.CultureInfo("en-US");
            txtStartDate.Culture.DateTimeFormat.ShortDatePattern = format == null ? "MM-dd-yyy" : format;
            txtEndDate.Culture = new System.Globalization.CultureInfo("en-US");
            txtEndDate.Culture.DateTimeFormat.ShortDatePattern = format == null ? "MM-dd-yyy" : format;

            // Starts in the same layout as the checked branch of chkAge_Click: "All" with every
            // range picker hidden.
            lblStartDate.Content = "All";
            rcbStartYears.Visibility = Visibility.Collapsed;
            rcbStartMonths.Visibility = Visibility.Collapsed;
            lblEndDate.Visibility = Visibility.Collapsed;
            rcbEndYears.Visibility = Visibility.Collapsed;
            rcbEndMonths.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The ShowMessage Method
        /// </summary>
        /// <param name="message">The message<see cref="string"/></param>
        public void ShowMessage(string message)
        {
        }


        public void Display(object context)
        {
        }

        /// <summary>
        /// IsDefault marks a filter as selected, and a click flips it. Canine and feline can both
        /// be on, and turning either on or off always clears All.
        /// </summary>
        private void btnCanine_Click(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).IsDefault)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            btnAll.IsDefault = false;
        }
        private void btnFeline_Click(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).IsDefault)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            btnAll.IsDefault = false;
        }
        /// <summary>
        /// Selecting All clears both species. For example, Canine on and then All pressed gives All
        /// on and Canine and Feline off; pressing All again leaves no species button set.
        /// </summary>
        private void btnAll_Click(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).IsDefault)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            btnCanine.IsDefault = false;
            btnFeline.IsDefault = false;
        }
        
        /// <summary>
        /// Marking every key as handled in the tunnelling preview stage means the date boxes accept
        /// no typed text, so a date can only be picked.
        /// </summary>
        private void txtDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
        private void btnMale_Click(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).IsDefault)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            btnAllSex.IsDefault = false;
        }
        private void btnMaleNeutered_Click(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).IsDefault)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            btnAllSex.IsDefault = false;
        }
        private void btnFemale_Click(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).IsDefault)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            btnAllSex.IsDefault = false;
        }

        private void btnFemaleSpayed_Click(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).IsDefault)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            btnAllSex.IsDefault = false;
        }

        /// <summary>
        /// The four sex buttons are cleared before this button toggles. Because the sender is not
        /// among them, the result is the same either way: All ends up alone or with nothing set.
        /// </summary>
        private void btnAllSex_Click(object sender, RoutedEventArgs e)
        {
            btnMale.IsDefault = false;
            btnFemale.IsDefault = false;
            btnMaleNeutered.IsDefault = false;
            btnFemaleSpayed.IsDefault = false;
            if (((Button)sender).IsDefault)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
        }

        private void chkAge_Click(object sender, RoutedEventArgs e)
        {
            // An unset (null) checkbox counts as unchecked here, so the range pickers are shown.
            if(chkAge.IsChecked.GetValueOrDefault())
            {
                lblStartDate.Content = "All";
                rcbStartYears.Visibility = Visibility.Collapsed;
                rcbStartMonths.Visibility = Visibility.Collapsed;
                lblEndDate.Visibility = Visibility.Collapsed;
                rcbEndYears.Visibility = Visibility.Collapsed;
                rcbEndMonths.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Unchecked shows the From year/month and To pickers so an age range can be
                // chosen.
                lblStartDate.Content = "All     From:";
                rcbStartYears.Visibility = Visibility.Visible;
                rcbStartMonths.Visibility = Visibility.Visible;
                lblEndDate.Visibility = Visibility.Visible;
                rcbEndYears.Visibility = Visibility.Visible;
                rcbEndMonths.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Writes the summary shown to an .xlsx file the user chooses, as the other screens'
        /// exports do.
        /// </summary>
        private void btnExporttoExcel_Click(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog
            {
                DefaultExt = "xlsx",
                Filter = "Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*",
                FilterIndex = 1,
                FileName = "DataAnalysis"
            };
            // ShowDialog returns a nullable bool, and only an explicit true, not a cancel, goes on
            // to export.
            if (saveFileDialog.ShowDialog() == true)
            {
                // A file that cannot be opened, as when another program holds it, is reported.
                try
                {
                    // The using block disposes the stream even if the export throws, so the file
                    // is not left open.
                    using (System.IO.Stream stream = saveFileDialog.OpenFile())
                    {
                        // Exports the grid with its column headers, and column widths fitted to
                        // their content.
                        rgvDataAnalysisSummary.ExportToXlsx(stream, new GridViewDocumentExportOptions { ShowColumnHeaders = true, AutoFitColumnsWidth = true });
                    }
                }
                catch (System.IO.IOException)
                {
                    // Only IOException is caught, so any other export failure propagates to the
                    // caller.
                    EVVETIA.Win.ViewModels.Common.CommonResource.DisplayMessage("The file cannot be accessed because it is being used by another process.");
                }
            }
        }

        /// <summary>
        /// RequestBringIntoView bubbles up from elements inside the grid; handling it here keeps
        /// enclosing scroll viewers from jumping to them.
        /// </summary>
        private void rgvMedicalHistory_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }
    }
}
