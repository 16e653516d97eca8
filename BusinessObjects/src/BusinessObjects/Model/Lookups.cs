/*
 * Defines the integer-backed lookup codes that the model uses for animals, users, appointments,
 * notes, master data categories and dental and anesthetic charts. Some enums start at 1, some
 * carry larger explicit codes, and the rest take implicit values from 0 in declaration order.
 * Members are compared, stored or cast as their integer values, so renumbering or reordering
 * changes what existing values mean.
 */
namespace BusinessObjects.Model
{
    /// <summary>
    /// Numbering starts at 1, so default(Sex), which is 0, matches no member.
    /// </summary>
    public enum Sex
    {
        Male = 1,
        Female = 2,
        Male_Neutered = 3,
        Female_Spayed = 4
    }

    public enum SpeciesType
    { 
        Canine = 1,
        Feline = 2,
    }

    /// <summary>
    /// //Mesial, Buccal, Distal, Palatal
    /// Buccal(Root Abs)
    /// Lingual(Root Abs)
    /// </summary>
    public enum PALPPDType
    {
        /// <summary>
        /// No explicit values, so Mesial is 0 and Broots is 5, and inserting a member shifts every
        /// value after it.
        /// </summary>
        Mesial,
        Buccal,
        Distal,
        Palatal,
        lingual,
        Broots
    }

    public enum RolePermission
    {
        /// <summary>
        /// NoAccess is 0, so an unset RolePermission defaults to no access.
        /// </summary>
        NoAccess,
        AllRecords,
        RelatedRecords
    }

    public enum BreedType
    { 
        Hospital=1,
        City=2,
        State=3,
        Country=4,
    }

    public enum Sedation
    {
        /// <summary>
        /// Each value is a distinct power of two, so several can be combined into one integer with
        /// bitwise OR.
        /// </summary>
        None = 1,
        M1 = 2,
        M2 = 4,
        M3 = 8
    }

    public enum WeightUOM
    {
        kg=345,
        lbs=346
    }

    public enum DoseUOM
    {
        mg=392,
        ug=393,
        ml=433
    }

    public enum TempUOM
    {
        Celcius=423,
        Farenheit=424
    }

    public enum UserRole
    {
        /// <summary>
        /// Each role is a distinct power of two, so a role set fits in one integer, for example
        /// PracVet | VetTech = 12.
        /// </summary>
        SysAdmin = 1,
        PracAdmin = 2,
        PracVet = 4,
        VetTech = 8,
        RefVet = 16,
        Client = 32,
        Receptionist = 64,
        PracticeManager = 128
    }
    public enum AppointmentType
    {
        Consultation=350,
        ConsultAndProcedure=351,
        Procedure=352,
        Recheck=353,
        PhoneOwner=354,
        EmailOwner=355,
        PhoneRefVet=356,
        EmailRefVet=357,
        Other=441
    }

    public enum DiagnosisProcedureType
    { Diagnosis, Procedure };
    
    public enum NoteType
    {
        Contact_Us = 1,
        Appointment = 2,
        BodyWeight = 3,
        Consultation = 4,
        Recheck = 5,
        MedicalHistory=6,
        AnnotatedClientEducation=7,
        AnestheticChart=8,
        DentalChart=9,
        Practice=10,
        BoneSoftTissueChart=11,
        MasterProblemList=12,
        HospitalFlowsheetandNotes=13,
        CaseSummary=14,
    }

    public enum MasterType
    {
        Species=1,
        StateCatBreed=2,
        DogBreed=3,
        Colour=4,
        WeightUOM=5,
        ContactUs=6,
        AppointmentType=7,
        Currency=8,
        DiagnosisCategory=9,
        ProcedureCategory=10,
        Inhalant=11,
        Circuit=12,
        CRI=13,
        CatheterLocation=14,
        DoseUOM=15,
        PlaqueIndex=16,
        CalculusIndex=17,
        FurcationExposure=18,
        Mobility=19,
        GingivitisIndex=20,
        PeriodondalDisease=21,
        Dentition=22,
        PremedicationRoute=23,
        TemperatureUOM=24,
        ToothColor=25,
        InductionRoute=26,
        AsaCetegory=27,
        TemplatesTagsList = 28,  
    }
    public enum IVCatheterLocation
    {
        LF=388,
        RF=389,
        LH=390,
        RH=391
    }
    public enum AnestheticChartDetailType
    { 
        Premedication = 1,
        Induction=2,
    }

    public enum ChartType
    { 
        BoneSoftTissueChart = 1,
        DentalChart = 2,
    }

    public enum OtherDetailType
    {
        /// <summary>
        /// Implicit values run from 0 for FurcationExposure to 7 for AttachmentLoss.
        /// </summary>
        FurcationExposure,
        Mobility,
        GingivitisIndex,
        Gingivalbleedingindex,
        PeriodontalDisease,
        Diagnosis,
        Procedure,
        AttachmentLoss,
     }
    
    public enum AppointmentImportance
    {
        /// <summary>
        /// Low is 0, so an uninitialised importance reads as Low, not Normal.
        /// </summary>
        Low,
        Normal,
        High
    }

}
