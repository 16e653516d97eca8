// Test-only stand-in for System.Windows.Visibility of WPF's PresentationCore, loaded under Mono.
namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}
