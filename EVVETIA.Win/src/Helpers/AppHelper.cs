using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using EVVETIA.Win.ViewModels.Common;

namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// The program's shared state and shell: the signed-in user, the data handed to the screen
    /// being opened, the busy cursor, and the main window's header, panels and return buttons
    /// (found by name in the main window). An instance runs the steps that follow a sign-in.
    /// </summary>
    public class AppHelper
    {
        /// <summary>
        /// Characters a generated password is made of (no 0/O or 1/l/I, which read alike).
        /// </summary>
        private const string PasswordUpper = "ABCDEFGHJKLMNPQRSTUVWXYZ";
        private const string PasswordLower = "abcdefghijkmnopqrstuvwxyz";
        private const string PasswordDigits = "23456789";

        /// <summary>
        /// Length of a generated password.
        /// </summary>
        public const int GeneratedPasswordLength = 8;

        private static object _formData;

        #region Signed-in user

        /// <summary>
        /// The signed-in user's setting (application property "UserSetting"); null before
        /// sign-in or outside a running application.
        /// </summary>
        public static UserSetting GetCurrentUserSetting()
        {
            if (Application.Current == null)
            {
                return null;
            }
            return ApplicationStorage.Get(APIRouterProps.UserSetting) as UserSetting;
        }

        /// <summary>
        /// The signed-in user, or null before sign-in.
        /// </summary>
        public static LogonModel GetCurrentUser()
        {
            var setting = GetCurrentUserSetting();
            return setting != null ? setting.CurrentUser : null;
        }

        /// <summary>
        /// True when the screen permission gives access to all records
        /// (RoleAccessValue == RolePermission.AllRecords); null gives false.
        /// </summary>
        public static bool IsAllRole(ScreenRolePermissionModel screenPermission)
        {
            return screenPermission != null && screenPermission.RoleAccessValue == (int)RolePermission.AllRecords;
        }

        /// <summary>
        /// MD5 of the text as 32 lower-case hex digits, the form passwords are stored and sent in.
        /// </summary>
        public static string GetMD5HashData(string data)
        {
            return EVVETIAHelper.GetMD5HashData(data);
        }

        /// <summary>
        /// A new random password of GeneratedPasswordLength characters with at least one upper-case
        /// letter, one lower-case letter and one digit.
        /// </summary>
        public static string GenterateRandomPassword()
        {
            string all = PasswordUpper + PasswordLower + PasswordDigits;
            var chars = new char[GeneratedPasswordLength];
            using (var random = RandomNumberGenerator.Create())
            {
                chars[0] = Pick(random, PasswordUpper);
                chars[1] = Pick(random, PasswordLower);
                chars[2] = Pick(random, PasswordDigits);
                for (int i = 3; i < chars.Length; i++)
                {
                    chars[i] = Pick(random, all);
                }
                // Shuffle so the three required kinds do not always stand first.
                for (int i = chars.Length - 1; i > 0; i--)
                {
                    int j = Next(random, i + 1);
                    char c = chars[i];
                    chars[i] = chars[j];
                    chars[j] = c;
                }
            }
            return new string(chars);
        }

        private static char Pick(RandomNumberGenerator random, string from)
        {
            return from[Next(random, from.Length)];
        }

        /// <summary>
        /// A uniform random number in [0, max).
        /// </summary>
        private static int Next(RandomNumberGenerator random, int max)
        {
            var bytes = new byte[4];
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)max);
            uint value;
            do
            {
                random.GetBytes(bytes);
                value = BitConverter.ToUInt32(bytes, 0);
            }
            while (value >= limit);
            return (int)(value % (uint)max);
        }

        /// <summary>
        /// Runs after a successful sign-in: loads the signed-in user's search and dropdown lists
        /// (clients and patients, clients, countries) into the user setting. Does nothing before
        /// sign-in.
        /// </summary>
        public void Login()
        {
            if (GetCurrentUserSetting() == null)
            {
                return;
            }
            CommonResource.UpdateClientAndPatientSearchData();
            CommonResource.RefreshClientDataForDDL();
            CommonResource.RefreshCountryDataForDDL();
        }

        #endregion

        #region Form data

        /// <summary>
        /// Keeps the data the next screen opens with (a selected record, or null for a new one).
        /// </summary>
        public static void SetFormData(object data)
        {
            _formData = data;
        }

        /// <summary>
        /// The data last given to SetFormData.
        /// </summary>
        public static object GetFormData()
        {
            return _formData;
        }

        #endregion

        #region Loader

        /// <summary>
        /// Shows the wait cursor over the whole application.
        /// </summary>
        public static void ShowLoader()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Takes the wait cursor away.
        /// </summary>
        public static void HideLoader()
        {
            Mouse.OverrideCursor = null;
        }

        #endregion

        #region Main window

        /// <summary>
        /// Shows the view model in the main window's content area (pnlMedicalRecord); its data
        /// template picks the view.
        /// </summary>
        public static void LoadView(object viewModel)
        {
            var host = FindInMainWindow<ContentControl>("pnlMedicalRecord");
            if (host != null)
            {
                host.Content = viewModel;
            }
        }

        /// <summary>
        /// Sets the page title shown above the content area.
        /// </summary>
        public static void SetPageHeader(string header)
        {
            var text = FindInMainWindow<TextBlock>("pageHeader");
            if (text != null)
            {
                text.Text = header;
            }
        }

        /// <summary>
        /// Shows or hides the footer's return-home area.
        /// </summary>
        public static void SetHomePageReturnButton(bool visible)
        {
            SetVisible("wrpHome", visible);
        }

        /// <summary>
        /// Shows or hides the return button of a content page.
        /// </summary>
        public static void SetContentPageReturnButton(bool visible)
        {
            SetVisible("btnReturn", visible);
        }

        /// <summary>
        /// Shows or hides the "return to medical record" button.
        /// </summary>
        public static void SetMedicalReturnButton(bool visible)
        {
            SetVisible("btnReturnMedicalRecord", visible);
        }

        /// <summary>
        /// Shows or hides the selected patient's pane.
        /// </summary>
        public static void SetMedicalPanelVisible(bool visible)
        {
            SetVisible("pnlPatientPane", visible);
        }

        /// <summary>
        /// Shows or hides the medical record menu of the patient pane.
        /// </summary>
        public static void SetMedicalRecordVisible(bool visible)
        {
            SetVisible("medicalrecord", visible);
        }

        /// <summary>
        /// Shows or hides the selected patient's details; a non-empty text replaces what they show.
        /// </summary>
        public static void SetPatientSelected(bool selected, string details)
        {
            var host = FindInMainWindow<ContentControl>("ctlSelectedPatientDetails");
            if (host == null)
            {
                return;
            }
            host.Visibility = selected ? Visibility.Visible : Visibility.Collapsed;
            if (!string.IsNullOrEmpty(details))
            {
                host.Content = details;
            }
        }

        /// <summary>
        /// Shows or hides the main navigation buttons at the top.
        /// </summary>
        public static void SetVisibilityOfTopMenu(bool visible)
        {
            SetVisible("wrpbutton", visible);
        }

        /// <summary>
        /// Shows or hides the footer buttons.
        /// </summary>
        public static void SetButtonVisibility(bool visible)
        {
            SetVisible("wplfooterbutton", visible);
        }

        private static void SetVisible(string name, bool visible)
        {
            var element = FindInMainWindow<UIElement>(name);
            if (element != null)
            {
                element.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The element of that name in the main window, or null (no application, no main window
        /// or no such element of that type).
        /// </summary>
        private static T FindInMainWindow<T>(string name) where T : class
        {
            var window = Application.Current != null ? Application.Current.MainWindow : null;
            return window != null ? window.FindName(name) as T : null;
        }

        #endregion
    }
}
