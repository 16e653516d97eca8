namespace EVVETIA.Win.ViewModels.Common
{
    /// <summary>
    /// IDs of the countries whose choice changes a form's layout; the same IDs CommonResource.BindCountry
    /// lists (1 United States, 2 Canada, 3 Other). Canada and the United States pick a state from a
    /// list, every other country types it.
    /// </summary>
    public enum CountryEnum
    {
        UnitedStates = 1,
        Canada = 2,
        Others = 3
    }
}
