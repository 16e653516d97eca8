using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// What the forms that add or edit a note of one type share (consultation, re-check, progress
    /// notes, master problem list, medical history, annotated client education): the note's client,
    /// patient, vet, date, title and text. An edit loads the note named by the application property
    /// "HistoryRecordID"; Save sends it with SAVE_NOTES and the form's NoteType, then the form goes
    /// back to the medical history when a patient is being searched ("SearchPatientID"), else to
    /// the records list of its type. The body weight form builds on it with a record of its own.
    /// </summary>
    public abstract class NoteFormViewModel : GenericFormViewModel
    {
        private Guid _clientID;
        private ListCommonModel _clientListItems;
        private ListCommonModel _vetList;
        private EVVETIA.Win.Commands.DelegateCommand _loadedCommand;
        private EVVETIA.Win.Commands.DelegateCommand _saveCommand;
        private EVVETIA.Win.Commands.DelegateCommand _cancelCommand;

        protected NoteFormViewModel(IGenericView view, NoteType noteType) : base(view)
        {
            NoteType = noteType;
            Date = DateTime.Now.Date;
        }

        public NoteType NoteType { get; private set; }

        /// <summary>
        /// The record's ID; Guid.Empty until a new record is saved.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The clients with patients (narrowed to the user's own by role).
        /// </summary>
        public ListCommonModel ClientListItems
        {
            get { return _clientListItems ?? (_clientListItems = CommonResource.BindClientHasPatients(ScreenName, string.Empty)); }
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
                PatientList = value == Guid.Empty ? null : CommonResource.GetPatientListByClientId(value);
                OnPropertyChanged(nameof(ClientID));
                OnPropertyChanged(nameof(PatientList));
            }
        }

        public List<PatientModel> PatientList { get; private set; }

        public Guid PatientID { get; set; }

        /// <summary>
        /// The practice's active vets.
        /// </summary>
        public ListCommonModel VetList
        {
            get { return _vetList ?? (_vetList = CommonResource.BindVetDropdown(false, true)); }
        }

        public Guid VetID { get; set; }

        public DateTime Date { get; set; }

        public string Title { get; set; }

        public string Notes { get; set; }

        public EVVETIA.Win.Commands.DelegateCommand LoadedCommand => _loadedCommand ?? (_loadedCommand = new EVVETIA.Win.Commands.DelegateCommand(ViewLoaded));

        public EVVETIA.Win.Commands.DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new EVVETIA.Win.Commands.DelegateCommand(SaveAndGoBack));

        public EVVETIA.Win.Commands.DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new EVVETIA.Win.Commands.DelegateCommand(GoBack));

        /// <summary>
        /// The screen name of the records list of this type, as the user's permissions name it.
        /// </summary>
        protected abstract string ScreenName { get; }

        /// <summary>
        /// The records list of this type (a view, or a view model whose data template picks it).
        /// </summary>
        protected abstract object ListScreen();

        /// <summary>
        /// Loads the record with this ID into the form.
        /// </summary>
        public virtual void Load(Guid id)
        {
            NotesModel note = CommonResource.GetNoteById(id);
            if (note != null)
            {
                Show(note);
            }
        }

        /// <summary>
        /// Shows the stored note's fields.
        /// </summary>
        protected virtual void Show(NotesModel note)
        {
            ID = note.ID;
            ClientID = note.ClientID;
            PatientID = note.PatientID;
            VetID = note.VetID;
            Date = note.Date;
            Title = note.Title;
            Notes = note.Notes;
        }

        /// <summary>
        /// Sends the record; a new one takes the ID the service gives it, so a second save updates
        /// it.
        /// </summary>
        public virtual ResponseProxy Save()
        {
            return Saved(APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Notes.SAVE_NOTES, Note(), SourceIdenfifier.APP, null, SourceIdenfifier.DOWNLOAD, null));
        }

        /// <summary>
        /// The note the form's fields make.
        /// </summary>
        protected virtual NotesModel Note()
        {
            return new NotesModel
            {
                ID = ID,
                PracticeID = currentUser.PracticeID,
                ClientID = ClientID,
                PatientID = PatientID,
                VetID = VetID,
                Date = Date,
                Title = Title,
                Notes = Notes,
                NoteType = (int)NoteType,
                CreatedBy = currentUser.CurrentUser.ID,
                ModifiedBy = currentUser.CurrentUser.ID,
            };
        }

        /// <summary>
        /// Uploads the file at the path under the name given; the file kept, as a note keeps it in
        /// FileDetails (none when the upload fails).
        /// </summary>
        public static List<FileModel> UploadNoteFile(string path, string fileName, string type)
        {
            var upload = new List<FileProxy> { new FileProxy { FileName = fileName, Path = path, Type = type } };
            FileResultProxy stored = (APIHelper<List<FileResultProxy>>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_FILES, upload, SourceIdenfifier.App) ?? new List<FileResultProxy>()).FirstOrDefault();
            var files = new List<FileModel>();
            if (stored != null)
            {
                files.Add(new FileModel { FileName = stored.FileName, FilePath = stored.Name, FileType = Path.GetExtension(stored.FileName), ModifiedDate = DateTime.Now.Date });
            }
            return files;
        }

        /// <summary>
        /// Takes a new record's ID from a successful answer.
        /// </summary>
        protected ResponseProxy Saved(ResponseProxy response)
        {
            if (response != null && response.Status && ID == Guid.Empty && response.Data != null)
            {
                ID = new Guid(response.Data.ToString());
            }
            return response;
        }

        private void ViewLoaded()
        {
            object id = Application.Current.Properties["HistoryRecordID"];
            if (id != null)
            {
                Load(new Guid(id.ToString()));
                OnPropertyChanged(string.Empty);
            }
        }

        private void SaveAndGoBack()
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            if (PatientID == Guid.Empty)
            {
                AlertConfirm("A Patient is required.", string.Empty, false);
                return;
            }
            bool isNew = ID == Guid.Empty;
            ResponseProxy response = Save();
            if (response == null || !response.Status)
            {
                AlertConfirm("Save failed.", string.Empty, false);
                return;
            }
            // A saved annotated client education record's PDF is made and uploaded for the medical history's PDF button.
            if (NoteType == NoteType.AnnotatedClientEducation)
            {
                ExportChart.PdfExportAnnotatedClientEducationChart(ID, isNew ? ActionType.Added : ActionType.Changed);
            }
            GoBack();
        }

        private void GoBack()
        {
            object searchPatientID = Application.Current.Properties["SearchPatientID"];
            if (searchPatientID == null || new Guid(searchPatientID.ToString()) == Guid.Empty)
            {
                AppHelper.LoadView(ListScreen());
            }
            else
            {
                AppHelper.LoadView(new MedicalHistoryViewModel());
            }
        }
    }
}
