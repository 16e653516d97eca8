/*
 * Lets the user pick one title from four buttons, using each button's IsDefault flag as the
 * selection marker. The constructor preselects Mr, and each click handler sets its own button and
 * clears the other three, so exactly one stays selected.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using System.Windows;
using System.Windows.Controls;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _Subscriptions.xaml
    /// </summary>
    public partial class _Subscriptions : UserControl
    {
        #region Constructor
        public _Subscriptions()
        {
            InitializeComponent();
            btnMr.IsDefault = true;
        }
        #endregion

        /// <summary>
        /// A new title button must be cleared in every handler, or an earlier selection would stay
        /// set alongside it.
        /// </summary>
        private void btnMr_Click(object sender, RoutedEventArgs e)
        {
            btnMr.IsDefault = true;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnDr.IsDefault = false;
        }

        private void btnMrs_Click(object sender, RoutedEventArgs e)
        {
            btnMr.IsDefault = false;
            btnMrs.IsDefault = true;
            btnMs.IsDefault = false;
            btnDr.IsDefault = false;
        }

        private void btnMs_Click(object sender, RoutedEventArgs e)
        {
            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = true;
            btnDr.IsDefault = false;
        }

        private void btnDr_Click(object sender, RoutedEventArgs e)
        {
            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnDr.IsDefault = true;
        }
    }
}
