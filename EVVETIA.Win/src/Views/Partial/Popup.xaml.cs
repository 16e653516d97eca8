/*
 * Defines a popup window that loads its XAML content and then disables itself, so its contents
 * take no user input.
 */
using System.Windows;
using System.Windows.Controls;
using EVVETIA.Win.Helpers;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for Popup.xaml
    /// </summary>
    public partial class Popup : Window
    {
        
        public Popup()
        {
            InitializeComponent();
            this.IsEnabled = false;
            
        }

    }
}
