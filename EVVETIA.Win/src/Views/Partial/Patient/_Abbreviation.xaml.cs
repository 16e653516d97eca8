/*
 * Shows diagnosis and procedure abbreviations in two Telerik grids, one per tab, for whichever
 * chart type is chosen. The constructor binds an AbbreviationViewModes instance, loads the dental
 * chart and decides whether the add button is shown. The three chart buttons reload the view
 * model; the dental and bone and soft tissue buttons also recompute the column widths. SizeChanged
 * handlers tie the grids' width and maximum height to this control's size, share each grid's width
 * among its columns by fixed percentages, and copy column widths onto named combo boxes in the
 * cells. Row-load handlers repeat that combo sizing and apply the screen's edit permission, and
 * the export button writes the active tab's export grid to an .xlsx file.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Models.Patient;

using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using Microsoft.Win32;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _Abbreviation.xaml
    /// </summary>
    /// 
    public partial class _Abbreviation : BaseUserControl, IGenericView
    {
        #region Variable declaration

        /// <summary>
        /// Last width and height seen by the resize helpers, kept as strings. Each is also copied
        /// into Application.Current.Properties under a key of the same name.
        /// </summary>
        public string currentWidth;
        public string currentHeight;
        public string heig;

        /// <summary>
        /// Settings of the signed-in user, read once when the control is built. The add-button test
        /// and the edit-permission checks below read its CurrentUser.
        /// </summary>
        private Objects.Models.Admin.UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        #endregion Variable declaration

        #region Constructor - Loaded
        /// <summary>
        /// Order matters here. InitializeComponent must run first so the named grids and buttons
        /// exist. The add button's visibility is settled before any size change can fire, and the
        /// column formulas in the width handlers read it.
        /// </summary>
        public _Abbreviation()
        {
            InitializeComponent();
            // The view model is built on an empty DiagnosisProcedureModel and then given this
            // control through View, the IGenericView this class implements.
            DiagnosisProcedureModel respone = new DiagnosisProcedureModel();
            DataContext = new Win.ViewModels.Patient.AbbreviationViewModes(respone);
            (DataContext as Win.ViewModels.Patient.AbbreviationViewModes).View = this;
            // The grids open on the dental chart's diagnoses and procedures.
            btnDentalChart.IsDefault = true;
            (DataContext as Win.ViewModels.Patient.AbbreviationViewModes).Load(Objects.Constants.ChartType.DentalChart);

            ScreenRolePermissionModel permission = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Abbreviation");

            // OnWindowSizeChanged handles width, and OnWindowSizeChanged1, attached below, handles
            // maximum height. Both run on each size change of this control.
            this.SizeChanged += OnWindowSizeChanged;
            var currentformat = (Application.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting).DateFormat;
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.PrimaryScreen;
            // The first height cap comes from the main window, because this control has no size of
            // its own yet. Convert.ToInt32 rounds the height to a whole number. Example: a main
            // window 1000 high gives 1000 * 90 / 100 = 900, less 130, so each grid is capped at
            // 770. The first height event replaces that cap.
            int height = Convert.ToInt32((Application.Current.MainWindow.ActualHeight));
            

            double DoubleHeight = height * 90.0 / 100;
            DoubleHeight = DoubleHeight - 130;
            rgvDiagnosis.MaxHeight = DoubleHeight;
            rgvProcedure.MaxHeight = DoubleHeight;

            this.SizeChanged += OnWindowSizeChanged1;

            // The add button is visible only when both the signed-in user's email and practice ID
            // match the fixed values here, each compared after upper-casing both sides; the early
            // return skips the collapse below. Every other user reaches the last line, including
            // one with a matching email but another practice. The width formulas give columns 3
            // and 4 extra pixels when the button is collapsed.
            if (currentUser.CurrentUser.Email.ToUpper() == "chart.admin@practice.example".ToUpper())
            {
                if (currentUser.CurrentUser.PracticeID.ToString().ToUpper() == "B239F09F-E423-4D0C-93FF-8D8875060448".ToUpper())
                {
                    btnAddDiagnosiAndProcedure.Visibility = Visibility.Visible;
                    return;
                }
            }

            btnAddDiagnosiAndProcedure.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Caps both grids at the control's new height less 155, so the grids fit inside the
        /// control. Example: a new height of 900 gives each grid a maximum height of 745.
        /// </summary>
        protected void OnWindowSizeChanged1(object sender, SizeChangedEventArgs e)
        {
            double HeightDifference = e.NewSize.Height;
            HeightDifference = HeightDifference - 155;
            rgvDiagnosis.MaxHeight = HeightDifference;
            rgvProcedure.MaxHeight = HeightDifference;
        }
        /// <summary>
        /// Height helper keyed on PreviousSize.Height; a zero previous height marks the first
        /// layout pass.
        /// </summary>
        private void Windowresize1(SizeChangedEventArgs e)
        {
            if (e.PreviousSize.Height != 0)
            {
                if (e.HeightChanged)
                {
                    double d = e.NewSize.Height - e.PreviousSize.Height;

                    if (rgvDiagnosis.Width + d > 0)
                    {
                        rgvDiagnosis.Height = rgvDiagnosis.Width + d;

                    }

                    if (rgvProcedure.Width + d > 0)
                    {
                        rgvProcedure.Height = rgvProcedure.Width + d;
                    }

                    currentHeight = e.NewSize.Height.ToString();
                    // Properties.Add throws when the key already exists, so the old entry is
                    // removed first; Remove on a missing key does nothing.
                    Application.Current.Properties.Remove("currentHeight");
                    Application.Current.Properties.Add("currentHeight", currentHeight);
                }
            }
            else
            {
                // On the first pass both grids take the new height less 50, so 800 gives 750. At
                // 50 or less the grids keep their height, but currentHeight is still stored.
                double c = e.NewSize.Height - 50;

                if (c > 0)
                {
                    rgvDiagnosis.Height = c;
                    rgvProcedure.Height = c;
                }

                currentHeight = e.NewSize.Height.ToString();
                Application.Current.Properties.Remove("currentHeight");
                Application.Current.Properties.Add("currentHeight", currentHeight);
            }
        }
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {

        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        protected void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {

            Windowresize(e);
        }
        /// <summary>
        /// Keeps both grids' width in step with this control and shares it among the columns. A
        /// zero PreviousSize.Width marks the first layout pass, where each grid is set to the new
        /// width less 50. Later passes add the change in width, d, to each grid's current width, so
        /// the first gap is kept. Example: a first pass at 1100 gives 1050, and a resize from 1100
        /// to 1200 gives d = 100 and a width of 1150.
        /// </summary>
        private void Windowresize(SizeChangedEventArgs e)
        {
            if (e.PreviousSize.Width != 0)
            {
                // Only width changes are handled here; a height-only change leaves the grids alone
                // and does not update currentWidth.
                if (e.WidthChanged)
                {
                    double d = e.NewSize.Width - e.PreviousSize.Width;
                    // The change is applied only while the result stays positive; otherwise this
                    // grid keeps its width and column widths for this event.
                    if (rgvDiagnosis.Width + d > 0)
                    {
                        rgvDiagnosis.Width = rgvDiagnosis.Width + d;

                        // Dental chart split: the first 100 px are left out, and the rest is
                        // shared 8, 20, 24, 24 percent for columns 1 to 4 and 6 percent for each
                        // of columns 5 to 8, which totals 100. Example with a grid 1050 wide: 950
                        // shared gives 76, 190, 228, 228 and 57 four times.
                        if (btnDentalChart.IsDefault)
                        {
                            Diagnosiscoluman1.Width = (rgvDiagnosis.Width - 100) * 8 / 100;
                            Diagnosiscoluman2.Width = (rgvDiagnosis.Width - 100) * 20 / 100;

                            if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
                            {
                                Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 24 / 100;
                                Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 24 / 100;
                            }
                            else
                            {
                                // With the add button collapsed, columns 3 and 4 get 35 and 30
                                // extra pixels, so in the example above they become 263 and 258.
                                Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 24 / 100 + 35;
                                Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 24 / 100 + 30;
                            }

                            Diagnosiscoluman5.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
                            Diagnosiscoluman6.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
                            Diagnosiscoluman7.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
                            Diagnosiscoluman8.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
                        }
                        else
                        {
                            // Any other chart uses 8, 26, 33 and 33 percent, again 100 in all, and
                            // sets columns 5 to 8 to zero width. Example at 950 shared: 76, 247,
                            // 313.5 and 313.5.
                            Diagnosiscoluman1.Width = (rgvDiagnosis.Width - 100) * 8 / 100;
                            Diagnosiscoluman2.Width = (rgvDiagnosis.Width - 100) * 26 / 100;

                            if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
                            {
                                Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 33 / 100;
                                Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 33 / 100;
                            }
                            else
                            {
                                Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 33 / 100 + 35;
                                Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 33 / 100 + 30;
                            }

                            Diagnosiscoluman5.Width = 0;
                            Diagnosiscoluman6.Width = 0;
                            Diagnosiscoluman7.Width = 0;
                            Diagnosiscoluman8.Width = 0;
                        }
                        
                        // Each named combo box in the cells takes the desired width of its
                        // matching column: the category combo follows column 2, and the root,
                        // crown, occlusal and outline colour combos follow columns 5 to 8.
                        // ChildrenOfType walks the grid's visual tree, so only combos already
                        // created for loaded rows are reached. Rows loaded later are sized in
                        // rgvDiagnosis_RowLoaded.
                        foreach (var dataColumn in rgvDiagnosis.ChildrenOfType<RadComboBox>())
                        {
                            if (dataColumn.Name == "rcbCategory")
                            {
                                // DesiredValue is the pixel width just assigned to the column
                                // above, so the combo matches that column exactly.
                                dataColumn.Width = Diagnosiscoluman2.Width.DesiredValue;

                            }
                            else if (dataColumn.Name == "rcbRootColor")
                            {
                                dataColumn.Width = Diagnosiscoluman5.Width.DesiredValue;
                            }
                            else if (dataColumn.Name == "rcbCrownColor")
                            {
                                dataColumn.Width = Diagnosiscoluman6.Width.DesiredValue;
                            }
                            else if (dataColumn.Name == "rcbOcclusalColor")
                            {
                                dataColumn.Width = Diagnosiscoluman7.Width.DesiredValue;
                            }
                            else if (dataColumn.Name == "rcbOutlineColor")
                            {
                                dataColumn.Width = Diagnosiscoluman8.Width.DesiredValue;
                            }
                        }
                        
                    }

                    // The procedure grid goes through the same steps with its own columns and the
                    // same percentages and extra pixels.
                    if (rgvProcedure.Width + d > 0)
                    {
                        rgvProcedure.Width = rgvProcedure.Width + d;

                        if (btnDentalChart.IsDefault)
                        {
                            ProcedureColuman1.Width = (rgvProcedure.Width - 100) * 8 / 100;
                            ProcedureColuman2.Width = (rgvProcedure.Width - 100) * 20 / 100;

                            if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
                            {
                                ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 24 / 100;
                                ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 24 / 100;
                            }
                            else
                            {
                                ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 24 / 100 + 35;
                                ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 24 / 100 + 30;
                            }

                            ProcedureColuman5.Width = (rgvProcedure.Width - 100) * 6 / 100;
                            ProcedureColuman6.Width = (rgvProcedure.Width - 100) * 6 / 100;
                            ProcedureColuman7.Width = (rgvProcedure.Width - 100) * 6 / 100;
                            ProcedureColuman8.Width = (rgvProcedure.Width - 100) * 6 / 100;
                        }
                        else
                        {
                            ProcedureColuman1.Width = (rgvProcedure.Width - 100) * 8 / 100;
                            ProcedureColuman2.Width = (rgvProcedure.Width - 100) * 26 / 100;

                            if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
                            {
                                ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 33 / 100;
                                ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 33 / 100;
                            }
                            else
                            {
                                ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 33 / 100 + 35;
                                ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 33 / 100 + 30;
                            }

                            ProcedureColuman5.Width = 0;
                            ProcedureColuman6.Width = 0;
                            ProcedureColuman7.Width = 0;
                            ProcedureColuman8.Width = 0;
                        }
                        
                        // The same combo sizing is applied to the procedure grid, using the
                        // procedure columns.
                        foreach (var dataColumn in rgvProcedure.ChildrenOfType<RadComboBox>())
                        {
                            if (dataColumn.Name == "rcbCategory")
                            {
                                dataColumn.Width = ProcedureColuman2.Width.DesiredValue;

                            }
                            else if (dataColumn.Name == "rcbRootColor")
                            {
                                dataColumn.Width = ProcedureColuman5.Width.DesiredValue;
                            }
                            else if (dataColumn.Name == "rcbCrownColor")
                            {
                                dataColumn.Width = ProcedureColuman6.Width.DesiredValue;
                            }
                            else if (dataColumn.Name == "rcbOcclusalColor")
                            {
                                dataColumn.Width = ProcedureColuman7.Width.DesiredValue;
                            }
                            else if (dataColumn.Name == "rcbOutlineColor")
                            {
                                dataColumn.Width = ProcedureColuman8.Width.DesiredValue;
                            }
                        }
                        
                    }

                    // The width is stored only after a real width change. It is removed before it
                    // is added because Add throws on an existing key.
                    currentWidth = e.NewSize.Width.ToString();
                    Application.Current.Properties.Remove("currentWidth");
                    Application.Current.Properties.Add("currentWidth", currentWidth);
                }
            }
            else
            {
                // First pass: when the new width less 50 is positive, both grids take that value,
                // so 1100 gives 1050. At 50 or less the grids keep their XAML width, but
                // currentWidth is still stored.
                double c = e.NewSize.Width - 50;

                if (c > 0)
                {
                    rgvDiagnosis.Width = c;

                    // Same split and extra pixels as the later-pass branch above, applied to the
                    // first width.
                    if (btnDentalChart.IsDefault)
                    {
                        Diagnosiscoluman1.Width = (rgvDiagnosis.Width - 100) * 8 / 100;
                        Diagnosiscoluman2.Width = (rgvDiagnosis.Width - 100) * 20 / 100;

                        if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
                        {
                            Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 24 / 100;
                            Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 24 / 100;
                        }
                        else
                        {
                            Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 24 / 100 + 35;
                            Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 24 / 100 + 30;
                        }

                        Diagnosiscoluman5.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
                        Diagnosiscoluman6.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
                        Diagnosiscoluman7.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
                        Diagnosiscoluman8.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
                    }
                    else
                    {
                        Diagnosiscoluman1.Width = (rgvDiagnosis.Width - 100) * 8 / 100;
                        Diagnosiscoluman2.Width = (rgvDiagnosis.Width - 100) * 26 / 100;

                        if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
                        {
                            Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 33 / 100;
                            Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 33 / 100;
                        }
                        else
                        {
                            Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 33 / 100 + 35;
                            Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 33 / 100 + 30;
                        }

                        
                        Diagnosiscoluman5.Width = 0;
                        Diagnosiscoluman6.Width = 0;
                        Diagnosiscoluman7.Width = 0;
                        Diagnosiscoluman8.Width = 0;
                    }
                    

                    // Combos present at the first pass are sized here, and rows loaded later are
                    // sized by the RowLoaded handlers.
                    foreach (var dataColumn in rgvDiagnosis.ChildrenOfType<RadComboBox>())
                    {
                        if (dataColumn.Name == "rcbCategory")
                        {
                            dataColumn.Width = Diagnosiscoluman2.Width.DesiredValue;

                        }
                        else if (dataColumn.Name == "rcbRootColor")
                        {
                            dataColumn.Width = Diagnosiscoluman5.Width.DesiredValue;
                        }
                        else if (dataColumn.Name == "rcbCrownColor")
                        {
                            dataColumn.Width = Diagnosiscoluman6.Width.DesiredValue;
                        }
                        else if (dataColumn.Name == "rcbOcclusalColor")
                        {
                            dataColumn.Width = Diagnosiscoluman7.Width.DesiredValue;
                        }
                        else if (dataColumn.Name == "rcbOutlineColor")
                        {
                            dataColumn.Width = Diagnosiscoluman8.Width.DesiredValue;
                        }
                    }
                    
                    // The procedure grid gets the same first width and the same split, so both
                    // tabs start with matching layouts.
                    rgvProcedure.Width = c;

                    if (btnDentalChart.IsDefault)
                    {
                        ProcedureColuman1.Width = (rgvProcedure.Width - 100) * 8 / 100;
                        ProcedureColuman2.Width = (rgvProcedure.Width - 100) * 20 / 100;

                        if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
                        {
                            ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 24 / 100;
                            ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 24 / 100;
                        }
                        else
                        {
                            ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 24 / 100 + 35;
                            ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 24 / 100 + 30;
                        }

                        ProcedureColuman5.Width = (rgvProcedure.Width - 100) * 6 / 100;
                        ProcedureColuman6.Width = (rgvProcedure.Width - 100) * 6 / 100;
                        ProcedureColuman7.Width = (rgvProcedure.Width - 100) * 6 / 100;
                        ProcedureColuman8.Width = (rgvProcedure.Width - 100) * 6 / 100;
                    }
                    else
                    {
                        ProcedureColuman1.Width = (rgvProcedure.Width - 100) * 8 / 100;
                        ProcedureColuman2.Width = (rgvProcedure.Width - 100) * 26 / 100;

                        if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
                        {
                            ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 33 / 100;
                            ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 33 / 100;
                        }
                        else
                        {
                            ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 33 / 100 + 35;
                            ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 33 / 100 + 30;
                        }

                        ProcedureColuman5.Width = 0;
                        ProcedureColuman6.Width = 0;
                        ProcedureColuman7.Width = 0;
                        ProcedureColuman8.Width = 0;
                    }

                    

                    foreach (var dataColumn in rgvProcedure.ChildrenOfType<RadComboBox>())
                    {
                        if (dataColumn.Name == "rcbCategory")
                        {
                            dataColumn.Width = ProcedureColuman2.Width.DesiredValue;

                        }
                        else if (dataColumn.Name == "rcbRootColor")
                        {
                            dataColumn.Width = ProcedureColuman5.Width.DesiredValue;
                        }
                        else if (dataColumn.Name == "rcbCrownColor")
                        {
                            dataColumn.Width = ProcedureColuman6.Width.DesiredValue;
                        }
                        else if (dataColumn.Name == "rcbOcclusalColor")
                        {
                            dataColumn.Width = ProcedureColuman7.Width.DesiredValue;
                        }
                        else if (dataColumn.Name == "rcbOutlineColor")
                        {
                            dataColumn.Width = ProcedureColuman8.Width.DesiredValue;
                        }
                    }
                }

                currentWidth = e.NewSize.Width.ToString();
                Application.Current.Properties.Remove("currentWidth");
                Application.Current.Properties.Add("currentWidth", currentWidth);
            }
        }
        #endregion Constructor - Loaded

        #region Control Event
        #region Button Event
        /// <summary>
        /// Switches to the dental chart. The network check comes first, so without a connection the
        /// chart and layout stay as they were. Its button is marked as default, which the width
        /// code reads as the chart in use. The view model is then reloaded, and the column split is
        /// recomputed for the grids' current widths.
        /// </summary>
        private void btnDentalChart_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            btnDentalChart.IsDefault = true;
            btnBoneandSoftTissueChart.IsDefault = false;
            btnOcclusalDentalChart.IsDefault = false;
            (DataContext as Win.ViewModels.Patient.AbbreviationViewModes).Load(Objects.Constants.ChartType.DentalChart);

            // With the add button collapsed, columns 3 and 4 each get 33 extra pixels here.
            // Example with a grid 1050 wide: 950 * 24 / 100 = 228, plus 33 gives 261.
            if (btnDentalChart.IsDefault)
            {
                Diagnosiscoluman1.Width = (rgvDiagnosis.Width - 100) * 8 / 100;
                Diagnosiscoluman2.Width = (rgvDiagnosis.Width - 100) * 20 / 100;

                if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
                {
                    Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 24 / 100;
                    Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 24 / 100;
                }
                else
                {
                    Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 24 / 100+33;
                    Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 24 / 100+33;
                }

                Diagnosiscoluman5.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
                Diagnosiscoluman6.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
                Diagnosiscoluman7.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
                Diagnosiscoluman8.Width = (rgvDiagnosis.Width - 100) * 6 / 100;
            }
            else
            {
                Diagnosiscoluman1.Width = (rgvDiagnosis.Width - 100) * 8 / 100;
                Diagnosiscoluman2.Width = (rgvDiagnosis.Width - 100) * 26 / 100;

                if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
                {
                    Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 33 / 100;
                    Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 33 / 100;
                }
                else
                {
                    Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) * 33 / 100+33;
                    Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) * 33 / 100+33;
                }


                Diagnosiscoluman5.Width = 0;
                Diagnosiscoluman6.Width = 0;
                Diagnosiscoluman7.Width = 0;
                Diagnosiscoluman8.Width = 0;
            }
            

            // The procedure grid gets the same split from its own current width.
            if (btnDentalChart.IsDefault)
            {
                ProcedureColuman1.Width = (rgvProcedure.Width - 100) * 8 / 100;
                ProcedureColuman2.Width = (rgvProcedure.Width - 100) * 20 / 100;

                if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible )
                {
                    ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 24 / 100;
                    ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 24 / 100;
                }
                else
                {
                    ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 24 / 100+33;
                    ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 24 / 100+33;
                }


                ProcedureColuman5.Width = (rgvProcedure.Width - 100) * 6 / 100;
                ProcedureColuman6.Width = (rgvProcedure.Width - 100) * 6 / 100;
                ProcedureColuman7.Width = (rgvProcedure.Width - 100) * 6 / 100;
                ProcedureColuman8.Width = (rgvProcedure.Width - 100) * 6 / 100;
            }
            else
            {
                ProcedureColuman1.Width = (rgvProcedure.Width - 100) * 8 / 100;
                ProcedureColuman2.Width = (rgvProcedure.Width - 100) * 26 / 100;

                if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
                {
                    ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 33 / 100;
                    ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 33 / 100;
                }
                else
                {
                    ProcedureColuman3.Width = (rgvProcedure.Width - 100) * 33 / 100+33;
                    ProcedureColuman4.Width = (rgvProcedure.Width - 100) * 33 / 100+33;
                }


                ProcedureColuman5.Width = 0;
                ProcedureColuman6.Width = 0;
                ProcedureColuman7.Width = 0;
                ProcedureColuman8.Width = 0;
            }
        }

        /// <summary>
        /// Switches to the bone and soft tissue chart after the same network check. Each grid's
        /// width less 100 is split into four equal parts for columns 1 to 4.
        /// </summary>
        private void btnBoneandSoftTissueChart_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            btnBoneandSoftTissueChart.IsDefault = true;
            btnDentalChart.IsDefault = false;
            btnOcclusalDentalChart.IsDefault = false;
            (DataContext as Win.ViewModels.Patient.AbbreviationViewModes).Load(Objects.Constants.ChartType.BoneSoftTissueChart);

            // Example at a grid width of 1050: 950 / 4 = 237.5 for each column, or 270.5 for
            // columns 3 and 4 when the add button is collapsed. Columns 5 to 8 are not touched
            // here and keep their last widths. Since the dental button is no longer default, the
            // next width change replaces this with the 8, 26, 33, 33 percent split and zeroes
            // columns 5 to 8.
            Diagnosiscoluman1.Width = (rgvDiagnosis.Width - 100) / 4;
            Diagnosiscoluman2.Width = (rgvDiagnosis.Width - 100) / 4;
            
            ProcedureColuman1.Width = (rgvProcedure.Width - 100) / 4;
            ProcedureColuman2.Width = (rgvProcedure.Width - 100) / 4;

            if (btnAddDiagnosiAndProcedure.Visibility == Visibility.Visible)
            {
                Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) / 4;
                Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) / 4;
               
                ProcedureColuman3.Width = (rgvProcedure.Width - 100) / 4;
                ProcedureColuman4.Width = (rgvProcedure.Width - 100) / 4;
            }
            else
            {
                Diagnosiscoluman3.Width = (rgvDiagnosis.Width - 100) / 4+33;
                Diagnosiscoluman4.Width = (rgvDiagnosis.Width - 100) / 4+33;

                ProcedureColuman3.Width = (rgvProcedure.Width - 100) / 4+33;
                ProcedureColuman4.Width = (rgvProcedure.Width - 100) / 4+33;
            }

            
        }

        /// <summary>
        /// Switches to the occlusal chart and reloads the view model. The column widths stay as
        /// they are until the next width change, which applies the non-dental split because the
        /// dental button is no longer default.
        /// </summary>
        private void btnOcclusalDentalChart_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            btnOcclusalDentalChart.IsDefault = true;
            btnDentalChart.IsDefault = false;
            btnBoneandSoftTissueChart.IsDefault = false;
            (DataContext as Win.ViewModels.Patient.AbbreviationViewModes).Load(Objects.Constants.ChartType.OcclusalDentalChart);
        }
        #endregion Button Event
        #endregion Control Event
        #region Methods

        #region IGenericView Methods..
        /// <summary>
        /// Called through IGenericView. It replaces any earlier IsSaveChanged2 entry with false,
        /// removing it first because Properties.Add throws on an existing key. The context argument
        /// is not read.
        /// </summary>
        public void Display(object context)
        {
            if (Application.Current.Properties.Contains("IsSaveChanged2"))
            {
                Application.Current.Properties.Remove("IsSaveChanged2");
            }

            Application.Current.Properties.Add("IsSaveChanged2", false);
        }

        public void ShowMessage(string message)
        {

        }
        #endregion IGenericView Methods..
        #endregion Methods

        /// <summary>
        /// Shows the diagnosis tab. The IsDefault flags mark which of the two tab buttons is
        /// current. Unlike the chart buttons, the offline case opens this control's own popup with
        /// a fixed message.
        /// </summary>
        private void btnDiagnosis_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                MsgPopup.IsOpen = true;
                lblAlertText.Content = "Unable to access the EVVETIA database because there is no internet connection.\n Please connect to the internet.";
                return;
            }
            btnDiagnosis.IsDefault = true;
            btnProcedure.IsDefault = false;
            this.TabDiagnosisItem.IsSelected = true;
            this.TabProcedureItem.IsSelected = false;
        }

        /// <summary>
        /// Procedure counterpart of btnDiagnosis_Click: same offline popup, with the flags and tab
        /// selection reversed.
        /// </summary>
        private void btnProcedure_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                MsgPopup.IsOpen = true;
                lblAlertText.Content = "Unable to access the EVVETIA database because there is no internet connection.\n Please connect to the internet.";
                return;
            }
            btnProcedure.IsDefault = true;
            btnDiagnosis.IsDefault = false;
            this.TabDiagnosisItem.IsSelected = false;
            this.TabProcedureItem.IsSelected = true;
        }

        /// <summary>
        /// Exports the selected tab to an .xlsx file through a save dialog. Index 0 is the
        /// diagnosis tab and writes rgvDiagnosisExport; index 1 is the procedure tab and writes
        /// rgvProcedureExport. The chart in use picks the suggested file name and whether columns 4
        /// to 7 of both export grids are shown. For the occlusal chart neither branch runs, so the
        /// name stays empty and the column visibility is left as before.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            string d = string.Empty;

            // The wait cursor covers the dialog and the export and is cleared at the end of the
            // method.
            this.Cursor = Cursors.Wait;
            if (RadTabControl.SelectedIndex == 0)
            {
                if (btnDentalChart.IsDefault)
                {
                    d = "Abbreviations_Dental_Diag";
                    // Zero-based indexes 4 to 7 are the fifth to eighth columns, so each export
                    // grid needs at least eight columns. Both export grids are set here, whichever
                    // tab is being exported.
                    rgvDiagnosisExport.Columns[4].IsVisible = true;
                    rgvDiagnosisExport.Columns[5].IsVisible = true;
                    rgvDiagnosisExport.Columns[6].IsVisible = true;
                    rgvDiagnosisExport.Columns[7].IsVisible = true;

                    rgvProcedureExport.Columns[4].IsVisible = true;
                    rgvProcedureExport.Columns[5].IsVisible = true;
                    rgvProcedureExport.Columns[6].IsVisible = true;
                    rgvProcedureExport.Columns[7].IsVisible = true;
                }
                if (btnBoneandSoftTissueChart.IsDefault)
                {
                    d = "Abbreviations_Bone_Soft_Diag";
                    rgvDiagnosisExport.Columns[4].IsVisible = false;
                    rgvDiagnosisExport.Columns[5].IsVisible = false;
                    rgvDiagnosisExport.Columns[6].IsVisible = false;
                    rgvDiagnosisExport.Columns[7].IsVisible = false;


                    rgvProcedureExport.Columns[4].IsVisible = false;
                    rgvProcedureExport.Columns[5].IsVisible = false;
                    rgvProcedureExport.Columns[6].IsVisible = false;
                    rgvProcedureExport.Columns[7].IsVisible = false;
                }

                // The export grid is made Hidden for the export and set to Collapsed afterwards,
                // whether or not a file was saved.
                rgvDiagnosisExport.Visibility = Visibility.Hidden;
                // The dialog filters on .xlsx with an All files fallback. The chart-based name is
                // only a suggestion, and the user may change it.
                string value = "xlsx";
                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    DefaultExt = value,
                    Filter = string.Format("{1} files (*.{0})|*.{0}|All files (*.*)|*.*", value, "Excel"),
                    FilterIndex = 1,
                    FileName = d
                };

                // ShowDialog returns false or null when the dialog is cancelled, so nothing is
                // written in that case.
                if (saveFileDialog.ShowDialog() == true)
                {
                    // The using block disposes the stream even if the export throws. A file that
                    // cannot be opened, as when another program holds it, is reported and the
                    // grid and cursor are restored below.
                    try
                    {
                        using (Stream stream = saveFileDialog.OpenFile())
                        {

                            // Column headers and footers are written and group footers are not.
                            // Default styles are exported, and columns are sized to fit their
                            // contents.
                            rgvDiagnosisExport.ExportToXlsx(stream,
                            new GridViewDocumentExportOptions
                            {
                                ShowColumnHeaders = true,
                                ShowColumnFooters = true,
                                ShowGroupFooters = false,
                                ExportDefaultStyles = true,
                                AutoFitColumnsWidth = true
                            });
                        }
                    }
                    catch (IOException)
                    {
                        CommonResource.DisplayMessage("The file cannot be accessed because it is being used by another process.");
                    }
                }
                rgvDiagnosisExport.Visibility = Visibility.Collapsed;
            }
            // Procedure tab: it follows the diagnosis block above, with the _Proc file names and
            // the procedure export grid.
            if (RadTabControl.SelectedIndex == 1)
            {
                if (btnDentalChart.IsDefault)
                {
                    d = "Abbreviations_Dental_Proc";
                    rgvDiagnosisExport.Columns[4].IsVisible = true;
                    rgvDiagnosisExport.Columns[5].IsVisible = true;
                    rgvDiagnosisExport.Columns[6].IsVisible = true;
                    rgvDiagnosisExport.Columns[7].IsVisible = true;

                    rgvProcedureExport.Columns[4].IsVisible = true;
                    rgvProcedureExport.Columns[5].IsVisible = true;
                    rgvProcedureExport.Columns[6].IsVisible = true;
                    rgvProcedureExport.Columns[7].IsVisible = true;
                }
                if (btnBoneandSoftTissueChart.IsDefault)
                {
                    d = "Abbreviations_Bone_Soft_Proc";
                    rgvDiagnosisExport.Columns[4].IsVisible = false;
                    rgvDiagnosisExport.Columns[5].IsVisible = false;
                    rgvDiagnosisExport.Columns[6].IsVisible = false;
                    rgvDiagnosisExport.Columns[7].IsVisible = false;

                    rgvProcedureExport.Columns[4].IsVisible = false;
                    rgvProcedureExport.Columns[5].IsVisible = false;
                    rgvProcedureExport.Columns[6].IsVisible = false;
                    rgvProcedureExport.Columns[7].IsVisible = false;
                }
                rgvProcedureExport.Visibility = Visibility.Hidden;
                string value = "xlsx";
                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    DefaultExt = value,
                    Filter = string.Format("{1} files (*.{0})|*.{0}|All files (*.*)|*.*", value, "Excel"),
                    FilterIndex = 1,
                    FileName = d
                };
                // An IOException while opening or writing the file shows the in-use message. The
                // export grid is still collapsed afterwards and the cursor reset.
                if (saveFileDialog.ShowDialog() == true)
                {
                    try
                    {
                        using (Stream stream = saveFileDialog.OpenFile())
                        {
                            rgvProcedureExport.ExportToXlsx(stream,
                            new GridViewDocumentExportOptions
                            {
                                ShowColumnHeaders = true,
                                ShowColumnFooters = true,
                                ShowGroupFooters = false,
                                ExportDefaultStyles = true,
                                AutoFitColumnsWidth = true
                            });
                        }
                    }
                    catch (IOException)
                    {
                        CommonResource.DisplayMessage("The file cannot be accessed because it is being used by another process.");
                    }
                }
                rgvProcedureExport.Visibility = Visibility.Collapsed;
            }
            this.Cursor = null;
        }


        /// <summary>
        /// Runs as each diagnosis row loads. It sizes every named combo now in the grid to its
        /// column's width, then reapplies the edit permission. Each call walks the whole grid
        /// rather than only the new row, so rows loaded earlier are processed again.
        /// </summary>
        private void rgvDiagnosis_RowLoaded(object sender, RowLoadedEventArgs e)
        {

            foreach (var dataColumn in rgvDiagnosis.ChildrenOfType<RadComboBox>())
            {
                if (dataColumn.Name == "rcbCategory")
                {
                    dataColumn.Width = Diagnosiscoluman2.Width.DesiredValue;

                }
                else if (dataColumn.Name == "rcbRootColor")
                {
                    dataColumn.Width = Diagnosiscoluman5.Width.DesiredValue;
                }
                else if (dataColumn.Name == "rcbCrownColor")
                {
                    dataColumn.Width = Diagnosiscoluman6.Width.DesiredValue;
                }
                else if (dataColumn.Name == "rcbOcclusalColor")
                {
                    dataColumn.Width = Diagnosiscoluman7.Width.DesiredValue;
                }
                else if (dataColumn.Name == "rcbOutlineColor")
                {
                    dataColumn.Width = Diagnosiscoluman8.Width.DesiredValue;
                }
            }
            EnabledandDisabledcoluman();

        }

        /// <summary>
        /// Procedure counterpart of rgvDiagnosis_RowLoaded, using the procedure columns, with the
        /// same permission pass afterwards.
        /// </summary>
        private void rgvProcedure_RowLoaded(object sender, RowLoadedEventArgs e)
        {
            foreach (var dataColumn in rgvProcedure.ChildrenOfType<RadComboBox>())
            {
                if (dataColumn.Name == "rcbCategory")
                {
                    dataColumn.Width = ProcedureColuman2.Width.DesiredValue;

                }
                else if (dataColumn.Name == "rcbRootColor")
                {
                    dataColumn.Width = ProcedureColuman5.Width.DesiredValue;
                }
                else if (dataColumn.Name == "rcbCrownColor")
                {
                    dataColumn.Width = ProcedureColuman6.Width.DesiredValue;
                }
                else if (dataColumn.Name == "rcbOcclusalColor")
                {
                    dataColumn.Width = ProcedureColuman7.Width.DesiredValue;
                }
                else if (dataColumn.Name == "rcbOutlineColor")
                {
                    dataColumn.Width = ProcedureColuman8.Width.DesiredValue;
                }
            }
            EnabledandDisabledcoluman();
        }
        /// <summary>
        /// Applies the screen's edit permission to every text box and combo box now in both grids.
        /// Hit testing stays on only when a permission entry for this screen exists and its
        /// EditRecord is 1. A missing entry or any other value turns it off, so mouse clicks pass
        /// through the editors. ToList copies the children before each loop, so the set walked is
        /// fixed when the loop starts.
        /// </summary>
        private void EnabledandDisabledcoluman()
        {

            ScreenRolePermissionModel permissionTg = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Abbreviation");
            bool Graybar = permissionTg != null && Classes.CommonMethod.IsShow(permissionTg.EditRecord) == Visibility.Visible;
            ScreenRolePermissionModel permission = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Abbreviation");
            if (permission != null && permission.EditRecord == 1)
            {
                foreach (var dataColumn in rgvDiagnosis.ChildrenOfType<TextBox>().ToList())
                {
                    dataColumn.IsHitTestVisible = true;
                }

                foreach (var dataColumn in rgvDiagnosis.ChildrenOfType<RadComboBox>().ToList())
                {
                    dataColumn.IsHitTestVisible = true;
                }

                foreach (var dataColumn in rgvProcedure.ChildrenOfType<RadComboBox>().ToList())
                {
                    dataColumn.IsHitTestVisible = true;
                }

                foreach (var dataColumn in rgvProcedure.ChildrenOfType<TextBox>().ToList())
                {
                    dataColumn.IsHitTestVisible = true;
                }
            }
            else
            {
                foreach (var dataColumn in rgvDiagnosis.ChildrenOfType<TextBox>().ToList())
                {
                    dataColumn.IsHitTestVisible = false;
                }

                foreach (var dataColumn in rgvDiagnosis.ChildrenOfType<RadComboBox>().ToList())
                {
                    dataColumn.IsHitTestVisible = false;
                }

                foreach (var dataColumn in rgvProcedure.ChildrenOfType<RadComboBox>().ToList())
                {
                    dataColumn.IsHitTestVisible = false;
                }

                foreach (var dataColumn in rgvProcedure.ChildrenOfType<TextBox>().ToList())
                {
                    dataColumn.IsHitTestVisible = false;
                }

            }
        }

        /// <summary>
        /// Runs when the tab changes. Without a connection it returns before touching the tab items
        /// or the cursor. Otherwise it enables both tab items, skipping the procedure item while
        /// that field is null, and shows a wait cursor for 0.3 seconds.
        /// </summary>
        private void RadTabControl_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            TabDiagnosisItem.IsEnabled = true;
            if (TabProcedureItem != null)
            {
                TabProcedureItem.IsEnabled = true;
            }

            // Mouse.OverrideCursor applies to the whole application, not only this control.
            Mouse.OverrideCursor = Cursors.Wait;
            var timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(0.3);
            timer.Start();
            // Tick is raised on the UI dispatcher, so attaching the handler after Start still
            // catches the first tick. The handler stops the timer, so the cursor is cleared only
            // once.
            timer.Tick += (s, args) =>
            {
                timer.Stop();
                Mouse.OverrideCursor = null;
            };




        }

        private void txtAbbreviation_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }
        private void txtAbbreviation_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void rcbDentalCrownColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
