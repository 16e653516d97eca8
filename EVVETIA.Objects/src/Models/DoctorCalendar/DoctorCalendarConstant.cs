using EVVETIA.Objects.Constants;

namespace EVVETIA.Objects.Models.DoctorCalendar
{
    /// <summary>
    /// Appointment types under the names the calendar's appointment form uses when the type
    /// changes; each value is the type code of AppointmentType (the values rcbType holds).
    /// FollowUp and DiseaseManagement are the phone call and e-mail to the referring vet, and
    /// PracticeAppt the practice's own appointment (Other).
    /// </summary>
    public enum DoctorCalendarConstant
    {
        Consult = AppointmentType.Consultation,
        CPConsult = AppointmentType.ConsultAndProcedure,
        Procedure = AppointmentType.Procedure,
        Recheck = AppointmentType.Recheck,
        Technician = AppointmentType.TechnicianAppointment,
        Phone = AppointmentType.PhoneOwner,
        Email = AppointmentType.EmailOwner,
        FollowUp = AppointmentType.PhoneRefVet,
        DiseaseManagement = AppointmentType.EmailRefVet,
        PracticeAppt = AppointmentType.Other
    }
}
