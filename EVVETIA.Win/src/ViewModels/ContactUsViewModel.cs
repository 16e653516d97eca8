/*
 * Drives the contact-us form. Title and Notes write through to the ContactUs object passed to the
 * constructor. The indexer forwards to that object's IDataErrorInfo, records per-property validity
 * and hides error text until IsChecked runs. Enquiry is filled from the ContactUs master-type
 * dropdown. Saving requires a non-blank title and notes on the _ContactUs view and builds a
 * ContactUsModel with the chosen type, user and practice IDs, the note and its attached file
 * paths. It then posts that model to the emailer route on a background thread. Cancelling only
 * resets the return buttons and redisplays the form data.
 */
using System;
using System.Collections.Generic;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.User;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Objects.Proxies.Common;
using ResponseProxy = EVVETIA.Objects.Proxies.ResponseProxy;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using EVVETIA.Win.Views.Partial;

namespace EVVETIA.Win.ViewModels
{
    public class ContactUsViewModel : GenericFormViewModel, IDataErrorInfo
    {
        /// <summary>
        /// The bound properties and both validation members dereference this object, so the
        /// constructor argument must not be null.
        /// </summary>
        private readonly ContactUs currentContactUsModel;
        private Dictionary<string, bool> _validProperties;
        private bool allPropertiesValid;
        private bool isChecking;
        public ListCommonIdModel Enquiry { get; set; }
        private LogonModel currentUser = AppHelper.GetCurrentUser();
        private DelegateCommand _saveContactCommand, _cancelContactCommand;

        public ContactUsViewModel(ContactUs newContactUsModel)
        {
            currentContactUsModel = newContactUsModel;
           _validProperties = new Dictionary<string, bool>();
            // Title and Notes start false, so AllPropertiesValid is false until the indexer has
            // found each of them error-free.
            _validProperties.Add("Title", false);
            _validProperties.Add("Notes", false);
            Enquiry = EnquiryList();
        }
        #region IDataErrorInfo Members


        public string Error
        {
            get { return ((IDataErrorInfo)currentContactUsModel).Error; }
        }

        public string this[string propertyName]
        {
            get
            {
                string result = ((IDataErrorInfo)currentContactUsModel)[propertyName];

                // A name other than Title or Notes is added on its first query and then counts
                // toward AllPropertiesValid.
                _validProperties[propertyName] = string.IsNullOrEmpty(result) ? true : false;

                ValidateProperties();

                // Prompts WPF to re-evaluate command states after the validity change.
                CommandManager.InvalidateRequerySuggested();

                //only return error message if the IsChecked method has been called
                // else return string empty
                if (isChecking)
                {
                    return result;
                }
                else
                    return string.Empty;
            }
        }

        public bool IsChecked()
        {
            // After this the indexer returns the model's error text. IsChecked itself always
            // returns true.
            isChecking = true;

            // what ever is created here will cause all of the bidings on the formto be checked
            OnPropertyChanged("Title");
            OnPropertyChanged("Notes");
            return true;
        }

