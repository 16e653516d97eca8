namespace EVVETIA.Objects.Models
{
    /// <summary>
    /// Common base of the models that are saved and read as a whole.
    /// </summary>
    public class BaseClass
    {
    }
}
