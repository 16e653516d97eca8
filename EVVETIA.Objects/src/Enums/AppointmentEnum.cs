using EVVETIA.Objects.Constants;

namespace EVVETIA.Objects.Enums
{
    /// <summary>
    /// Appointment types under the names the appointment form's Display uses; each value is the
    /// type code of AppointmentType (the values rcbType holds). The five patient types come in
    /// the same order as there: ExamNote is a consultation, NonAnesthesiaProcedure a consult and
    /// procedure, Procedure a procedure, SurgeryNote a recheck and Treatment a technician
    /// appointment. Phone and Email go to the owner, Referral and ReferralEmail to the referring
    /// vet, and ProcedureNote is the practice's own appointment (Other).
    /// </summary>
    public enum AppointmentEnum
    {
        ExamNote = AppointmentType.Consultation,
        NonAnesthesiaProcedure = AppointmentType.ConsultAndProcedure,
        Procedure = AppointmentType.Procedure,
        SurgeryNote = AppointmentType.Recheck,
        Treatment = AppointmentType.TechnicianAppointment,
        Phone = AppointmentType.PhoneOwner,
        Email = AppointmentType.EmailOwner,
        Referral = AppointmentType.PhoneRefVet,
        ReferralEmail = AppointmentType.EmailRefVet,
        ProcedureNote = AppointmentType.Other
    }
}
