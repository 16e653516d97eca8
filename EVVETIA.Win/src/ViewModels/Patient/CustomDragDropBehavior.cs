/*
 * Customises drag, drop and resize of appointments in a Telerik ScheduleView. The Can* overrides
 * decide whether an operation may start or land. Drop snaps the first destination slot's start to
 * a quarter hour and checks that both ends fall on allowed minutes. It then sends the new times to
 * the server and applies the move through base.Drop only when the reply parses to Ok. The user
 * setting held in a field supplies the date format and the modifying user's ID; CanDrop,
 * CanStartDrag and Drop each check connectivity first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ScheduleView;
using System.Dynamic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;
using BO = BusinessObjects;
using EVVETIA.Win.Classes;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Views.Partial;

namespace EVVETIA.Win.ViewModels.Patient
{
    public class CustomDragDropBehavior : ScheduleViewDragDropBehavior
    {

        /// <summary>
        /// Read once when the behavior is constructed; Drop uses its DateFormat for the time
        /// strings and CurrentUser.ID as the modifier.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        public override bool CanDrop(DragDropState state)
        {
            // When offline, the notice is shown, the checks below are skipped, and the result
            // still comes from base.CanDrop.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
            }
            else
            {
                // A drop made while Ctrl is held is refused outright.
                if (state.IsControlPressed)
                {
                    return false;
                }

                // Without a destination appointments source there is nothing to drop into, so the
                // drop is refused.
                if (state.DestinationAppointmentsSource == null)
                {
                    return false;
                }
                // An appointment that ends at midnight (00:00) is refused; a day ends at 23:59.
                if (state.Appointment.End.Hour == 0 && state.Appointment.End.Minute == 0)
                {
                    return false;
                }
            }
            return base.CanDrop(state);
        }

        public override bool CanStartDrag(DragDropState state)
        {

            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
            }
            else
            {
                // One or two dragged appointments go on to the base check; three or more are
                // refused.
                if (state.DraggedAppointments.Count() > 2)
                {
                    return false;
                }
            }
            return base.CanStartDrag(state);
        }
        public override void Drop(DragDropState state)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            // Every path after this line calls CommonResource.RemoveCursor before returning, so
            // the wait cursor is always cleared.
            Mouse.OverrideCursor = Cursors.Wait;
            dynamic appDynamic = new ExpandoObject();


            // Only the first destination slot is adjusted and saved; First throws if the
            // collection is empty.
            var dC = state.DestinationSlots.First();

            // Only appointments with this exact subject get the midnight-end check before saving.
            if (((DragDropSlot)dC).Appointment.Subject == "New appointment")
            {
                var end = ((DragDropSlot)dC).Appointment.End;
                if (end.Hour == 0 && end.Minute == 0)
                {
                    base.DragDropCanceled(state);
                    frmAllertConfirmFor_OK windowDialog = new frmAllertConfirmFor_OK("EVVETIA Notice", "Save failed.", false);
                    windowDialog.ShowDialog();
                    CommonResource.RemoveCursor();
                    return;
                }
            }

            // The end is read from the slot's appointment before snapping; an end of exactly 23:59
            // marks a slot that must still end at 23:59 after the start moves.
            var end1 = ((DragDropSlot)dC).Appointment.End;
            var start1 = dC.Start;
            // Each branch rounds the start to the nearest quarter hour: 7 or fewer minutes past a
            // quarter round down, 8 or more round up. The end moves by the same amount, keeping
            // the length. For example 10:05 becomes 10:00, and 10:10 becomes 10:15 with the end
            // shifted by +5.
            if (start1.Minute < 15 && start1.Minute != 0)
            {
                int checkMin = 15 - dC.Start.Minute;
                int endMinutiesSelect = dC.Start.Minute;
                if (endMinutiesSelect <= 7)
                {
                    dC.Start = dC.Start.AddMinutes(-endMinutiesSelect);
                    if (end1.Minute == 59 && end1.Hour == 23)
                    {
                        // Re-derives a 23:59 end on the start's day: start 22:45 gives 1 hour and
                        // 14 minutes added, landing on 23:59 again.
                        int hrs = 23 - dC.Start.Hour;
                        int mins = 59 - dC.Start.Minute;
                        dC.End = ((DateSpan)dC).Start.AddHours(hrs).AddMinutes(mins);
                    }
                    else
                    {
                        ((DateSpan)dC).End = dC.End.AddMinutes(-endMinutiesSelect);
                    }
                }
                else
                {
                    dC.Start = dC.Start.AddMinutes(checkMin);
                    if (end1.Minute == 59 && end1.Hour == 23)
                    {
                        int hrs = 23 - dC.Start.Hour;
                        int mins = 59 - dC.Start.Minute;
                        dC.End = ((DateSpan)dC).Start.AddHours(hrs).AddMinutes(mins);
                    }
                    else
                    {
                        ((DateSpan)dC).End = dC.End.AddMinutes(checkMin);
                    }
                }
            }
            else if (start1.Minute < 30 && start1.Minute != 15 && start1.Minute != 0)
            {
                // Minutes 16 to 29, measured from the quarter: 22 gives 7, so the start goes back
                // to :15; 23 gives 8, so it moves forward 7 to :30.
                int checkMin = 30 - dC.Start.Minute;
                int endMinutiesSelect = dC.Start.Minute - 15;
                if (endMinutiesSelect <= 7)
                {
                    dC.Start = dC.Start.AddMinutes(-endMinutiesSelect);
                    if (end1.Minute == 59 && end1.Hour == 23)
                    {
                        int hrs = 23 - dC.Start.Hour;
                        int mins = 59 - dC.Start.Minute;
                        dC.End = ((DateSpan)dC).Start.AddHours(hrs).AddMinutes(mins);
                    }
                    else
                    {
                        ((DateSpan)dC).End = dC.End.AddMinutes(-endMinutiesSelect);
                    }
                }
                else
                {
                    dC.Start = dC.Start.AddMinutes(checkMin);
                    if (end1.Minute == 59 && end1.Hour == 23)
                    {
                        int hrs = 23 - dC.Start.Hour;
                        int mins = 59 - dC.Start.Minute;

                        dC.End = ((DateSpan)dC).Start.AddHours(hrs).AddMinutes(mins);
                    }
                    else
                    {
                        ((DateSpan)dC).End = dC.End.AddMinutes(checkMin);
                    }
                }
            }
            else if (start1.Minute < 45 && start1.Minute != 30 && start1.Minute != 15 && start1.Minute != 0)
            {
                // Minutes 31 to 44, measured from :30 and rounding to :30 or :45 by the same rule.
                int checkMin = 45 - dC.Start.Minute;
                int endMinutiesSelect = dC.Start.Minute - 30;
                if (endMinutiesSelect <= 7)
                {
                    dC.Start = dC.Start.AddMinutes(-endMinutiesSelect);
                    if (end1.Minute == 59 && end1.Hour == 23)
                    {
                        int hrs = 23 - dC.Start.Hour;
                        int mins = 59 - dC.Start.Minute;

                        dC.End = ((DateSpan)dC).Start.AddHours(hrs).AddMinutes(mins);
                    }
                    else
                    {
                        ((DateSpan)dC).End = dC.End.AddMinutes(-endMinutiesSelect);
                    }
                }
                else
                {
                    dC.Start = dC.Start.AddMinutes(checkMin);
                    if (end1.Minute == 59 && end1.Hour == 23)
                    {
                        int hrs = 23 - dC.Start.Hour;
                        int mins = 59 - dC.Start.Minute;

                        dC.End = ((DateSpan)dC).Start.AddHours(hrs).AddMinutes(mins);
                    }
                    else
                    {
                        ((DateSpan)dC).End = dC.End.AddMinutes(checkMin);
                    }
                }
            }
            else if (start1.Minute < 60 && start1.Minute != 45 && start1.Minute != 15 && start1.Minute != 30 && start1.Minute != 0)
            {
                // Minutes 46 to 59: 53 gives 8, so 7 minutes are added and AddMinutes rolls the
                // start into the next hour at :00.
                int checkMin = 60 - dC.Start.Minute;
                int endMinutiesSelect = dC.Start.Minute - 45;
                if (endMinutiesSelect <= 7)
                {
                    dC.Start = dC.Start.AddMinutes(-endMinutiesSelect);
                    if (end1.Minute == 59 && end1.Hour == 23)
                    {
                        int hrs = 23 - dC.Start.Hour;
                        int mins = 59 - dC.Start.Minute;

                        dC.End = ((DateSpan)dC).Start.AddHours(hrs).AddMinutes(mins);
                    }
                    else
                    {
                        ((DateSpan)dC).End = dC.End.AddMinutes(-endMinutiesSelect);
                    }
                }
                else
                {
                    dC.Start = dC.Start.AddMinutes(checkMin);

                    if (end1.Minute == 59 && end1.Hour == 23)
                    {
                        int hrs = 23 - dC.Start.Hour;
                        int mins = 59 - dC.Start.Minute;

                        dC.End = ((DateSpan)dC).Start.AddHours(hrs).AddMinutes(mins);
                    }
                    else
                    {
                        ((DateSpan)dC).End = dC.End.AddMinutes(checkMin);
                    }
                }
            }
            else if (end1.Minute == 59 && end1.Hour == 23)
            {
                // The start is already on a quarter, so only a 23:59 end is recomputed.
                int hrs = 23 - dC.Start.Hour;
                int mins = 59 - dC.Start.Minute;
                dC.End = ((DateSpan)dC).Start.AddHours(hrs).AddMinutes(mins);
            }

            // Seconds and any fraction are dropped so that the minute checks and the time strings
            // use whole minutes.
            var startDate = new DateTime(((DateSpan)dC).Start.Year, ((DateSpan)dC).Start.Month, ((DateSpan)dC).Start.Day, ((DateSpan)dC).Start.Hour, ((DateSpan)dC).Start.Minute, 00);

            var endDate = new DateTime(((DateSpan)dC).End.Year, ((DateSpan)dC).End.Month, ((DateSpan)dC).End.Day, ((DateSpan)dC).End.Hour, ((DateSpan)dC).End.Minute, 00);
            var startMinute = startDate.Minute;
            var endMinute = endDate.Minute;


            Task task = null;
            try
            {
                // A failed cast throws; the catch turns that into null so the single cancel path
                // below handles it.
                task = (Task)state.Appointment;
            }
            catch (Exception)
            {
                task = null;
            }
            // Without the task there is no appointment ID to send, so the drag is cancelled and
            // the save-failed notice is shown.
            if (task == null)
            {
                base.DragDropCanceled(state);
                frmAllertConfirmFor_OK windowDialog = new frmAllertConfirmFor_OK("EVVETIA Notice", "Save failed.", false);
                windowDialog.ShowDialog();
                CommonResource.RemoveCursor();
                return;
            }
            var appointmentId = task.AptId;

            // Only the start is snapped, so the end can still be misaligned, for example when a
            // 40-minute appointment moves to 10:00 and ends at 10:40. The start must then be on
            // :00, :15, :30 or :45, and the end on one of those or :59, the 23:59 day end.
            // Anything else shows the interval notice and nothing is saved.
            switch (startMinute)
            {
                case 0:
                case 15:
                case 30:
                case 45:
                    {
                        switch (endMinute)
                        {
                            case 0:
                            case 15:
                            case 30:
                            case 45:
                            case 59:
                                {

                                    appDynamic.appointmentId = appointmentId;
                                    // The time strings combine the user's date pattern with a
                                    // 12-hour clock and AM/PM designator.
                                    appDynamic.startTime = startDate.ToString(currentUser.DateFormat + " h:mm:ss tt");
                                    appDynamic.endTime = endDate.ToString(currentUser.DateFormat + " h:mm:ss tt");
                                    appDynamic.modifiedById = currentUser.CurrentUser.ID;

                                    // Sends the appointment ID, new start, new end and modifier to
                                    // the update-slot route; the outcome is carried as text in the
                                    // response's Message.
                                    var updateResponse = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Patient.UPDATE_APPOINTMENT_SLOT, SourceIdenfifier.EVVETIA, appDynamic);
                                  
                                    ResponseProxyStatus code = ResponseProxyStatus.Ok;
                                    // If Message does not parse, TryParse writes the enum's zero
                                    // value into code, replacing the Ok set above.
                                    Enum.TryParse(updateResponse.Message, out code);
                                    switch (code)
                                    {
                                        case ResponseProxyStatus.Ok:
                                            // Only here is the move applied to the schedule; until
                                            // the server accepts it the appointment stays where it
                                            // was.
                                            base.Drop(state);
                                            break;
                                        case ResponseProxyStatus.NotFound:
                                        // These statuses show the save-failed notice. Any other
                                        // status falls through with no message, and the
                                        // appointment is neither moved nor cancelled.
                                        case ResponseProxyStatus.ExceptionFailure:
                                        case ResponseProxyStatus.InvalidRequest:
                                            frmAllertConfirmFor_OK windowDialog = new frmAllertConfirmFor_OK("EVVETIA Notice", "Save failed.", false);
                                            windowDialog.ShowDialog();
                                            CommonResource.RemoveCursor();
                                            break;
                                    }
                                    break;
                                }
                            default:
                                {
                                    // Reached when the start is aligned but the end minute is not
                                    // one of the allowed values.
                                    frmAllertConfirmFor_OK windowDialog = new frmAllertConfirmFor_OK("EVVETIA Notice", "Start and end must be to the nearest 15 \n minute intervals on the hour.", false);
                                    windowDialog.ShowDialog();
                                    CommonResource.RemoveCursor();
                                    break;
                                }
                        }
                        break;
                    }
                default:
                    {
                        // Reached when the snapped start minute is not a quarter hour.
                        frmAllertConfirmFor_OK windowDialog = new frmAllertConfirmFor_OK("EVVETIA Notice", "Start and end must be to the nearest 15 \n minute intervals on the hour.", false);
                        windowDialog.ShowDialog();
                        CommonResource.RemoveCursor();
                        break;
                    }
            }
            CommonResource.RemoveCursor();
        }

        public override void DragDropCompleted(DragDropState state)
        {
            // The drag is cancelled only when there is no destination source. The base completion
            // handling is not called, so any other completion is left to what Drop already did.
            if (state.DestinationAppointmentsSource == null)
            {
                base.DragDropCanceled(state);
            }
        }

        public override bool CanResize(DragDropState state)
        {
            // A resize is allowed only when the new slot is longer than 30 minutes and at most 2
            // hours. Exactly 30 minutes is refused, 45 minutes passes, 2 hours passes and 2 hours
            // 15 minutes is refused.
            var first = state.DestinationSlots.First();
            var diff = first.End - first.Start;
            var interval = new TimeSpan(0, 30, 0);
            var interval1 = new TimeSpan(02, 0, 0);

            if (diff > interval && diff <= interval1)
                return base.CanResize(state);
            return false;
        }

        public override bool CanStartResize(DragDropState state)
        {
            // A resize can start only for an appointment with a time marker; unmarked appointments
            // stay fixed.
            var appointment = state.Appointment as Appointment;
            if (appointment.TimeMarker == null)
                return false;
            return base.CanStartResize(state);
        }

        /// <summary>
        /// The body is empty and base.Resize is not called, so a resize that passes CanResize
        /// changes nothing here.
        /// </summary>
        public override void Resize(DragDropState state)
        {
        }

        public override IEnumerable<IOccurrence> ConvertDraggedData(object data)
        {
            // Returns the base conversion unchanged.
            var list = base.ConvertDraggedData(data);
            return list;
        }

    }
}
