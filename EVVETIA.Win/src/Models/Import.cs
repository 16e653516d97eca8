namespace EVVETIA.Win.Models
{
    /// <summary>
    /// The import screen's model: the screen opens with a new one; what is imported is chosen on
    /// the screen (import type, file or source database).
    /// </summary>
    public class Import
    {
    }
}
