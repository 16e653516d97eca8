/*
 * A WPF user control for a veterinary admission and consent form. It fills its text from an Animal
 * or a Recheck passed to Display, takes a client signature drawn in a popup ink canvas, and saves
 * the rendered form as a PNG through its view model. The constructor pairs the control with a view
 * model built on an empty Animal and shows today's date. The signature flow runs in order:
 * btnEnterSignature opens the popup, btnPopupOk copies the strokes onto the form, and btnSave
 * writes the image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Patient;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _AddAdmissionAndConsent.xaml
    /// </summary>
    public partial class _AddAdmissionAndConsent : UserControl, IGenericView
    {
        public _AddAdmissionAndConsent()
        {
            InitializeComponent();
            Animal ModelData = new Animal();
            DataContext = new AddAdmissionAndConsentViewModel(ModelData);
            (this.DataContext as AddAdmissionAndConsentViewModel).View = this;

            // Assumes a UserSetting was stored under this key before the control is built;
            // otherwise reading DateFormat throws.
            var userSetting = Application.Current.Properties["UserSetting"] as UserSetting;
            string format = userSetting.DateFormat;
            lblDate.Content = DateTime.Now.ToString(format);
        }
        public void Display(object context)
        {
            // The Animal and Recheck checks are independent; any other context leaves the form
            // text unchanged.
            var model = context as Animal;
            var cuser = AppHelper.GetCurrentUserSetting().CurrentUser.PracticeName.ToString();
            if (model != null)
            {
                txtDiagnostics.Text = model.ProcedureDescription;
                formHeader.Content = "Admission and Consent Form for "
                    + model.Patient + " " + model.ClientLastName;
                clientSign.Content = model.ClientName + "/ Agent of " + model.Patient + " " + model.ClientLastName;

                // The match is case-sensitive, so "Male" or "Neutered Male" gives "his", while
                // "Female" gives "her" because it contains "male" but not "Male".
                string petSex = (model.Sex.Contains("Male") == true ? "his" : "her");
                // Inlines.Add appends to what the label already holds rather than replacing it.
                lblOwnershipAgency.Inlines.Add(new System.Windows.Documents.Run() { Text = "Ownership/Agency: ", FontWeight = FontWeights.Bold });
                lblOwnershipAgency.Inlines.Add("I agree that I am the owner/agent of " + model.PatientName
                    + " and am authorized to make medical and financial decisions regarding " + petSex + " care.");

                tbAcknowledgement.Text = "I acknowledge that while all reasonable precautions will be taken," +
           " all risks, including death of my pet, are assumed by me as " + model.PatientName + "’s owner/agent. " +
                    "I agree to pay for all services provided by " + cuser + ".";
                tbPhone.Text = model.ClientPhone;
                tbAltPhone.Text = model.ClientAltPhone;

            }
            var model1 = context as Recheck;
            if (model1 != null)
            {
                txtDiagnostics.Text = model1.ProcedureDescription;
                formHeader.Content = "Admission and Consent Form for "
                    + model1.Patient + " " + model1.ClientLastName;
                clientSign.Content = model1.ClientName + "/ Agent of " + model1.Patient + " " + model1.ClientLastName;

                string petSex = (model1.Sex.Contains("Male") == true ? "his" : "her");
                lblOwnershipAgency.Inlines.Add(new System.Windows.Documents.Run() { Text = "Ownership/Agency: ", FontWeight = FontWeights.Bold });
                lblOwnershipAgency.Inlines.Add("I agree that I am the owner/agent of " + model1.PatientName
                    + " and am authorized to make medical and financial decisions regarding " + petSex + " care.");

                tbAcknowledgement.Text = "I acknowledge that while all reasonable precautions will be taken," +
           " all risks, including death of my pet, are assumed by me as " + model1.PatientName + "’s owner/agent. " +
                    "I agree to pay for all services provided by " + cuser + ".";
                tbPhone.Text = model1.ClientPhone;
                tbAltPhone.Text = model1.ClientAltPhone;
            }
        }

        public void ShowMessage(string message)
        {
            MessageBox.Show(message);
        }

        /// <summary>
        /// After a paste (V released) of multi-line text, only the first nine non-empty lines are
        /// kept. For example, if 12 lines are pasted, the counter reaches 10 on the tenth line, and
        /// the box is reset to lines one to nine joined by CRLF. With nine or fewer non-empty
        /// lines, the text is left as typed, blank lines included.
        /// </summary>
        private void txtDiagnostics_KeyUp(object sender, KeyEventArgs e)
        {
            var txtReason = (TextBox)sender;
            var myText = txtDiagnostics.Text.Trim();
            // IndexOf > 0 skips text whose only or first line break is at position 0.
            if (e.Key == Key.V && txtDiagnostics.Text.IndexOf("\r\n") > 0)
            {
                String[] stringSeparators = new String[] { "\r\n" };
                string[] dd = txtDiagnostics.Text.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
                string finalText = string.Empty;
                string separator = string.Empty;
                int f = 0;
                foreach (var item in dd)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        f++;
                        if (f <= 9)
                        {
                            finalText = finalText + separator + item;
                            separator = "\r\n";
                        }
                        if (f > 9)
                        {
                            txtDiagnostics.Text = string.Empty;
                            txtDiagnostics.Text = finalText;
                            break;
                        }
                    }
                }
            }
        }

        private void txtDiagnostics_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var txtReason = (TextBox)sender;
            // Enter is swallowed once the box shows nine lines, matching the nine-line paste
            // limit. LineCount also counts wrapped lines.
            if (e.Key == Key.Return && txtDiagnostics.LineCount >= 9)
            {
                e.Handled = true;
            }
        }

        private void inkcClientSignature_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void btnPopupOk_Click(object sender, RoutedEventArgs e)
        {
            // Save stays disabled while the popup is open and is re-enabled here, after a
            // signature has been accepted.
            this.popup2.IsOpen = false;
            btnSave.IsEnabled = true;
            this.inkcClientSignature.Strokes.Clear();
            // A clone is assigned so that clearing the popup canvas later leaves the form's
            // signature intact.
            this.inkcClientSignature.Strokes = this.popupinkcClientSignature.Strokes.Clone();
            this.IsEnabled = true;
            this.inkcClientSignature.Focus();
        }

        private void btnEnterSignature_Click(object sender, RoutedEventArgs e)
        {
            this.popup2.IsOpen = true;
            btnSave.IsEnabled = false;
            // Any earlier signature is cleared, and the rest of the form is disabled until the
            // popup's OK is clicked.
            this.inkcClientSignature.Strokes.Clear();
            this.IsEnabled = false;
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Both canvases are cleared, so reopening the popup starts blank.
            this.inkcClientSignature.Strokes.Clear();
            this.popupinkcClientSignature.Strokes.Clear();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // With a signature present, the entry row and buttons are collapsed so they are left
            // out of the saved image. Without strokes, they stay visible in it.
            if (this.inkcClientSignature.Strokes.Count != 0)
            {
                rowEnterSignature.Height = new GridLength(0);
                btnEnterSignature.Visibility = Visibility.Collapsed;
                btnReset.Visibility = Visibility.Collapsed;
            }
            // The form as shown, signature included, is kept as an image on the patient's record.
            UpdateLayout();
            // At 96 DPI, one pixel matches one device-independent unit. Fractional sizes are
            // truncated by the int cast.
            var image = new System.Windows.Media.Imaging.RenderTargetBitmap((int)ActualWidth, (int)ActualHeight, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            image.Render(this);
            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(image));
            // A new GUID folder under BasePath\Temp keeps each save from overwriting an earlier
            // image.
            string file = System.IO.Path.Combine(AppHelper.GetCurrentUserSetting().BasePath, "Temp", Guid.NewGuid().ToString(), "AdmissionandConsentForm.png");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            using (var stream = System.IO.File.Create(file))
            {
                encoder.Save(stream);
            }
            // The view model receives the image path and the current diagnostics text. A null
            // response or a false Status is reported as a failure.
            var response = (DataContext as AddAdmissionAndConsentViewModel).Save(file, txtDiagnostics.Text);
            ShowMessage(response != null && response.Status ? "The Admission and Consent Form was saved." : "The Admission and Consent Form could not be saved.");
        }
    }
}
