using System.Windows;

namespace EVVETIA.Win.BusinessLogic.Controller
{
    /// <summary>
    /// Turns a screen right (0 for none, else the role's access value) into a control's visibility.
    /// </summary>
    public static class VisibilityExtensions
    {
        public static Visibility IsShow(int right)
        {
            return right > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
