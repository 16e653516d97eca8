/*
 * Code-behind for a WPF user control that edits a Telerik grid of anesthetic monitoring detail
 * rows bound to a chart view model. The constructor attaches the view model, picks the temperature
 * column header and sizes the grid from a saved or screen height. Two SizeChanged handlers then
 * keep the column widths and the grid's maximum height in step with the control. Display restores
 * the two CRI combo boxes from values kept in Application.Current.Properties, and most input
 * handlers filter numeric typing, block input when offline and set the shared IsSaveChanged5 flag
 * to true, which Display resets to false.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Constants;
using BusinessObjects.Model;
using EVVETIA.Win.Models;
using EVVETIA.Win.Models.Chart;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Chart;
using EVVETIA.Win.ViewModels.Common;
using System;
using System.Dynamic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using Telerik.Windows.Controls.GridView;
using static EVVETIA.Objects.Constants.ServiceRouteData.App.Common;

namespace EVVETIA.Win.Views.Partial.Chart
{
    public partial class _AddAnestheticMonitoringDetailChart : BaseUserControl, IGenericView
    {

        public string currentWidth, currentHeight;
        /// <summary>
        /// The view model passed to the constructor, kept so the Loaded handlers further down can
        /// hand it to header and button elements as their DataContext.
        /// </summary>
        EVVETIA.Win.ViewModels.Chart.AnestheticMonitoringDetailChartViewModel vm = null;
        private static int count = 0;
        /// <summary>
        /// Toggled by OnWindowSizeChanged1 on every height change after the first layout, so only
        /// every other height change recomputes the grid's MaxHeight.
        /// </summary>
        private bool isResized = false;

        /// <summary>
        /// Fetches the CRI dropdown list from the service, sending the user's WeightUOMID as UomID.
        /// It needs a UserSetting object in the application properties, because the cast result is
        /// read without a null check.
        /// </summary>
        private BusinessObjects.Model.ListCommonIdModel BindDiagnosisCategory()
        {
            dynamic expenderObj = new ExpandoObject();
            expenderObj.UomID = (Application.Current.Properties["UserSetting"] as EVVETIA.Objects.Models.Admin.UserSetting).WeightUOMID;
            var lst = new BusinessObjects.Model.ListCommonIdModel();
            //call service to get the CRI dropdown data
            lst = EVVETIA.Objects.Helpers.APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_CRI_DROPDOWN, SourceIdenfifier.WPF, expenderObj);

            // Inserts an "Add" entry with ID 99999 at index 5. If the first item already carries
            // that ID, the insert is skipped.
            if (lst.Count > 0 && lst[0].ID != 99999)
                lst.Insert(5, new CommonIdModel() { Name = "Add", ID = 99999 });
            return lst;
        }
        public _AddAnestheticMonitoringDetailChart()
        {

        }
        /// <summary>
        /// Main constructor. It sets the view model as DataContext and gives the view model a
        /// back-reference to this view through its View property.
        /// </summary>
        public _AddAnestheticMonitoringDetailChart(EVVETIA.Win.ViewModels.Chart.AnestheticMonitoringDetailChartViewModel viewModel)
        {
            InitializeComponent();
            EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart modelMonitoringIntraOperative = new EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart();
            this.DataContext = viewModel;

            (this.DataContext as EVVETIA.Win.ViewModels.Chart.AnestheticMonitoringDetailChartViewModel).View = this;

            vm = viewModel;
            // The header is only chosen when a UserSetting is stored. A TemperatureUOMID of 424
            // gives "Temp °F", and any other value gives "Temp °C".
            if (Application.Current.Properties["UserSetting"] != null && viewModel != null)
            {
                if (viewModel.TemperatureUOMID == 424)
                {

                    vm.Column1Header = "Temp °F";
                }
                else
                {
                    vm.Column1Header = "Temp °C";
                }
            }

            // The width handler is registered before the height handler (OnWindowSizeChanged1
            // below), so on each SizeChanged the columns are resized first.
            this.SizeChanged += new SizeChangedEventHandler(OnWindowSizeChanged);
            //if the current height is max, the grid will adujust the height as the previous height saved 
            if (Application.Current.Properties["currentHeight"] != null)
            {
                var conver = Application.Current.Properties["currentHeight"];
                // Starts the grid 190 below a previously saved height. Without a saved height, the
                // primary screen's working-area height is used instead, e.g. 1040 gives a grid
                // height of 850.
                RadGridView1.Height = GetCurrentHeight(conver) - 190;
            }
            else
            {
                double Ng = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 190);
                RadGridView1.Height = Ng;
            }

            this.SizeChanged += new SizeChangedEventHandler(OnWindowSizeChanged1);
        }

        protected void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Windowresize(e);
        }

        /// <summary>
        /// Resizes the grid and recomputes all column widths. Column1 is fixed at 80 and Column13
        /// at 70. Column2–Column11 and Column14 each get (grid width − 160) / 12, and Column12 gets
        /// 25 less. For a grid width of 1000, that is eleven columns at 70 and Column12 at 45.
        /// </summary>
        void Windowresize(SizeChangedEventArgs e)
        {
            // A PreviousSize width of 0 means this is the first layout pass, handled by the else
            // branch.
            if (e.PreviousSize.Width != 0)
            {
                if (e.WidthChanged)
                {
                    // Later passes shift the grid by the change in control width, e.g. 800 → 900
                    // turns a 700-wide grid into 800. A change that would make the width zero or
                    // negative is ignored.
                    double differwidth = e.NewSize.Width - e.PreviousSize.Width;
                    if (RadGridView1.Width + differwidth > 0)
                    {

                        RadGridView1.Width = RadGridView1.Width + differwidth;
                        Column1.Width = new GridViewLength(80);//the column for timestamp 
                        Column13.Width = new GridViewLength(70);//the button column for adding notes
                        Column2.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                        Column3.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                        Column4.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                        Column5.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                        Column6.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                        Column7.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                        Column8.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                        Column9.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                        Column10.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                        Column11.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                        Column12.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12 - 25);
                        Column14.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                    }
                }
            }
            else
            {
                // On the first layout, the grid is 50 narrower than the control, e.g. a 1050-wide
                // control gives a 1000-wide grid.
                double differwidth = e.NewSize.Width - 50;
                if (differwidth > 0)
                {
                    RadGridView1.Width = differwidth;
                    Column1.Width = new GridViewLength(80);
                    Column13.Width = new GridViewLength(70);//the button column for adding notes
                    Column2.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                    Column3.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                    Column4.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                    Column5.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                    Column6.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                    Column7.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                    Column8.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                    Column9.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                    Column10.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                    Column11.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                    Column12.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12 - 25);
                    Column14.Width = new GridViewLength((RadGridView1.Width - 80 - 80) / 12);
                }
            }
        }
        /// <summary>
        /// Caps the grid's MaxHeight from the control's height. GetCurrentHeight converts the
        /// stored string or property value into the number that is used.
        /// </summary>
        protected void OnWindowSizeChanged1(object sender, SizeChangedEventArgs e)
        {
            //when the width is maximized, record the height of the chart are from the screen and use it to initiate it 
            if (e.PreviousSize.Height == 0)
            {
                currentHeight = e.NewSize.Height.ToString();
                RadGridView1.MaxHeight = GetCurrentHeight(currentHeight);
            }
            if (e.PreviousSize.Height != 0)
            {
                //if height is changed, limit the height of the grid
                if (e.HeightChanged)
                {
                    // Because of the isResized toggle, a height change that follows an applied one
                    // is skipped and only resets the toggle. The next one is applied again with a
                    // 130 margin.
                    if (!isResized)
                    {
                        currentHeight = e.NewSize.Height.ToString();
                        RadGridView1.MaxHeight = GetCurrentHeight(currentHeight) - 130;
                        isResized = true;
                    }
                    else
                        isResized = false;

                }
                else
                {
                    //use the height saved in the application properties
            if (e.PreviousSize.Height != 0 && Application.Current.Properties["currentHeight"] != null)
                {
                    var conver = Application.Current.Properties["currentHeight"];
                    RadGridView1.MaxHeight = GetCurrentHeight(conver) - 130;
                }
                }
            }
        }
        /// <summary>
        /// Sets the grid height from the control height and stores the new height string under
        /// "currentHeight" in the application properties, where the constructor and
        /// OnWindowSizeChanged1 read it.
        /// </summary>
        private void Windowresize1(SizeChangedEventArgs e)
        {
            if (e.PreviousSize.Height != 0)
            {
                if (e.HeightChanged)
                {
                    double differheight = e.NewSize.Height - e.PreviousSize.Height;
                    if (RadGridView1.Width + differheight > 0)
                    {
                        RadGridView1.Height = RadGridView1.Width + differheight;
                    }
                    currentHeight = e.NewSize.Height.ToString();
                    // IDictionary.Add rejects an existing key, so the old entry is removed first.
                    // The same Remove-then-Add pattern is used for every property written in this
                    // class.
                    Application.Current.Properties.Remove("currentHeight");
                    Application.Current.Properties.Add("currentHeight", currentHeight);
                }
            }
            else
            {
                var differheight = e.NewSize.Height - 50;
                if (differheight > 0)
                {
                    RadGridView1.Height = differheight;
                }
                currentHeight = e.NewSize.Height.ToString();
                Application.Current.Properties.Remove("currentHeight");
                Application.Current.Properties.Add("currentHeight", currentHeight);
            }
        }

        /// <summary>
        /// Event hanlder for layout update event.
        /// </summary>
        /// <param name="sender">Event's sender.</param>
        /// <param name="e">Event arguments.</param>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Event handler for loaded event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

       /// <summary>
       /// CRI list built for the first combo box when its stored ID needs an extra entry. It is
       /// only set from inside this class.
       /// </summary>
       public BusinessObjects.Model.ListCommonIdModel lstCRI1andCRI1
        {
            get; private set;
            
        }
        /// <summary>
        /// CRI list built the same way for the second combo box.
        /// </summary>
        public BusinessObjects.Model.ListCommonIdModel lstCRI1andCRI2
        {
            get;private set;
            
        }

        /// <summary>
        /// Display the view.
        /// </summary>
        /// <param name="context">Context object.</param>
        public void Display(object context)
        {


            // Missing properties fall back to ID 0 and an empty description. A stored ID must be a
            // numeric string, or Convert.ToInt32 throws.
            int iniCRI1ID = (Application.Current.Properties["pCRI1ID"] == null ? 0 : Convert.ToInt32(Application.Current.Properties["pCRI1ID"].ToString()));
            int iniCRI2ID = (Application.Current.Properties["pCRI2ID"] == null ? 0 : Convert.ToInt32(Application.Current.Properties["pCRI2ID"].ToString()));
            string iniCRI1Description = (Application.Current.Properties["pCRI1Description"] == null ? "" : Application.Current.Properties["pCRI1Description"].ToString());
            string iniCRI2Description = (Application.Current.Properties["pCRI2Description"] == null ? "" : Application.Current.Properties["pCRI2Description"].ToString());
            // When a stored ID is above 387, that combo box is given a freshly fetched list with
            // the stored ID and description appended. This lets the stored value be selected even
            // though the service list isn't expected to contain it.
            if (iniCRI1ID > 387 || iniCRI2ID > 387)
            {

                //To maintain initial cri1 and cri2 value
                if (iniCRI1ID > 387)
                {
                    lstCRI1andCRI1 = BindDiagnosisCategory();

                    if(lstCRI1andCRI1!=null && lstCRI1andCRI1.Count>0)
                        lstCRI1andCRI1.Insert(lstCRI1andCRI1.Count, new CommonIdModel { Name = iniCRI1Description, ID = iniCRI1ID });

                    // The ItemsSource is cleared and the selection reset before the new sorted
                    // list is assigned. OrderBy(ID) places the appended entry and the "Add" entry
                    // by their IDs rather than by where they were inserted.
                    rcbCRI1.ItemsSource = null;
                    rcbCRI1.SelectedValue = System.Guid.Empty;
                    rcbCRI1.ItemsSource = lstCRI1andCRI1.OrderBy(p => p.ID);
                }
                if (iniCRI2ID > 387)
                {
                    lstCRI1andCRI2 = BindDiagnosisCategory();

                    if (lstCRI1andCRI2 != null && lstCRI1andCRI2.Count > 0)
                        lstCRI1andCRI2.Insert(lstCRI1andCRI2.Count, new CommonIdModel { Name = iniCRI2Description, ID = iniCRI2ID });

                    rcbCRI2.ItemsSource = null;
                    rcbCRI2.SelectedValue = Guid.Empty;
                    rcbCRI2.ItemsSource = lstCRI1andCRI2.OrderBy(p => p.ID);
                }
            }
            // Selects the stored IDs in both combo boxes. For IDs of 387 or below, the ItemsSource
            // isn't replaced here, so the value must already exist in the current items.
            rcbCRI1.SelectedValue = iniCRI1ID;
            rcbCRI2.SelectedValue = iniCRI2ID;
            lblPatientName.Content = Application.Current.Properties["PatientDisplayName"] == null ? "" : Application.Current.Properties["PatientDisplayName"].ToString();
            // The unsaved-changes flag is reset last, so any selection-changed handlers fired by
            // the programmatic selections above don't leave it set to true.
            Application.Current.Properties.Remove("IsSaveChanged5");
            Application.Current.Properties.Add("IsSaveChanged5", false);
        }

        /// <summary>
        /// Shows message on the view.
        /// </summary>
        /// <param name="message">Message to display.</param>
        public void ShowMessage(string message)
        {
        }
        /// <summary>
        /// Preview tect input event for the text boxes
        /// </summary>
        /// <param name="sender">Sender control</param>
        /// <param name="e">Event's arguments.</param>
        private void txt2_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Offline input is rejected and the box is emptied, after a no-connection message is
            // shown.
            var txt = sender as TextBox;

            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();

                txt.Text = string.Empty;
                e.Handled = true;
                return;
            }

            if (!string.IsNullOrEmpty(e.Text))
            {
                char c = e.Text.ToString()[0];
                // Handled = true rejects the character. A digit is always accepted, and '.' only
                // while the text has none yet, e.g. typing '.' into "12" is allowed, but into
                // "12.5" it is rejected, and so is 'a'.
                e.Handled = (!char.IsNumber(c) && (txt.Text.Contains(".") || c != '.'));
            }

            // Any typing attempt that gets this far marks the chart as changed, even if the
            // character was rejected above.
            Application.Current.Properties.Remove("IsSaveChanged5");
            Application.Current.Properties.Add("IsSaveChanged5", true);
        }
        private void txt1_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var txt = sender as TextBox;

            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                
                txt.Text = string.Empty;
                e.Handled = true;
                return;
            }
            // The pattern is tested against the newly typed text only. Typed one character at a
            // time, only a single digit such as "5" matches, while "." or "," alone is rejected.
            Regex regex = new Regex(@"^[0-9]([.,][0-9]{1,3})?$");
            e.Handled = !regex.IsMatch(e.Text);
            Application.Current.Properties.Remove("IsSaveChanged5");
            Application.Current.Properties.Add("IsSaveChanged5", true);
        }
        private void btnAddRow_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            // Scrolls the grid to the end of its items and marks the chart as changed. Offline, it
            // only shows the no-connection message.
            RadGridView1.ScrollIndexIntoView(RadGridView1.Items.Count);
            Application.Current.Properties.Remove("IsSaveChanged5");
            Application.Current.Properties.Add("IsSaveChanged5", true);
        }

        /// <summary>
        /// Binds each header TextBlock to the view model's Column1Header, so the header follows
        /// later changes to the temperature unit.
        /// </summary>
        private void TextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            TextBlock t = (TextBlock)sender;
            t.DataContext = vm;
            Binding bind1 = new Binding("Column1Header");
            t.SetBinding(TextBlock.TextProperty, bind1);
        }
        /// <summary>
        /// Gets called when a row is loaded. This changes data in the row based upon the data context.
        /// </summary>
        /// <param name="sender">Sender control.</param>
        /// <param name="e">Event's arguments.</param>
        private void RadGridView1_RowLoaded(object sender, Telerik.Windows.Controls.GridView.RowLoadedEventArgs e)
        {

            if (e.Row is GridViewRow)
            {
                var dataObject = ((GridViewRowItemEventArgs)e).Row.DataContext;

                GridViewRow row = e.Row as GridViewRow;
                if (row != null)
                {
                    //find the child button which is the button for notes in this row
                    var button = row.ChildrenOfType<RadButton>().Where(c => c.Name == "btnAddNotes").FirstOrDefault();
                    var textBlock = row.ChildrenOfType<TextBlock>().Where(c => c.Name == "txtToolTip").FirstOrDefault();
                    //if the notes in this row is not empty, change the style of button under this row
                    if (((AnesthesiaMonitoringDetailChart)((GridViewRowItemEventArgs)e).Row.DataContext).Notes != null && ((AnesthesiaMonitoringDetailChart)((GridViewRowItemEventArgs)e).Row.DataContext).Notes != "")
                    {
                        button.Style = (Style)Application.Current.Resources["NotEmptyData"];
                    }
                    else
                    {
                        button.Style = (Style)Application.Current.Resources["EmptyData"];
                    }
                    

                }
            }
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
           
        }
        /// <summary>
        /// Marks the chart as changed on every key release in the text box, then handles Return,
        /// LeftCtrl and other keys.
        /// </summary>
        private void txt_KeyUp(object sender, KeyEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged5");
            Application.Current.Properties.Add("IsSaveChanged5", true);

          TextBox test= (TextBox)sender;
            // Return moves focus to the CRI1 combo box and straight back, so the box briefly loses
            // and regains focus.
            if (e.Key == Key.Return) 
            {
               rcbCRI1.Focus();
                test.Focus();
                return;
            }
            // On LeftCtrl, the whole text is checked using its first character. Text starting with
            // a non-digit, or any text containing '.', is cleared. For example "abc", ".5" and
            // "12.5" are emptied, while "12" stays.
            if (e.Key == Key.LeftCtrl)
            {
                {
                    if (!string.IsNullOrEmpty(test.Text))
                    {
                        char c = test.Text.ToString()[0];
                        e.Handled = (!char.IsNumber(c) && (test.Text.Contains(".") || c != '.'));
                        if (e.Handled == true)
                        {
                            test.Text = string.Empty;
                            return;
                        }
                        else if (test.Text.Contains("."))//allows only one +'.'
                        {
                            test.Text = string.Empty;
                            return;
                        }
                        
                    }
                }
            }
            else if (test.Text!=null)
            {
                // For any other key the same focus round trip happens. Tab also selects the whole
                // text so the next typing replaces it.
                rcbCRI1.Focus();
                test.Focus();
                if (e.Key == Key.Tab)
                {
                    test.SelectAll();
                }
            }
        }
        /// <summary>
        /// Same as txt_KeyUp, except that on LeftCtrl only text starting with a non-digit is
        /// cleared. A decimal such as "12.5" is kept, while ".5" is still cleared.
        /// </summary>
        private void txt2_KeyUp(object sender, KeyEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged5");
            Application.Current.Properties.Add("IsSaveChanged5", true);

            TextBox test = (TextBox)sender;
            if (e.Key == Key.Return)
            {
                rcbCRI1.Focus();
                test.Focus();
                return;
            }
            if (e.Key == Key.LeftCtrl)
            {
                {
                    if (!string.IsNullOrEmpty(test.Text))
                    {
                        char c = test.Text.ToString()[0];
                        e.Handled = (!char.IsNumber(c) && (test.Text.Contains(".") || c != '.'));
                        if (e.Handled == true)
                        {
                            test.Text = string.Empty;
                            return;
                        }
                    }
                }
            }
            else if (test.Text != null)
            {
                rcbCRI1.Focus();
                test.Focus();
                if (e.Key == Key.Tab)
                {
                    test.SelectAll();
                }
            }
        }

      
        /// <summary>
        /// Gives the button the view model as DataContext and copies the current Column1Header into
        /// txbTempUnit. The copy is a plain assignment, so later header changes don't reach that
        /// text.
        /// </summary>
        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
           Button v= (Button)(sender);
            v.DataContext = vm;
            Binding bind1 = new Binding("Column1Header");
            txbTempUnit.Text = vm.Column1Header;
        }

        /// <summary>
        /// The Celsius and Fahrenheit check boxes act as a pair: a click always leaves the clicked
        /// one checked, even if it was already checked, and clears the other.
        /// </summary>
        private void chkCelsius_Click(object sender, RoutedEventArgs e)
        {
            chkFahrenheit.IsChecked = false;
            chkCelsius.IsChecked = true;
            Application.Current.Properties.Remove("IsSaveChanged5");
            Application.Current.Properties.Add("IsSaveChanged5", true);
        }

        private void chkFahrenheit_Click(object sender, RoutedEventArgs e)
        {
            chkFahrenheit.IsChecked = true;
            chkCelsius.IsChecked = false;
            Application.Current.Properties.Remove("IsSaveChanged5");
            Application.Current.Properties.Add("IsSaveChanged5", true);
        }

        /// <summary>
        /// Any change of the first CRI selection, including one set from code, marks the chart as
        /// changed.
        /// </summary>
        private void rcbCRI1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged5");
            Application.Current.Properties.Add("IsSaveChanged5", true);

        }

        void txt_MouseUp(object sender, MouseButtonEventArgs e)
        {
           
        }
        //minimizing the external window and activating the chart window
        private static void closeExternalWindow()
        {
            CommonResource.MinimizeExternalWindow();

            Window currentWin = null;
            // Searches all application windows by title. If several match, the last one found is
            // activated, and if none match nothing is activated.
            foreach (Window window in Application.Current.Windows)//find the current chart view
            {
                if (window.Title == "Anesthetic Monitoring Chart Detail")
                {
                    currentWin = window;
                }
            }
            if (currentWin != null)
            {
                currentWin.Activate();//activate the chart window
            }
        }
    }
}
