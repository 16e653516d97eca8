/*
 * Shows an image file in a WPF control and tells its view model which screen opened it. The
 * constructor creates a ViewFileViewModel bound to this control, then runs the view model's
 * LoadedCommand once the control is loaded. Display takes a ViewFileEventArgs, loads its File into
 * imgFile and uses its Sender name to size the image and choose the view model's SourceViewModel.
 */
using EVVETIA.Win.ViewModels.Base.Args;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace EVVETIA.Win.Views.Partial.Common
{
    /// <summary>
    /// Interaction logic for _viewfile.xaml
    /// </summary>
    public partial class _ViewFile : UserControl, IGenericView
    {
        public _ViewFile()
        {
            InitializeComponent();
            // The view model gets this control through its constructor and again through View on
            // the next line; that line's cast relies on DataContext being set here first.
            this.DataContext = new ViewFileViewModel(this);
            (this.DataContext as ViewFileViewModel).View = this;
            // Once shown, the view model hands it the file it was opened with (the form data).
            Loaded += (sender, e) => (DataContext as ViewFileViewModel).LoadedCommand.Execute(null);
        }

        public void ShowMessage(string message)
        {
            
        }
        public void Display(object context)
        {
            // The default 700 by 500 size is set before the arguments are checked, so each call
            // clears a larger size left by an earlier sender; the cases below override it.
            imgFile.Width = 700;
            imgFile.Height = 500;
            // A null context, or one of another type, makes args null, so only the size reset
            // happens.
            var args = context as ViewFileEventArgs;
            if(args != null)
            {
                var _fileName = args.File;
                // A null or empty File leaves the current image in place, but the sender is still
                // handled.
                if (!String.IsNullOrEmpty(_fileName))
                {
                    // A full path (a patient's file downloaded to disk) is shown from disk. Any
                    // other name is appended straight after "component", so it must start with
                    // "/", e.g. "/Images/a.png" gives "/EVVETIA.Win;component/Images/a.png".
                    Uri uri = System.IO.Path.IsPathRooted(_fileName) && System.IO.File.Exists(_fileName)
                        ? new Uri(_fileName, UriKind.Absolute)
                        : new Uri($"/EVVETIA.Win;component{_fileName}", UriKind.Relative);
                    imgFile.Source = new BitmapImage(uri);
                }
                var _sender = args.Sender;
                var viewmodel = DataContext as ViewFileViewModel;
                if(viewmodel != null)
                {
                    // Sender names are matched exactly and are case-sensitive. An unlisted name
                    // keeps 700 by 500 and leaves SourceViewModel unchanged, while "Recheck" keeps
                    // that size and sets a RecheckViewModel.
                    switch (_sender)
                    {
                        case "MedicalHistory":
                            viewmodel.SourceViewModel = new MedicalHistoryViewModel();
                            break;
                        case "Consultation":
                            viewmodel.SourceViewModel = new ConsultationViewModel();
                            break;
                        // This case only enlarges the image to 900 by 1000 and sets no
                        // SourceViewModel, so any earlier one stays in place.
                        case "AdmissionAndConsent":
                            imgFile.Width = 900;
                            imgFile.Height = 1000;
                            break;
                        case "Recheck":
                            viewmodel.SourceViewModel = new RecheckViewModel();
                            break;
                        case "AnestheticMonitoringChart":
                            imgFile.Width = 900;
                            imgFile.Height = 600;
                            viewmodel.SourceViewModel = new ViewModels.Chart.AnestheticMonitoringChartViewModel();
                            break;
                        case "CanineOcclusalDentalChart":
                            // The three charts from here down share the same 1000 by 800 size.
                            imgFile.Width = 1000;
                            imgFile.Height = 800;
                            viewmodel.SourceViewModel = new ViewModels.Chart.OcclusalDentalChartViewModel();
                            break;
                        case "DentalSummaryChart":
                            imgFile.Width = 1000;
                            imgFile.Height = 800;
                            viewmodel.SourceViewModel = new ViewModels.Chart.DentalSummaryChartViewModel();
                            break;
                        case "BoneSoftTissueSummaryChart":
                            imgFile.Width = 1000;
                            imgFile.Height = 800;
                            viewmodel.SourceViewModel = new ViewModels.Chart.BoneandSoftTissueSummaryChartViewModel();
                            break;
                    }
                }


            }
        }
    }
}
