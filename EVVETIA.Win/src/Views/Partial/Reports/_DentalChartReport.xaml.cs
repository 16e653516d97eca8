/*
 * Hosts the dental chart report as a WPF user control: construction builds the XAML tree, wraps a
 * dental chart data model in a report view model used as DataContext, then gives that view model a
 * reference back to this control. The field initializers, including the user settings reads, run
 * before the constructor body.
 */
using Microsoft.Reporting.WinForms;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models.Chart;
using EVVETIA.Win.ReportModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Reports;
using System.Windows;
using System.Windows.Controls;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Properties;

namespace EVVETIA.Win.Views.Partial.Reports
{
    /// <summary>
    /// Interaction logic for _DentalChartReport.xaml
    /// </summary>
    public partial class _DentalChartReport : UserControl, IGenericView
    {
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        bool IsCrownHeightRow = false;
        bool IsWorstPDScoreRow = false;
        bool IsRADtakenRow = false;
        public string pHistoryNotes = string.Empty;
        public string pPiandCIValue = string.Empty;
        public string pDentalChartSettingsValue = string.Empty;

        /// <summary>
        /// The as cast yields null if the UserSetting property is missing or another type, so
        /// reading the flag would throw during construction.
        /// </summary>
        private bool IsDentalChartSettings = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsDentalChartSettings;
        private string CrownHeightText = string.Empty;
        private string WorstPDScoreText = string.Empty;
        public _DentalChartReport()
        {
            InitializeComponent();
            IDentalChartRpt objVM = new DentalChartModels();
            // The back-reference set next casts DataContext to this view model type, so it must be
            // assigned here first.
            this.DataContext = new DentalChartReportViewModel(objVM);
            
            (DataContext as DentalChartReportViewModel).View = this;
            
        }

        public void ShowMessage(string message)
        {
        }
               
    }
}
