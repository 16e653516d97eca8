/*
 * Shows the manage-practice list bound to a new ManagePracticeViewModel. Clicks on e-mail
 * hyperlinks are turned into mailto launches handed to the system.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using System.Diagnostics;
using EVVETIA.Win.ViewModels;
using Telerik.Windows;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _ListManagePractice.xaml
    /// </summary>
    public partial class _ListManagePractice : UserControl
    {
        #region Init

        public _ListManagePractice()
        {
            InitializeComponent();
            DataContext = new ManagePracticeViewModel();
        }

        #endregion

        #region Methods

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The address is read from the hyperlink's content, which is taken to be an
            // InlineUIContainer wrapping a TextBlock. The first such container's TextBlock text
            // becomes the address.
            TextBlock itemTextBlock = (TextBlock)LogicalTreeHelper.GetChildren(sender as Hyperlink).Cast<InlineUIContainer>().FirstOrDefault().Child;
            string email = "mailto:" + itemTextBlock.Text;
            try
            {
                // Starting a mailto URI leaves it to the system's default mail handler.
                Process.Start(email);
            }
            catch
            {
                // Any failure to start the mailto URI is reported as an invalid address, whatever
                // the real cause.
                MessageBox.Show("That e-mail address is invalid.", "E-mail error");
            }
        }

        #endregion
    }
}
