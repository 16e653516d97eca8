using EVVETIA.Objects;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Patient;
using EVVETIA.Win.ViewModels.Base.Interface;
using BusinessObjects;
using RTFEditor;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _Addappointment.xaml
    /// </summary>
    public partial class _AddAppointment : UserControl, IGenericView
    {
        #region Property

        bool IsEdit = false;
        private bool isFocus;
        #endregion
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        bool IsReferringVetAccept = (Application.Current.Properties["UserSetting"] as UserSetting).IsReferringVetAccept;
        List<CommonModel> lstClient = new List<CommonModel>();

        private bool IsReferringVetAcceptValue;
        public _AddAppointment()
        {
            InitializeComponent();

            AppointmentModel obj = new AppointmentModel();
            this.DataContext = new AddAppointmentViewModel(obj);
            (this.DataContext as AddAppointmentViewModel).View = this;

            rowRecurrence.Height = new GridLength(0);
            row7.Height = new GridLength(0);
            row5.Height = new GridLength(0);
            // Falls back to "MM-dd-yyy" when the user has no date format set. The three date
            // pickers below share this pattern.
            string name = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat ?? "MM-dd-yyy";
            // Each picker gets its own en-US culture instance because the short date pattern is
            // then changed on that instance. The user's format replaces only the pattern, and
            // month and day names stay English.
            rcalDate.Culture = new System.Globalization.CultureInfo("en-US");
            rcalDate.Culture.DateTimeFormat.ShortDatePattern = name;
            rcalDailyStartDate.Culture = new System.Globalization.CultureInfo("en-US");
            rcalDailyStartDate.Culture.DateTimeFormat.ShortDatePattern = name;
            rcalDailyEndDate.Culture = new System.Globalization.CultureInfo("en-US");
            rcalDailyEndDate.Culture.DateTimeFormat.ShortDatePattern = name;
            #region Permissions


            // Find returns null when the user has no "_Calendar" permission entry, and the
            // property access on it then throws.
            btnSave.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Calendar").AddRecord);
            // Save stays visible when the calendar screen grants either add or edit rights. The
            // edit check runs only when the add check has already hidden it.
            if (btnSave.Visibility != Visibility.Visible)
                btnSave.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Calendar").EditRecord);

            btnDelete.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Calendar").DeleteRecord);

            // This block applies only to users whose role has bit 32 set. For them, an add-record
            // value of exactly 2 locks the client picker.
            if ((currentUser.CurrentUser.RoleBitValue & 32) == 32)
            {

                if (currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Calendar").AddRecord == 2)
                    rcbClient.IsEnabled = false;

            }
            #endregion

            // Pasting into the client box goes through OnPaste rather than the default paste.
            DataObject.AddPastingHandler(rcbClient, OnPaste);
        }
    }
}
