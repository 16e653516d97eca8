/*
 * Settings screen of one practice. The view creates PreInstallerViewModel around a new
 * PreInstaller, gives it this view as View and runs its LoadedCommand when the control loads.
 * Display fills the named controls from a PracticeSettingModel, and every on/off choice is held in
 * a button's IsDefault flag rather than a checked state. The handlers below flip those flags, keep
 * the three date formats to one choice, switch between the state list and the free-text fields by
 * country, and replace the attached admission consent and monitoring chart files. SaveFile copies
 * an attached file into a folder of its own for each practice.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using Microsoft.Win32;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _PreInstaller.xaml: the practice settings. PreInstallerViewModel reads
    /// the named controls when it saves; this view fills them from the practice's settings.
    /// </summary>
    public partial class _PreInstaller : UserControl, IGenericView
    {
        public _PreInstaller()
        {
            InitializeComponent();
            DataContext = new PreInstallerViewModel(new PreInstaller());
            (DataContext as PreInstallerViewModel).View = this;
            // Loaded can fire again when the control is unloaded and shown once more, and the
            // command then runs each time.
            Loaded += (s, e) => (DataContext as PreInstallerViewModel).LoadedCommand.Execute(null);
        }

        /// <summary>
        /// Copies a file the practice attaches to its settings into the practice's own folder
        /// (Practice\{practiceID} under the user setting's BasePath, or under the local application
        /// data folder when there is none) and returns the copy's path. An existing copy of the same
        /// name is replaced.
        /// </summary>
        public static string SaveFile(Guid practiceID, string filePath)
        {
            var setting = AppHelper.GetCurrentUserSetting();
            // A user setting that is missing or has an empty BasePath falls back to an EVVETIA
            // folder under the local application data folder.
            string basePath = setting != null && !string.IsNullOrEmpty(setting.BasePath)
                ? setting.BasePath
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA");
            string folder = Path.Combine(basePath, "Practice", practiceID.ToString());
            // CreateDirectory does nothing when the folder already exists, so repeated saves for
            // one practice share the same folder.
            Directory.CreateDirectory(folder);
            // Only the file name is kept: for example, C:\scans\consent.pdf for practice p becomes
            // Practice\p\consent.pdf under the base path, so two files of the same name from
            // different folders land on the same target.
            string target = Path.Combine(folder, Path.GetFileName(filePath));
            // File.Copy cannot copy a file onto itself, so a file that is already at the target is
            // returned unchanged. The paths are compared as full paths, ignoring case.
            if (!string.Equals(Path.GetFullPath(filePath), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
            {
                File.Copy(filePath, target, true);
            }
            return target;
        }

        #region IGenericView

        /// <summary>
        /// Fills the form from the given practice settings, or from the practice's settings read from
        /// the web API when none is given.
        /// </summary>
        public void Display(object context)
        {
            var setting = context as PracticeSettingModel;
            // A model that is passed in is used even offline; the API is asked only when none was
            // given and the connection check passes. Having no current user leaves nothing to
            // show.
            if (setting == null && AppNetworkListUser.IsInternetAvailable())
            {
                var user = AppHelper.GetCurrentUser();
                setting = user != null ? CommonResource.GetPracticeSettingsById(user.PracticeID) : null;
            }
            if (setting == null)
            {
                // With no settings the form keeps whatever it showed before.
                return;
            }

            txtID.Text = setting.ID.ToString();
            txtPracticeID.Text = setting.PracticeID.ToString();
            btnDogs.IsDefault = setting.IsCanineSelected;
            btnUploadYes.IsDefault = setting.IsReferringVetAccept;
            // btnKgs is marked for every weight unit ID except 346, and btnC for every temperature
            // unit ID except 424, so an unset ID of 0 marks both.
            btnKgs.IsDefault = setting.WeightUOMID != 346;
            btnC.IsDefault = setting.TemperatureUOMID != 424;
            btnPiYes.IsDefault = setting.IsPlaqueandCalculusIndex;
            // Exactly one format ends up marked. The comparison is exact and case-sensitive, so
            // "mm/dd/yyyy", an empty string or null all mark btnFormat3.
            btnFormat1.IsDefault = setting.DateFormat == "MM/dd/yyyy";
            btnFormat2.IsDefault = setting.DateFormat == "dd/MM/yyyy";
            btnFormat3.IsDefault = !btnFormat1.IsDefault && !btnFormat2.IsDefault;
            btnFurcation.IsDefault = setting.IsFESelected;
            btnMobilit.IsDefault = setting.IsMobilitySelected;
            btnGingivitis.IsDefault = setting.IsGISelected;
            btnPeriodontal.IsDefault = setting.IsPDSelected;
            btn104or204CrownHeight.IsDefault = setting.IsCHSelected;
            btnPalBuccalroots.IsDefault = setting.IsPALBRSelected;
            btnGBIBuccalroots.IsDefault = setting.IsGBIBRSelected;
            btnWorstPDScore.IsDefault = setting.IsWorstPDScore;
            btnRADtaken.IsDefault = setting.IsRADtaken;
            btnSelectTeethFurcation.IsDefault = setting.IsFESelectedTeeth;
            btnSelectTeethMobility.IsDefault = setting.IsMobilitySelectedTeeth;
            btnCastorID.IsDefault = setting.IsCastorID;
            btnPPDGR.IsDefault = setting.IsDentalChartSettings;
            btnAbbreviationFirstCharacterMatch.IsDefault = setting.IsAbbreviationSearch;
            btnMedicalFirstCharacterMatch.IsDefault = setting.IsMedicalDescriptionSearch;
            chkIntervalNotes.IsChecked = setting.IsAnestheticLocalDateTime;
            txtNumberOFCount.Text = setting.NumberOFCount.ToString();
            txtClientWelcomeEmailText.Text = setting.ClientWelcomeEmailText;
            txtReferringVetWelcomeEmailText.Text = setting.ReferringVetWelcomeEmailTex;
            txtPracticeContactEmail.Text = setting.Practice_ContactEmail;
            txtContactUsLink.Text = setting.ContactUsLink;
            // An empty default vet keeps the list's current selection instead of clearing it.
            if (setting.DefaultVetId != Guid.Empty)
            {
                rcDefaultVet.SelectedValue = setting.DefaultVetId;
            }

            var practice = setting.PracticeDetails;
            if (practice != null)
            {
                txtPracticeName.Text = practice.Name;
                txtContactID.Text = practice.ContactID.ToString();
                var contact = practice.ContactDetails;
                if (contact != null)
                {
                    txtAddress.Text = contact.Address1;
                    txtAddress2.Text = contact.Address2;
                    txtCity.Text = contact.City;
                    rcCountry.SelectedValue = contact.CountryID;
                    txtOtherCountry.Text = contact.OtherCountry;
                    rcState.SelectedValue = contact.StateID;
                    // Both the listed state and the typed state are filled; which of them is
                    // visible depends on the country, as rcCountry_SelectionChanged sets it.
                    txtState.Text = contact.OtherState;
                    txtZip.Text = contact.Zip;
                    txtPhone.Text = contact.PrimaryPhone;
                    txtEmail.Text = contact.Email;
                }
            }

            // Each list is cleared first so a repeated Display does not add a second file. A file
            // detail without a path leaves its list empty.
            lbAdmissionFiles.Items.Clear();
            if (setting.AdmissionConsentFileDetail != null && !string.IsNullOrEmpty(setting.AdmissionConsentFileDetail.FilePath))
            {
                lbAdmissionFiles.Items.Add(setting.AdmissionConsentFileDetail);
            }
            lbAmcFiles.Items.Clear();
            if (setting.AnestheticMonitoringChartFileDetail != null && !string.IsNullOrEmpty(setting.AnestheticMonitoringChartFileDetail.FilePath))
            {
                lbAmcFiles.Items.Add(setting.AnestheticMonitoringChartFileDetail);
            }
        }

        public void ShowMessage(string message)
        {
            MessageBox.Show(message);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// A choice button turns its choice on or off.
        /// </summary>
        private void Toggle_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                // A click flips the flag that Display set, so a choice shown as on becomes off,
                // and the reverse.
                button.IsDefault = !button.IsDefault;
            }
        }

        /// <summary>
        /// The date formats are one choice: the clicked one is marked, the others not.
        /// </summary>
        private void Format_Click(object sender, RoutedEventArgs e)
        {
            // Each flag is set by comparing sender with its button, so clicking a format that is
            // already marked keeps it marked instead of unmarking it.
            btnFormat1.IsDefault = sender == btnFormat1;
            btnFormat2.IsDefault = sender == btnFormat2;
            btnFormat3.IsDefault = sender == btnFormat3;
        }

        /// <summary>
        /// Canada and the United States pick the state from a list; every other country types it,
        /// and Other types the country too.
        /// </summary>
        private void rcCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int countryID = Convert.ToInt32(rcCountry.SelectedValue);
            bool hasStates = countryID == (int)CountryEnum.Canada || countryID == (int)CountryEnum.UnitedStates;
            txtOtherCountry.Visibility = countryID == (int)CountryEnum.Others ? Visibility.Visible : Visibility.Collapsed;
            rcState.Visibility = hasStates ? Visibility.Visible : Visibility.Collapsed;
            txtState.Visibility = hasStates ? Visibility.Collapsed : Visibility.Visible;
            // Offline, the state list is shown for Canada or the United States but keeps the items
            // it had before. A change of country clears neither the typed state, the other country
            // nor the state selection.
            if (hasStates && AppNetworkListUser.IsInternetAvailable())
            {
                rcState.ItemsSource = CommonResource.FillState(countryID);
            }
        }

        /// <summary>
        /// Shows the chosen note template's text as the practice has it (the application property
        /// "addTemplatesDetails", kept at sign-in).
        /// </summary>
        private void rcbTemplates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var templates = Application.Current != null ? Application.Current.Properties["addTemplatesDetails"] as DefaultTemplatesDetails : null;
            string text = null;
            if (templates != null)
            {
                // The selected value picks the template: 1 case summary, 2 consultation, 3 master
                // problem list, 4 progress notes, 5 recheck. Any other value, or a missing
                // property, leaves text null.
                switch (Convert.ToInt32(rcbTemplates.SelectedValue))
                {
                    case 1: text = templates.CaseSummaryTemplateValue; break;
                    case 2: text = templates.ConsultationTemplateValue; break;
                    case 3: text = templates.MasterProblemListTemplateValue; break;
                    case 4: text = templates.ProgressNotesTemplateValue; break;
                    case 5: text = templates.RecheckTemplateValue; break;
                }
            }
            // The editor is cleared first so that a template with no text shows an empty editor
            // rather than the previous template's text.
            txtDefaulTemplatestNotes.Clear();
            if (!string.IsNullOrEmpty(text))
            {
                txtDefaulTemplatestNotes.SetRTF(text);
            }
        }

        private void btnAdmissionFile_Click(object sender, RoutedEventArgs e)
        {
            PickFile(lbAdmissionFiles);
        }

        private void btnAmcFile_Click(object sender, RoutedEventArgs e)
        {
            PickFile(lbAmcFiles);
        }

        /// <summary>
        /// The picked file replaces the list's file (the save uses the first one).
        /// </summary>
        private static void PickFile(ListBox list)
        {
            var dialog = new OpenFileDialog();
            // ShowDialog returns a nullable bool; a cancelled dialog keeps the file already
            // listed.
            if (dialog.ShowDialog() == true)
            {
                list.Items.Clear();
                // Only the path and its file name are recorded, e.g. C:\docs\consent.pdf gives the
                // FileName consent.pdf; the file itself is not copied here.
                list.Items.Add(new FileModel { FilePath = dialog.FileName, FileName = Path.GetFileName(dialog.FileName) });
            }
        }

        #endregion
    }
}
