using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial.Chart;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// The members of the dental chart view model that its other pieces call.
    /// </summary>
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// How often an open chart with autosave on is saved.
        /// </summary>
        private static readonly TimeSpan AutoSaveInterval = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Opens the chart on an empty dental chart (the screens that open it from a list or the
        /// medical history hand the chart to load through the application properties).
        /// </summary>
        public AddDentalChartViewModel()
            : this(new DentalChart())
        {
        }

        /// <summary>
        /// Opens a dental chart in the content area as medical history opens one: a saved chart by
        /// its id (its files fetched first), a new chart for Guid.Empty; autosave on, not a copy.
        /// HistoryRecordID names the chart; ChartID, which the chart reads first, is emptied as
        /// Main's Medical History does, so that no later opener finds this chart's id there. No
        /// form data of an earlier screen is handed on, as medical history hands none.
        /// </summary>
        internal static void OpenChart(Guid chartID, Guid patientID)
        {
            AppHelper.SetFormData(null);
            CommonResource.DownloadDentalChart(chartID, patientID);
            ApplicationStorage.Set("ChartID", Guid.Empty);
            if (chartID == Guid.Empty)
            {
                ApplicationStorage.Remove("HistoryRecordID");
            }
            else
            {
                ApplicationStorage.Set("HistoryRecordID", chartID);
            }
            ApplicationStorage.Set("IsCopy", false);
            ApplicationStorage.Set("pIsAutoSave", "1");
            AppHelper.SetPageHeader("Dental Chart");
            AppHelper.LoadView(new AddDentalChartViewModel());
        }

        /// <summary>
        /// Bound by the screen: runs ViewLoaded when the screen has loaded.
        /// </summary>
        public DelegateCommand LoadedCommand
        {
            get { return _loadedCommand ?? (_loadedCommand = new DelegateCommand(ViewLoaded)); }
        }

        /// <summary>
        /// Bound by the Save button.
        /// </summary>
        public DelegateCommand SaveDentalChartCommand
        {
            get { return _saveDentalChartCommand ?? (_saveDentalChartCommand = new DelegateCommand(Save_Dental_Chart)); }
        }

        /// <summary>
        /// Bound by the Apply button.
        /// </summary>
        public DelegateCommand ApplyDentalChartCommand
        {
            get { return _applyDentalChartCommand ?? (_applyDentalChartCommand = new DelegateCommand(ApplyDentalChart)); }
        }

        /// <summary>
        /// Bound by the button that opens the bone and soft tissue chart.
        /// </summary>
        public DelegateCommand ShowBoneAndSoftTissueChartCommand
        {
            get { return _showBoneAndSoftTissueChartCommand ?? (_showBoneAndSoftTissueChartCommand = new DelegateCommand(ShowBoneAndSoftTissueChart)); }
        }

        /// <summary>
        /// Bound by each tooth's column button (btn{tooth}RadPathButton), which passes itself.
        /// </summary>
        public DelegateCommand<object> HighlightColumnCommand
        {
            get { return _HighlightColumnCommand ?? (_HighlightColumnCommand = new DelegateCommand<object>(HighlightColumn, arg => true)); }
        }

        /// <summary>
        /// Bound by each tooth's Diagnosis and Procedure buttons, which pass themselves.
        /// </summary>
        public DelegateCommand<object> ShowdataCommand
        {
            get { return _ShowdataCommand ?? (_ShowdataCommand = new DelegateCommand<object>(ShowData, arg => true)); }
        }

        /// <summary>
        /// Bound by each category check box of the tooth popup, which passes itself.
        /// </summary>
        public DelegateCommand<object> ChkShowdataCommand
        {
            get { return _ChkShowdataCommand ?? (_ChkShowdataCommand = new DelegateCommand<object>(CategoryShowData, arg => true)); }
        }

        /// <summary>
        /// Bound by the tooth popup's Search button: searches by its abbreviation and medical
        /// description boxes.
        /// </summary>
        public DelegateCommand<object> SearchCommand
        {
            get { return _SearchCommand ?? (_SearchCommand = new DelegateCommand<object>(arg => SearchAbbreviatio(((_AddDentalChart)View).txtSearchAbbreviation.Text, ((_AddDentalChart)View).txtSearchMedicalDescription.Text), arg => true)); }
        }

        /// <summary>
        /// Starts autosave: every AutoSaveInterval the open chart is saved by AutoSaveDentalChart,
        /// until IsAutoSaveStop stops the timer and cancels the token.
        /// </summary>
        private void DispatcherTimer()
        {
            if (timer != null)
            {
                timer.Stop();
            }
            cts = new CancellationTokenSource();
            CancellationToken token = cts.Token;
            var autoSaveTimer = new System.Windows.Threading.DispatcherTimer { Interval = AutoSaveInterval };
            autoSaveTimer.Tick += async (s, e) =>
            {
                if (token.IsCancellationRequested)
                {
                    autoSaveTimer.Stop();
                    return;
                }
                // One save at a time: the timer waits while a save runs.
                autoSaveTimer.Stop();
                await AutoSaveDentalChart(token);
                if (!token.IsCancellationRequested)
                {
                    autoSaveTimer.Start();
                }
            };
            timer = autoSaveTimer;
            autoSaveTimer.Start();
        }

        /// <summary>
        /// Ticks the diagnoses (or procedures) of the list that the selected teeth already carry.
        /// The teeth are the one named by lblRadPathButton or, when it names none, every tooth
        /// button that is selected (IsDefault). With resetFlags the ticks are set from the teeth
        /// alone and remembered in Tempchecked; without it, entries ticked earlier stay ticked.
        /// </summary>
        private void SetIsCheckedFlag(DiagnosisProcedureType type, ref List<DiagnosisProcedureModel> list, bool resetFlags)
        {
            if (list == null)
            {
                return;
            }
            var chosen = new HashSet<Guid>();
            string suffix = type == DiagnosisProcedureType.Diagnosis ? "Diagnosis" : "Procedure";
            foreach (string tooth in SelectedTeeth())
            {
                var property = GetType().GetProperty("list" + tooth + suffix);
                if (property?.GetValue(this) is List<DentalChartDiagProcDetail> details)
                {
                    foreach (var detail in details)
                    {
                        chosen.Add(detail.DiagProcID);
                    }
                }
            }
            foreach (var item in list)
            {
                if (resetFlags)
                {
                    item.IsChecked = chosen.Contains(item.ID);
                    item.Tempchecked = item.IsChecked;
                }
                else
                {
                    item.IsChecked = item.Tempchecked || chosen.Contains(item.ID);
                }
            }
        }

        /// <summary>
        /// The numbers ("101" ... "411") of the teeth the popup works on: the tooth shown by
        /// lblRadPathButton when it holds a number, otherwise every selected tooth button.
        /// </summary>
        private List<string> SelectedTeeth()
        {
            var view = View as _AddDentalChart;
            if (view == null)
            {
                return new List<string>();
            }
            string single = Convert.ToString(view.lblRadPathButton.Content);
            if (int.TryParse(single, out _))
            {
                return new List<string> { single };
            }
            return view.pnlDentalChart.ChildrenOfType<RadPathButton>()
                       .Where(b => b.IsDefault && !b.Name.StartsWith("btn") && b.Name.Length >= 3)
                       .Select(b => b.Name.Substring(b.Name.Length - 3, 3))
                       .Distinct().ToList();
        }

        /// <summary>
        /// Records the ticked diagnoses or procedures of the popup on the tooth.
        /// </summary>
        private void CreateDiagProc(string toothid)
        {
            CreateDiagProcOld(toothid);
        }

        /// <summary>
        /// Uploads the files (full paths) to the file service; null when the service gives no
        /// answer.
        /// </summary>
        private List<FileResultProxy> UploadFiles(List<string> filePaths)
        {
            var files = filePaths
                .Where(p => !string.IsNullOrWhiteSpace(p))
                .Select(p => new FileProxy { Path = Path.GetDirectoryName(p), FileName = Path.GetFileName(p) })
                .ToList();
            if (files.Count == 0)
            {
                return new List<FileResultProxy>();
            }
            return APIHelper<List<FileResultProxy>>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_FILES, files, SourceIdenfifier.Chart);
        }

        /// <summary>
        /// Uploads one file; null when the service gives no answer.
        /// </summary>
        private FileResultProxy UploadFiles(string filePath)
        {
            return UploadFiles(new List<string> { filePath })?.FirstOrDefault();
        }

        /// <summary>
        /// A copied chart carries the diagnoses and procedures of its source: every quadrant image
        /// is redrawn with their colours (the save button's TabIndex 14 makes CreateImage redraw all
        /// quadrants).
        /// </summary>
        private void Colored_All_TabImage_InCase_Of_DuplicateChart()
        {
            var view = View as _AddDentalChart;
            if (view == null || ListDigProc == null || ListDigProc.Count == 0 || view.rcbPatient.SelectedValue == null)
            {
                return;
            }
            Guid patientID = new Guid(view.rcbPatient.SelectedValue.ToString());
            int dentitionID = Convert.ToInt32(view.rcbDentitionType.SelectedValue);
            int speciesID = Convert.ToString(view.txtSpecies.Content) == "Canine" ? 1 : 2;
            int tabIndex = view.btnSave.TabIndex;
            view.btnSave.TabIndex = 14;
            try
            {
                CreateImage(ListDigProc, patientID, dentitionID, speciesID, lstDiagColors, lstProcColors);
            }
            finally
            {
                view.btnSave.TabIndex = tabIndex;
            }
        }

        /// <summary>
        /// Loads the patients of the client into PatientList.
        /// </summary>
        private void UpdatePatientListByClientID(Guid clientID)
        {
            PatientList = CommonResource.GetAllPatientsHasClient(clientID, new List<CommonModel>(), ListEnums.ListType._ListDentalChart.ToString());
            OnPropertyChanged("PatientList");
        }

        /// <summary>
        /// Saves the chart once the checks of the save have passed; the open chart then holds no
        /// unsaved changes.
        /// </summary>
        private void SaveDentalChartWithStatus(_AddDentalChart view)
        {
            SaveDentalChart(view);
            RemoveProperty(C_SaveChanges.IsSaveChanged);
        }

        /// <summary>
        /// Empties the chart's details: the per-tooth rows and every tooth's diagnoses and
        /// procedures (the list{tooth}Diagnosis and list{tooth}Procedure properties).
        /// </summary>
        private void ResetListChartDetails()
        {
            ListDentalChartDetails = new List<DentalChartDetail>();
            var toothList = new Regex("^list[1-8][0-9]{2}(Diagnosis|Procedure)$");
            foreach (var property in GetType().GetProperties())
            {
                if (toothList.IsMatch(property.Name) && property.CanWrite && property.PropertyType == typeof(List<DentalChartDiagProcDetail>))
                {
                    property.SetValue(this, new List<DentalChartDiagProcDetail>());
                }
            }
        }

        /// <summary>
        /// Lets the view lay a quadrant's drawn markings over its base image (see OverlayImage).
        /// </summary>
        internal void OverlayEditedImage(string baseImage, string fileName, string editedImage, string finalImagePath)
        {
            OverlayImage(baseImage, fileName, editedImage, finalImagePath);
        }
    }
}
