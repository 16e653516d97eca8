using System.Windows;

namespace EVVETIA.Win
{
    /// <summary>
    /// The EVVETIA program: starts with the splash screen (StartupUri) and holds the application
    /// resources and properties that every screen shares.
    /// </summary>
    public partial class App : Application
    {
    }
}
