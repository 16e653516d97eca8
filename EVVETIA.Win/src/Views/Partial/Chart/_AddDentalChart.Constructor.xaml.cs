/*
 * Code-behind for the dental chart entry view. Its field initializers copy the current user's
 * chart display switches from the application-wide "UserSetting" property, and the constructor
 * sets up the date pickers and collapses the optional rows. The client and patient combo boxes
 * share one pattern: a value counts as selected when SelectedValue parses to a non-empty Guid. The
 * mouse-up and drop-down-closed handlers use that test to decide where focus goes and when the
 * client search is reset.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Chart;
using EVVETIA.Win.Views.Partial.Chart;
using BusinessObjects;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Image = System.Windows.Controls.Image;
using IDataObject = System.Windows.Forms.IDataObject;
using Size = System.Drawing.Size;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using System.IO.Packaging;
using System.Windows.Threading;
using AForge.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Controls.Primitives;
using System.Dynamic;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for _AddDentalChart.xaml
    /// </summary>
    public partial class _AddDentalChart : BaseUserControl, IGenericView
    {
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public string searchtext { get; set; }
        public List<DentalChartDetail> ListDentalChartDetails { get; set; }
        public List<DentalChartOtherDetail> ListLowerGrid { get; set; }
        public DentalChart ListDentalChartRgv { get; set; }
        public string ListMlocValue = "";

        public string ListMlocFunctionalValue = "";
        /// <summary>
        /// Each of these initializers casts Application.Current.Properties["UserSetting"] with
        /// "as", so that entry must already hold a UserSetting when the view is built.
        /// </summary>
        private bool IsFE = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsFESelected;
        private bool IsMobility = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsMobilitySelected;
        private bool IsGI = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsGISelected;
        private bool IsPD = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsPDSelected;
        private bool IsCH = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsCHSelected;
        private bool IsPALBR = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsPALBRSelected;
        private bool IsGBIBR = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsGBIBRSelected;
        private bool IsWorstPDScore = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsWorstPDScore;
        private bool IsRADtaken = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsRADtaken;
        private bool IsPIandCI = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsPlaqueandCalculusIndex;
        private bool IsCanineSelected = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsCanineSelected;
        private bool IsDentalChartSettings = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).IsDentalChartSettings; 

        List<CommonModel> lstClient = new List<CommonModel>();
        string imageFilePath = string.Empty;
        private bool handleSelection = true;
        /// <summary>
        /// Read once per instance from the application config's appSettings; the value is null when
        /// the key is absent.
        /// </summary>
        private readonly string IsProductionDate = ConfigurationManager.AppSettings["IsProductionDate"];
        public List<FileModel> FileDetails { get; set; }

        public _AddDentalChart()
        {
            InitializeComponent();
            // The view model is the one the chart was opened with (AppHelper.LoadView), which
            // Main's DataTemplate hands on as DataContext; it gets this view once it arrives, so
            // it has no view while its own constructor runs.
            DataContextChanged += (sender, e) => { if (DataContext is AddDentalChartViewModel viewModel) viewModel.View = this; };

            // The pattern is applied to five separate pickers. Each picker gets its own new en-US
            // CultureInfo, which is writable, so changing its ShortDatePattern affects only that
            // control. With no stored format, every picker falls back to "MM-dd-yyyy".
            var Dateformat = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            txtDate.Culture = new CultureInfo("en-US");
            txtDate.Culture.DateTimeFormat.ShortDatePattern = Dateformat ?? "MM-dd-yyyy";
            txtPatientDob.Culture = new CultureInfo("en-US");
            txtPatientDob.Culture.DateTimeFormat.ShortDatePattern = Dateformat ?? "MM-dd-yyyy";
            txtCreationDate.Culture = new CultureInfo("en-US");
            txtCreationDate.Culture.DateTimeFormat.ShortDatePattern = Dateformat ?? "MM-dd-yyyy";
            txtRecordDate.Culture = new CultureInfo("en-US");
            txtRecordDate.Culture.DateTimeFormat.ShortDatePattern = Dateformat ?? "MM-dd-yyyy";
            txtCurrentDate.Culture = new CultureInfo("en-US");
            txtCurrentDate.Culture.DateTimeFormat.ShortDatePattern = Dateformat ?? "MM-dd-yyyy";
            
            // Mobility and PD display
            btnrow0.Height = new GridLength(0);
            btnrow1.Height = new GridLength(0);
            btnrow2.Height = new GridLength(0);
            btnrow3.Height = new GridLength(0);

            // Occlusion display
            btnOcclusionRow.Height = new GridLength(0);
            IsCHrow.Height = new GridLength(0);
            wrpCrownHeight.Visibility = Visibility.Collapsed;

            // Mloc Prompt display
            lblRADtaken.Visibility = Visibility.Collapsed;
            chkRADtaken.Visibility = Visibility.Collapsed;
            IsthemalocclusionfunctionalpromptRow.Height = new GridLength(0);


            txtNotes.FontSize = 12;
            // Tests a single role bit: a RoleBitValue of 33 gives 33 & 32 = 32 and enters this
            // branch, while 31 gives 0 and skips it.
            if ((currentUser.CurrentUser.RoleBitValue & 32) == 32)
            {
                // List.Find returns the first permission whose ScreenName is "_ListDentalChart".
                // An AddRecord value of 2 locks the client choice on this view.
                var scrnRole = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListDentalChart");
                if (scrnRole.AddRecord == 2)
                {
                    rcbClient.IsEnabled = false;
                }
            }
            DataObject.AddPastingHandler(rcbClient, this.OnPaste);
        }
        public void ShowMessage(string message)
        {

        }
        private void RadComboBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A null SelectedValue maps to Guid.Empty. Any other value is turned into text and
            // parsed by the Guid constructor, which throws FormatException if the text is not a
            // Guid.
            Guid? selectItemID = rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());
            Guid? selectOtherID = rcbPatient.SelectedValue == null ? Guid.Empty : new Guid(rcbPatient.SelectedValue.ToString());

            RadComboBox _cbo = (RadComboBox)sender;
            // The editable text box exists only in the combo's template, so it is looked up by its
            // part name. The lookup yields null until the template is applied.
            TextBox _tbo = _cbo.Template.FindName("PART_EditableTextBox", _cbo) as TextBox;
            if (_tbo != null)
            {
                // Focus and the caret are moved only when the clicked combo has nothing selected,
                // so typing continues a search. For example, with "Smi" typed, SelectionStart
                // becomes 3.
                if (_cbo.Name == "rcbClient" && selectItemID == Guid.Empty)
                {
                    _tbo.Focus();
                    _tbo.SelectionStart = _tbo.Text.Length;
                }
                else if (_cbo.Name == "rcbPatient" && selectOtherID == Guid.Empty)
                {
                    _tbo.Focus();
                    _tbo.SelectionStart = _tbo.Text.Length;
                }
            }
        }

        private void DropDownClosed(object sender, EventArgs e)
        {
            Guid? selectedClientID = rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());

            // With a client chosen, focus leaves the combo for dummyTB, so the drop-down does not
            // reopen from keyboard focus.
            if (selectedClientID != Guid.Empty)
            {
                dummyTB.Focus();
            }

            // With no client chosen, the search state is reset: the typed text, searchtext,
            // ItemsSource and the cached lstClient are cleared, and SelectedValue is set back to
            // Guid.Empty. The next search therefore starts from an empty list.
            if (selectedClientID == Guid.Empty)
            {
                TextBox textBoxClient = rcbClient.Template.FindName("PART_EditableTextBox", rcbClient) as TextBox;
                if (textBoxClient != null)
                {
                    var instituuteText = textBoxClient.Text;
                    textBoxClient.Text = "";
                    this.searchtext = null;
                    rcbClient.ItemsSource = null;
                    rcbClient.SelectedValue = Guid.Empty;
                    lstClient = new List<CommonModel>();

                    // Focus moves away only when the sender is the client combo and the pointer is
                    // not over it.
                    if (((RadComboBox)sender).Name == "rcbClient")
                    {
                        if (!rcbClient.IsHighlighted)
                        {
                            dummyTB.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads one dental chart by id. The id is placed in an ExpandoObject so it is sent under
        /// the property name "id". The object is sent to the GET_DENTAL_CHART_BY_ID route with the
        /// POST identifier, and the method returns whatever DentalChart the helper produces.
        /// </summary>
        DentalChart listDentalCharts(Guid pChartID)
        {
            DentalChart odPatient = new DentalChart();

            dynamic dynObj = new ExpandoObject();
            dynObj.id = pChartID;
            odPatient = APIHelper<DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.POST, dynObj);

            return odPatient;
        }
    }
}
