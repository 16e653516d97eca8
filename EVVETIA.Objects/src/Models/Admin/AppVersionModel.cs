namespace EVVETIA.Objects.Models.Admin
{
    /// <summary>
    /// The newest release of the application, as sign-in reports it when the running version is
    /// older: its version, where to download its installer, and IsForce, by which the sign-in
    /// window chooses between its two upgrade notices.
    /// </summary>
    public class AppVersionModel
    {
        public string Version { get; set; }
        public string DownloadLink { get; set; }
        public bool IsForce { get; set; }
    }
}
