using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the occlusal dental chart screen (_EditOcclusalDentalChart). Once the view is
    /// loaded it is shown the chart handed to the screen (AppHelper.SetFormData; without one the
    /// view reads the medical history record) with its occlusal image downloaded; Save sends the
    /// chart's occlusal image, as edited in Paint, to the server.
    /// </summary>
    public class EditOcclusalDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// File name of a chart's occlusal image, in the chart's folder.
        /// </summary>
        public const string OcclusalFileName = "Occlusal.Jpeg";

        private DelegateCommand _saveCommand;

        public EditOcclusalDentalChartViewModel()
        {
        }

        /// <summary>
        /// The view this view model drives. Setting it also has the view display the chart once it
        /// is loaded.
        /// </summary>
        public new dynamic View
        {
            get { return base.View; }
            set
            {
                base.View = value;
                FrameworkElement element = value as FrameworkElement;
                if (element != null)
                {
                    // Displayed once, when the view is first loaded.
                    RoutedEventHandler onLoaded = null;
                    onLoaded = (s, e) =>
                    {
                        element.Loaded -= onLoaded;
                        ViewLoaded();
                    };
                    element.Loaded += onLoaded;
                }
            }
        }

        /// <summary>
        /// Sends the edited occlusal image to the server.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get { return _saveCommand ?? (_saveCommand = new DelegateCommand(Save)); }
        }

        /// <summary>
        /// Downloads the chart's occlusal image (its note's "Occlusal.Jpeg") into the chart's
        /// folder, replacing the one there; the path of the image in that folder.
        /// </summary>
        public string DownloadImage(Guid chartID)
        {
            dynamic parameters = new ExpandoObject();
            parameters.id = chartID;
            DentalChart chart = APIHelper<DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.ApiCare, parameters);
            if (chart == null)
            {
                return null;
            }
            if (chart.NotesDetail != null && chart.NotesDetail.FileDetails != null)
            {
                List<Guid> fileIds = chart.NotesDetail.FileDetails.Where(f => f.FileName == OcclusalFileName).Select(f => f.ID).Take(1).ToList();
                CommonResource.DownloadFiles(fileIds, ChartType.Occlusal.ToString(), chart.PatientID.ToString(), chartID.ToString(), false, true);
            }
            return CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), chart.PatientID.ToString(), OcclusalFileName, ChartType.Occlusal.ToString(), chartID.ToString());
        }

        /// <summary>
        /// Sends the image as the occlusal image of the chart (SAVE_OCCLUSAL_FILE); the service's
        /// answer, null when it gives none.
        /// </summary>
        public List<FileResultProxy> SaveImage(string imageFile, string chartId)
        {
            var file = new FileProxy
            {
                ID = new Guid(chartId),
                FileName = OcclusalFileName,
                Path = imageFile,
                Type = Path.GetExtension(imageFile),
                ContentLength = (int)new FileInfo(imageFile).Length,
                ModifiedBy = currentUser.CurrentUser.ID,
                ModifiedDate = DateTime.Now,
            };
            return APIHelper<List<FileResultProxy>>.PostFilesAsync(ServiceRouteData.App.Chart.SAVE_OCCLUSAL_FILE, new List<FileProxy> { file }, SourceIdenfifier.App);
        }

        private void ViewLoaded()
        {
            if (base.View != null)
            {
                base.View.Display(AppHelper.GetFormData());
            }
        }

        private void Save()
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            dynamic view = base.View;
            if (view == null)
            {
                return;
            }
            string chartId = view.txtChartID.Text;
            string patientId = view.txtPatientID.Text;
            if (string.IsNullOrEmpty(chartId) || string.IsNullOrEmpty(patientId))
            {
                return;
            }

            string imageFile = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), patientId, OcclusalFileName, ChartType.Occlusal.ToString(), chartId);
            if (!File.Exists(imageFile))
            {
                AlertConfirm("The occlusal dental chart image was not found.");
                return;
            }

            ShowChildFormLoader();
            List<FileResultProxy> result = SaveImage(imageFile, chartId);
            HideChildFormLoader();
            if (result == null)
            {
                AlertConfirm("Your request could not be processed. Please try again.");
                return;
            }

            // The chart is saved: leaving the screen no longer asks about unsaved changes.
            RemoveProperty("IsSaveChanged");
            SetProperty("IsSaveChanged", false);
            AlertConfirm("The occlusal dental chart has been saved.");
        }
    }
}
