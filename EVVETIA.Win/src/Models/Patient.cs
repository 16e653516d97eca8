namespace EVVETIA.Win.Models
{
    /// <summary>
    /// One patient as the patient screens hand it on. The add patient screen opens with a blank
    /// one; the medical history screens fill their own members (partial: each screen's members
    /// may stand in a piece of its own).
    /// </summary>
    public partial class Patient
    {
    }
}
