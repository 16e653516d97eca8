// Stand-in for Telerik UI for WPF: RadButton, a WPF button.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
        public static readonly DependencyProperty IsBackgroundVisibleProperty = DependencyProperty.Register(nameof(IsBackgroundVisible), typeof(bool), typeof(RadButton), new PropertyMetadata(true));

        /// <summary>
        /// Whether the button draws its background; false leaves only the content showing.
        /// </summary>
        public bool IsBackgroundVisible
        {
            get { return (bool)GetValue(IsBackgroundVisibleProperty); }
            set { SetValue(IsBackgroundVisibleProperty, value); }
        }
    }
}
