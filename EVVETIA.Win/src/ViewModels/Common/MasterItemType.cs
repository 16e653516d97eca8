namespace EVVETIA.Win.ViewModels.Common
{
    /// <summary>
    /// IDs of the fixed master items that CommonResource lists for the dropdowns; the ID, not the
    /// name or position, is what a record stores. Each group has its own block of numbers.
    /// </summary>
    public enum MasterItemType
    {
        // Procedure categories
        ProcedureCategories_Diagonistics = 100,
        ProcedureCategories_Endodontics = 101,
        ProcedureCategories_OralMedicine = 102,
        ProcedureCategories_OralSurgery = 103,
        ProcedureCategories_Orthodontics = 104,
        ProcedureCategories_Periodontics = 105,
        ProcedureCategories_RestorationProsthodontics = 106,

        // Periodontal disease (PDD) stages; PDD5 is the blank choice
        Periodontal_PDD1 = 200,
        Periodontal_PDD2 = 201,
        Periodontal_PDD3 = 202,
        Periodontal_PDD4 = 203,
        Periodontal_PDD5 = 204,

        // Temperature units
        Periodontal_TempUnitCelcius = 210,
        Periodontal_TempUnitFarenheit = 211,

        // Furcation exposure; FE4 is the blank choice
        Periodontal_FE0 = 220,
        Periodontal_FE1 = 221,
        Periodontal_FE2 = 222,
        Periodontal_FE3 = 223,
        Periodontal_FE4 = 224,

        // Mobility; Mobility4 is the blank choice
        Periodontal_Mobility0 = 230,
        Periodontal_Mobility1 = 231,
        Periodontal_Mobility2 = 232,
        Periodontal_Mobility3 = 233,
        Periodontal_Mobility4 = 234,

        // Gingival bleeding index; GBI5 is the blank choice
        Periodontal_GBI0 = 240,
        Periodontal_GBI1 = 241,
        Periodontal_GBI2 = 242,
        Periodontal_GBI3 = 243,
        Periodontal_GBI4 = 244,
        Periodontal_GBI5 = 245,

        // Periodontal disease score
        Periodontal_PDScore0 = 250,
        Periodontal_PDScore1 = 251,
        Periodontal_PDScore2 = 252,
        Periodontal_PDScore3 = 253,
        Periodontal_PDScore4 = 254,

        // Gingival index; GI4 is the blank choice
        Periodontal_GI0 = 260,
        Periodontal_GI1 = 261,
        Periodontal_GI2 = 262,
        Periodontal_GI3 = 263,
        Periodontal_GI4 = 264,

        // Dentition of a patient chart
        PatientChart_Dentition_Permanent = 300,
        PatientChart_Dentition_Deciduous = 301
    }
}
