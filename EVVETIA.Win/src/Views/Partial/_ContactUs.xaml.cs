/*
 * Lets the user fill in a contact-us form and attach files, each shown as a row in the wpFiles
 * panel. The constructor builds a ContactUsViewModel over a new ContactUs model and gives it this
 * view through its View property, so the view model can call ShowMessage and Display. Picking
 * files adds one horizontal row per file, holding a type icon, a hyperlink and a delete button.
 * The delete button removes its own row, and the link opens the file. Display resets the form by
 * clearing the rows, the text inputs and the type selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.Models;
using System.Windows.Media.Imaging;
using WpfAppControl;
using System.Linq.Expressions;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using EVVETIA.Win.BusinessLogic;
using System.Windows.Threading;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _ContactUs.xaml
    /// </summary>
    public partial class _ContactUs : UserControl, IGenericView
    {
        #region Init

        public _ContactUs()
        {
            InitializeComponent();
            ContactUs model = new ContactUs();
            // View is set only after the view model's constructor has run, so that constructor
            // cannot rely on View.
            DataContext = new ContactUsViewModel(model);
             (DataContext as ContactUsViewModel).View = this;
        }

        #endregion

        #region Methods

        public void ShowMessage(string message)
        {
            MessageBox.Show(message);
        }
        /// <summary>
        /// The context argument is ignored. Index -1 leaves the type selector with nothing
        /// selected.
        /// </summary>
        public void Display(object context)
        {
            wpFiles.Children.Clear();
            txtTitle.Text = string.Empty;
            txtNotes.Clear();
            rcType.SelectedIndex = -1;
        }


        #endregion

        private void btnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // With multiselect on, one dialog can add several rows. Each dialog appends to the
            // rows already present rather than replacing them.
            dialog.Multiselect = true;
            if (dialog.ShowDialog() == true)
            {


                foreach (var filename in dialog.FileNames)
                {
                    var name = System.IO.Path.GetFileName(filename);
                    var file = filename;
                    var extension = System.IO.Path.GetExtension(filename);

                    WrapPanel wpContent = new WrapPanel();
                    wpContent.Orientation = System.Windows.Controls.Orientation.Horizontal;

                    // The link text drops the folder and extension, so C:\docs\plan.pdf shows as
                    // plan. The full path becomes the file URI that hyperlink_RequestNavigate
                    // opens.
                    Hyperlink link = new Hyperlink(new Run(System.IO.Path.GetFileNameWithoutExtension(name))) { NavigateUri = new Uri(file) };
                    link.RequestNavigate += new System.Windows.Navigation.RequestNavigateEventHandler(hyperlink_RequestNavigate);

             
                    var ico = "";
                    // Lowercasing makes .PDF match .pdf. Unlisted extensions, and files with no
                    // extension (GetExtension gives an empty string), fall through to the default
                    // icon.
                    switch (extension.ToLower())
                    {
                        case ".pdf":
                            ico = @"/Views/Images/Icons/ico_pdf.png"; break;
                        case ".doc":
                        case ".docx":
                            ico = @"/Views/Images/Icons/ico_doc.png"; break;
                        case ".xls":
                        case ".xlsx":
                            ico = @"/Views/Images/Icons/xls.png"; break;
                        case ".ppt":
                        case ".pptx":
                            ico = @"/Views/Images/Icons/ppt.png"; break;
                        case ".txt":
                            ico = @"/Views/Images/Icons/txt-con.png"; break;
                        case ".htm":
                        case ".html":
                            ico = @"/Views/Images/Icons/html.png"; break;
                        default:
                            ico = @"/Views/Images/Icons/jpg.jpg"; break;
                    }

                    Image imgType = new Image();
                    // Relative URIs resolve against the application's own resources, not the file
                    // system.
                    Uri uImage = new Uri((ico), UriKind.Relative);
                    imgType.Source = new BitmapImage(uImage);
                    imgType.Height = 25;
                    imgType.Width = 25;
                    imgType.Margin = new Thickness(0, 5, 5, 0);

                    TextBlock text = new TextBlock();
                    text.Inlines.Add(link);
                    text.Margin = new Thickness(0, 7, 10, 0);
                    text.FontSize = 14;


                    Image deleteImg = new Image();
                    Uri deleteImage = new Uri((@"/Views/Images/Icons/deleteMore.jpg"), UriKind.Relative);
                    deleteImg.Source = new BitmapImage(deleteImage);
                    deleteImg.Height = 25;
                    deleteImg.Width = 25;

                    Button btn = new Button();
                    btn.Height = 25;
                    btn.Width = 25;
                    btn.Content = deleteImg;
                    // Each row gets its own delete button, and all of them share btn_Click.
                    btn.Click += new RoutedEventHandler(btn_Click);
                    btn.Margin = new Thickness(0, 5, 15, 0);

                    wpContent.Children.Add(imgType);
                    wpContent.Children.Add(text);
                    wpContent.Children.Add(btn);

                    // The row is added last so it appears with all three children already in
                    // place.
                    wpFiles.Children.Add(wpContent);
                }
            }
        }

        protected void btn_Click(object sender, EventArgs e)
        {
            // The button is a direct child of its row WrapPanel, so its Parent is exactly the row
            // to remove. The other rows are untouched.
            wpFiles.Children.Remove((sender as Button).Parent as WrapPanel);
        }

        void hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Starts the link's absolute file URI as a process so the system opens the file.
            // Marking the event handled stops any further handling of the navigation.
            Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        /// <summary>
        /// Returns to the home page through the application's main window, which is cast to Main.
        /// </summary>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            (System.Windows.Application.Current.MainWindow as Main).ShowHomePage();
        }
    }
}
