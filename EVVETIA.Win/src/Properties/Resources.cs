using System.Drawing;

namespace EVVETIA.Win.Properties
{
    /// <summary>
    /// Images of the program's Windows Forms dialogs. The close button's picture is not part of
    /// the sources, so it is a blank placeholder of the button's size.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap _closeButton;

        /// <summary>
        /// Picture of the dialogs' close button: a blank (transparent) 24x24 bitmap.
        /// </summary>
        internal static Bitmap close_btn
        {
            get
            {
                if (_closeButton == null)
                {
                    _closeButton = new Bitmap(24, 24);
                }
                return _closeButton;
            }
        }
    }
}
