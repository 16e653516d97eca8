using System;
using System.Windows;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Chart;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// The bone and soft tissue chart (AddBoneandSoftTissueChartViewModel), shown in the content
    /// area and in the "Add Bone And Soft Tissue Chart" window that the dental chart opens: there
    /// the chart's client, patient, date and occlusion are the ones the dental chart stored
    /// (application property "adddetails"), the chart the one it found (BoneAndSoftTissueChartID).
    /// </summary>
    public partial class _AddBoneAndSoftTissueChart : BaseUserControl
    {
        public _AddBoneAndSoftTissueChart()
        {
            InitializeComponent();
            if (Convert.ToBoolean(ApplicationStorage.Get("IsOpenDentalChart")))
            {
                Display(ApplicationStorage.Get("adddetails"));
            }
            // The content area gives the view model; the dental chart's window gives none.
            Loaded += (s, e) =>
            {
                if (!(DataContext is AddBoneandSoftTissueChartViewModel))
                {
                    DataContext = new AddBoneandSoftTissueChartViewModel(Convert.ToString(ApplicationStorage.Get("BoneAndSoftTissueChartID")));
                }
                // Close closes the dental chart's window: in Main's content area it is not shown.
                if (Window.GetWindow(this) == Application.Current.MainWindow)
                {
                    btnClose.Visibility = Visibility.Collapsed;
                }
            };
        }

        /// <summary>
        /// Shows the details the dental chart stored (its BoneAndSoftTissueChartAddDetails); none
        /// stored leaves the labels empty.
        /// </summary>
        private void Display(object addDetails)
        {
            if (addDetails == null)
            {
                return;
            }
            dynamic details = addDetails;
            UserSetting setting = AppHelper.GetCurrentUserSetting();
            string dateFormat = setting != null && !string.IsNullOrEmpty(setting.DateFormat) ? setting.DateFormat : "MM-dd-yyyy";

            lblClient.Content = (string)details.ClientName;
            lblPatient.Content = (string)details.PatientName;
            lblDate.Content = ((DateTime)details.Date).ToString(dateFormat);
            lblOcclusion.Content = (string)details.Occlusion;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The dental chart no longer has a bone and soft tissue chart open.
            ApplicationStorage.Set("IsOpenDentalChart", false);
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
