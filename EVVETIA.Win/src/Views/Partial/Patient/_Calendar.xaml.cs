using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Patient;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// The calendar: the practice's appointments in a schedule; appointments are opened and
    /// booked in _AddAppointment.
    /// </summary>
    public partial class _Calendar : UserControl
    {
        public _Calendar()
        {
            InitializeComponent();
            DataContext = new CalendarViewModel(null);
            // Add follows the calendar's add right, as the appointment form's Save does.
            AddButton.Visibility = CommonMethod.IsShow(AppHelper.GetCurrentUserSetting().CurrentUser.Permissions.Find(x => x.ScreenName == "_Calendar").AddRecord);
        }

        /// <summary>
        /// Add: a new booking, in the slot selected if there is one.
        /// </summary>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            OpenAppointment(null, schedule.SelectedSlot?.Start);
        }

        /// <summary>
        /// Double-click: the appointment under the pointer opens; an empty slot books a new one
        /// there.
        /// </summary>
        private void schedule_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var task = schedule.SelectedAppointment as Task;
            if (task != null)
            {
                OpenAppointment((DataContext as CalendarViewModel).Find(task), null);
            }
            else if (schedule.SelectedSlot != null && AddButton.Visibility == Visibility.Visible)
            {
                OpenAppointment(null, schedule.SelectedSlot.Start);
            }
        }

        /// <summary>
        /// Opens _AddAppointment for the appointment (null: a new one, starting at start when
        /// given, as Display reads "StartTime").
        /// </summary>
        private static void OpenAppointment(AppointmentModel appointment, DateTime? start)
        {
            Application.Current.Properties.Remove("StartTime");
            if (start != null)
            {
                Application.Current.Properties.Add("StartTime", start.Value.ToString());
            }
            AppHelper.SetFormData(appointment);
            AppHelper.LoadView(new _AddAppointment());
        }
    }
}
