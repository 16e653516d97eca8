namespace BusinessObjects.Model
{
    /// <summary>
    /// Common base of the chart models that are saved and read as a whole.
    /// </summary>
    public class BaseClass
    {
    }
}
