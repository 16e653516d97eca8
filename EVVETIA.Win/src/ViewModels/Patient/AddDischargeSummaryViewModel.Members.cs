using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using EVVETIA.Objects.Models;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial.Patient;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// The discharge summary form's commands, its client and its image pickers (the lists, validation
    /// and image loader it shares with the other summary form are in SummaryFormViewModel).
    /// </summary>
    public partial class AddDischargeSummaryViewModel
    {
        private EVVETIA.Win.Commands.DelegateCommand _CancelCommand;
        private EVVETIA.Win.Commands.DelegateCommand _addFileCommand;
        private EVVETIA.Win.Commands.DelegateCommand _addImagesShownOnReportCommand;
        private EVVETIA.Win.Commands.DelegateCommand<string> _openPopupCommand;
        private EVVETIA.Win.Commands.DelegateCommand _popupOkCommand;
        private EVVETIA.Win.Commands.DelegateCommand _closePopupCommand;
        private EVVETIA.Win.Commands.DelegateCommand _insertImageCommand;
        private EVVETIA.Win.Commands.DelegateCommand<BaseFileModel> _selectImageCommand;
        private EVVETIA.Win.Commands.DelegateCommand<BaseFileModel> _selectImage2Command;
        private EVVETIA.Win.Commands.DelegateCommand<BaseFileModel> _removedImageCommand;
        private EVVETIA.Win.Commands.DelegateCommand<BaseFileModel> _removedImage2Command;
        private EVVETIA.Win.Commands.DelegateCommand _loadedCommand;
        private EVVETIA.Win.Commands.DelegateCommand _unloadedCommand;
        private EVVETIA.Win.Commands.DelegateCommand _printPreviewCommand;

        public AddDischargeSummaryViewModel(IGenericView view) : base(view)
        {
        }

        public EVVETIA.Win.Commands.DelegateCommand LoadedCommand => _loadedCommand ?? (_loadedCommand = new EVVETIA.Win.Commands.DelegateCommand(ViewLoaded));

        public EVVETIA.Win.Commands.DelegateCommand PrintPreviewCommand => _printPreviewCommand ?? (_printPreviewCommand = new EVVETIA.Win.Commands.DelegateCommand(PrintPreview_PDF));

        public EVVETIA.Win.Commands.DelegateCommand UnloadedCommand => _unloadedCommand ?? (_unloadedCommand = new EVVETIA.Win.Commands.DelegateCommand(ViewUnLoaded));

        public EVVETIA.Win.Commands.DelegateCommand AddFileCommand => _addFileCommand ?? (_addFileCommand = new EVVETIA.Win.Commands.DelegateCommand(AddFile));

        public EVVETIA.Win.Commands.DelegateCommand AddImagesShownOnReportCommand => _addImagesShownOnReportCommand ?? (_addImagesShownOnReportCommand = new EVVETIA.Win.Commands.DelegateCommand(AddImagesShownOnReport));

        /// <summary>
        /// Opens the row popup: "Add" to insert rows, anything else to delete one.
        /// </summary>
        public EVVETIA.Win.Commands.DelegateCommand<string> OpenPopupCommand => _openPopupCommand ?? (_openPopupCommand = new EVVETIA.Win.Commands.DelegateCommand<string>(OpenPopup));

        public EVVETIA.Win.Commands.DelegateCommand PopupOkCommand => _popupOkCommand ?? (_popupOkCommand = new EVVETIA.Win.Commands.DelegateCommand(PopupOk));

        public EVVETIA.Win.Commands.DelegateCommand ClosePopupCommand => _closePopupCommand ?? (_closePopupCommand = new EVVETIA.Win.Commands.DelegateCommand(Closepopup));

        public EVVETIA.Win.Commands.DelegateCommand InsertImageCommand => _insertImageCommand ?? (_insertImageCommand = new EVVETIA.Win.Commands.DelegateCommand(InsertImage));

        public EVVETIA.Win.Commands.DelegateCommand<BaseFileModel> SelectImageCommand => _selectImageCommand ?? (_selectImageCommand = new EVVETIA.Win.Commands.DelegateCommand<BaseFileModel>(SelectImage, c => c != null));

        public EVVETIA.Win.Commands.DelegateCommand<BaseFileModel> SelectImage2Command => _selectImage2Command ?? (_selectImage2Command = new EVVETIA.Win.Commands.DelegateCommand<BaseFileModel>(SelectImage2, c => c != null));

        public EVVETIA.Win.Commands.DelegateCommand<BaseFileModel> RemovedImageCommand => _removedImageCommand ?? (_removedImageCommand = new EVVETIA.Win.Commands.DelegateCommand<BaseFileModel>(RemovedImage, c => c != null));

        public EVVETIA.Win.Commands.DelegateCommand<BaseFileModel> RemovedImage2Command => _removedImage2Command ?? (_removedImage2Command = new EVVETIA.Win.Commands.DelegateCommand<BaseFileModel>(RemovedImage2, c => c != null));

        private Guid _clientID;
        private ListCommonModel _clientListItems;

        /// <summary>
        /// The clients the form offers (those with patients, narrowed to the user's own by role),
        /// fetched the first time they are read.
        /// </summary>
        public ListCommonModel ClientListItems
        {
            get { return _clientListItems ?? (_clientListItems = ClientList()); }
        }

        /// <summary>
        /// The chosen client; choosing one loads its patients into PatientList.
        /// </summary>
        public Guid ClientID
        {
            get { return _clientID; }
            set
            {
                _clientID = value;
                OnPropertyChanged(nameof(ClientID));
                if (value != Guid.Empty)
                {
                    UpdatePatientListByClientID(value);
                }
            }
        }

        /// <summary>
        /// Picks a file from this computer for the first image of the row (SelectImage2 does the
        /// second): the row is found by its CreatedDate and the column marked " " for OpenFileDialog.
        /// </summary>
        private void SelectImage(BaseFileModel context)
        {
            if (ImagesShownOnReportFileList == null)
            {
                return;
            }
            pRowindex = ImagesShownOnReportFileList.FindIndex(a => a.CreatedDate == context.CreatedDate);
            if (pRowindex < 0)
            {
                return;
            }
            ((_AddDischargeSummary)View).txtGridColumanNumber.Text = " ";
            OpenFileDialog();
        }
    }
}
