using System;
using System.Windows;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Content of the "Add Bone And Soft Tissue Chart" window that the dental chart opens: the
    /// chart's client, patient, date and occlusion as the dental chart stored them (application
    /// property "adddetails"), and Close.
    /// </summary>
    public partial class _AddBoneAndSoftTissueChart : BaseUserControl
    {
        public _AddBoneAndSoftTissueChart()
        {
            InitializeComponent();
            Display(ApplicationStorage.Get("adddetails"));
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
