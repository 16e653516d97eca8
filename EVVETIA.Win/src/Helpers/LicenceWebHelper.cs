namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Helper of the licence pages of the EVVETIA web site. The main window makes one when its
    /// page loads and calls nothing on it; the licence and subscription checks themselves are
    /// made at sign-in through the web API.
    /// </summary>
    public class LicenceWebHelper
    {
    }
}