        public string Title
        {
            get { return currentContactUsModel.Title; }

            set
            {
                // Raises PropertyChanged only when the text actually changes; Notes works the same
                // way.
                if (currentContactUsModel.Title != value)
                {
                    currentContactUsModel.Title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public string Notes
        {
            get { return currentContactUsModel.Notes; }

            set
            {
                if (currentContactUsModel.Notes != value)
                {

                    currentContactUsModel.Notes = value;
                    OnPropertyChanged("Notes");
                }
            }
        }
        public bool AllPropertiesValid
        {
            get { return allPropertiesValid; }
            set
            {
                if (allPropertiesValid != value)
                {
                    allPropertiesValid = value;
                    OnPropertyChanged("AllPropertiesValid");
                }
            }
        }

        private void ValidateProperties()
        {
            // Stops at the first invalid entry.
            foreach (bool value in _validProperties.Values)
            {
                if (!value)
                {
                    AllPropertiesValid = false;
                    return;
                }
            }

            AllPropertiesValid = true;
        }
        #endregion

        #region SaveCommand        
        public ICommand SaveContactommand
        {
            get
            {
                if (_saveContactCommand == null)
                {
                    // Built on first access and reused for every later read.
                    _saveContactCommand = new DelegateCommand(SaveContact);
                }
                return _saveContactCommand;
            }
        }
        #endregion

        #region CancelCommand        
        public DelegateCommand CancelCommand
        {
            get { return _cancelContactCommand ?? (_cancelContactCommand = new DelegateCommand(CancelContact)); }
        }
        #endregion
        
        #region Methods
        private ListCommonIdModel EnquiryList()
        {
            ListCommonIdModel _Enquiry;
            _Enquiry = new ListCommonIdModel();
            // Returns the result of BindDropdown for the ContactUs master type; the fresh list is
            // passed by reference.
            return CommonResource.BindDropdown(MasterType.ContactUs, ref _Enquiry);
        }
        private void CancelContact()
        {
            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            },
                () =>
                {

                    // Unlike the other forms' cancel, no new view is loaded. Only the
                    // return-button flags change and the current form data is shown again.
                    AppHelper.SetHomePageReturnButton(true);
                    AppHelper.SetContentPageReturnButton(false);
                    View.Display(AppHelper.GetFormData());
                    HideChildFormLoader();
                }, OnError);
        }
        private void SaveContact()
        {
            var view = View;
            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            },
                          () =>
                          {
                              // IsChecked raises change notifications, but the decision to send
                              // rests on the text checks below, not on AllPropertiesValid.
                              IsChecked();
                              if (View != null)
                              {
                                  // Blank notes, including whitespace only, show a message box,
                                  // hide the loader and stop the save. A blank title stops it the
                                  // same way but without a message.
                                  if (string.IsNullOrEmpty(((_ContactUs)(view)).txtNotes.text.Trim()))
                                  {
                                      MessageBox.Show("Notes are required.");
                                      HideChildFormLoader();
                                      return;
                                  }
                                  if (string.IsNullOrEmpty(((_ContactUs)view).txtTitle.Text.Trim()))
                                  {
                                      HideChildFormLoader();
                                      return;
                                  }

                                  ContactUsModel _contact = new ContactUsModel();
                                  _contact.NoteDetail = new NotesModel();
                                  // A null SelectedValue converts to 0 when no enquiry type is
                                  // selected.
                                  _contact.TypeID = Convert.ToInt32(((_ContactUs)view).rcType.SelectedValue);
                                  // UserID and PracticeID must already be in
                                  // Application.Current.Properties as GUID strings. A missing key
                                  // makes ToString throw NullReferenceException, and other text
                                  // makes new Guid throw FormatException.
                                  _contact.UserID = new Guid(Application.Current.Properties["UserID"].ToString());
                                  _contact.PracticeID = new Guid(Application.Current.Properties["PracticeID"].ToString());
                                  _contact.NoteDetail.Title = ((_ContactUs)view).txtTitle.Text;
                                  _contact.NoteDetail.Notes = ((_ContactUs)view).txtNotes.GetRTF().ToString();
                                  _contact.NoteDetail.NoteType = 1;
                                  // DateTime.Now.Date keeps today's date with the time set to
                                  // midnight.
                                  _contact.NoteDetail.Date = DateTime.Now.Date;
                                  _contact.NoteDetail.FileDetails = new List<FileModel>();
                                  
                                  // Each child of wpFiles is treated as a WrapPanel whose second
                                  // child has Inlines; its first inline is the file's link, whose
                                  // target is the file picked. Any other shape fails at run time
                                  // through the dynamic binding.
                                  dynamic attachments = ((_ContactUs)view).wpFiles.Children;
                                  // Each path collected here is also added to FileDetails, so both
                                  // lists hold the same paths in panel order.
                                  var attachmentnames = new List<string>();
                                  foreach (var item in attachments)
                                  {

                                      var file = new FileModel();
                                      dynamic inlineText = (item as WrapPanel).Children;
                                      var firstInline = inlineText[1].Inlines.FirstInline;
                                      file.FilePath = firstInline.NavigateUri.LocalPath;
                                      _contact.NoteDetail.FileDetails.Add(file);
                                      attachmentnames.Add(file.FilePath);
                                  }
                                  // The email is sent on a separate thread. The loader below is
                                  // hidden as soon as the thread starts, without waiting for the
                                  // post to finish.
                                  System.Threading.Thread t = new System.Threading.Thread(delegate()
                                      {

                                          // Any exception is caught and written to the console,
                                          // because an unhandled exception on this thread would
                                          // end the process.
                                          try
                                          {
                                              // Skips sending when the title is empty or the note
                                              // text is exactly a carriage return followed by a
                                              // line feed.
                                              if (_contact.NoteDetail.Title != "" && _contact.NoteDetail.Notes != "\r\n")
                                              {
                                                  // Wraps the contact in an EmailerProxy built with
                                                  // (int)Emailers.None, and sets its PracticeID and
                                                  // Subject from the practice ID and note title.
                                                  APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Common.SEND_EMAILER,
                                                      new EmailerProxy((int)Emailers.None, _contact) { PracticeID = _contact.PracticeID, Subject = _contact.NoteDetail.Title },
                                                      SourceIdenfifier.Native);

                                              }
                                          }
                                          catch (Exception ex)
                                          {
                                              Console.WriteLine("Exception caught in Send Mail(): {0}", ex.ToString());
                                          }
                                      })
                                  {
                                      // A background thread does not keep the application alive if
                                      // it exits before the send completes.
                                      IsBackground = true
                                  };
                                  t.Start();
                              }
                              // Runs even when View is null, and right after the thread starts.
                              HideChildFormLoader();
                          }, OnError);
        }
        #endregion
    }
}
