/*
 * Loads the patient picked in rcbPatient by id and lays out the dental chart for that patient's
 * species and the chosen dentition type. After two guards on the patient box text, it builds a
 * dynamic request, calls the API helper for the patient record, and then picks one of four
 * layouts: feline Permanent, feline other, non-feline other, and non-feline Permanent. Each layout
 * hides or shows tooth buttons and grid columns, sets the matching column widths to 0 pixels or
 * Auto, relabels buttons and labels, and sets the four grid widths. A second set of widths is used
 * when IsDentalChartSettings is true. WPF controls keep their state between calls, so the layouts
 * set visibility and widths explicitly wherever an earlier call may have changed them.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Patient;
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using EVVETIA.Objects.Extensions;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using EVVETIA.Objects.Helpers;
using System.Windows.Resources;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Base;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for _AddDentalChart.xaml
    /// </summary>
    public partial class _AddDentalChart : BaseUserControl, IGenericView
    {
        /// <summary>
        /// Reads the patient choice and dentition type from the given view and changes that view's
        /// controls in place; nothing is returned. Nothing happens when the patient box text is
        /// null or still shows the placeholder prompt, so a call made before a patient is chosen
        /// leaves the chart as it was. All changes are made directly on WPF controls, so the method
        /// has to run on the thread that owns them.
        /// </summary>
        private void LoadSelectedPatient(_AddDentalChart view)
        {
            // The displayed text decides whether a patient has been chosen; SelectedValue is read
            // only afterwards, to get the id.
            string matchString = view.rcbPatient.Text;
            if (matchString != null)
            {
                // This is an exact, case-sensitive match against the placeholder prompt. An empty
                // string passes this test and goes on to the id lookup.
                if (matchString != "Please Select Patient")
                {
                    // This is called before the patient request is made, so it has already run if
                    // the lookup below throws.
                    view.Highlightcoluman();
                    // This new instance is overwritten by the lookup result a few lines down. It
                    // only gives the variable a starting value.
                    PatientModel patient = new PatientModel();
                    // The ExpandoObject lets the request carry a member named patientId without a
                    // dedicated request class. Because it is typed dynamic, the helper call that
                    // receives it is bound at run time, and the result is converted to
                    // PatientModel at run time.
                    dynamic patientRequest = new System.Dynamic.ExpandoObject();
                    // SelectedValue must be non-null and its string form must be a valid Guid.
                    // Calling ToString on null throws NullReferenceException, and the Guid
                    // constructor throws FormatException for text that is not in a Guid format.
                    patientRequest.patientId = new Guid((view.rcbPatient.SelectedValue).ToString());

                    // The route constant and source identifier choose the endpoint, and
                    // patientRequest supplies its patientId. The result is assigned directly, so
                    // the species test below reads whatever this call returns.
                    patient = APIHelper<PatientModel>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_ID, SourceIdenfifier.MANAGEMENT, patientRequest);
                    view.btnChangeText();

                    // This is an exact, case-sensitive comparison. Only the string Feline selects
                    // the cat layouts; any other species value, including null, goes to the else
                    // branch and its non-feline layouts.
                    if (patient.Species == "Feline")
                    {
                        // Only the text Permanent counts here. Any other text in the dentition
                        // box, including an empty one, takes the second feline layout in the else
                        // branch.
                        if (view.rcbDentitionType.Text == "Permanent")
                        {
                            // All four rcbTooth Fe controls are hidden here. The other feline
                            // layout shows the 109 and 209 ones again, and both feline layouts set
                            // all four, so the state from a previous call does not carry over.
                            rcbTooth106Fe.Visibility = System.Windows.Visibility.Hidden;
                            rcbTooth109Fe.Visibility = System.Windows.Visibility.Hidden;
                            rcbTooth206Fe.Visibility = System.Windows.Visibility.Hidden;
                            rcbTooth209Fe.Visibility = System.Windows.Visibility.Hidden;
                            // IsDentalChartSettings picks between two widths. In every branch, the
                            // width used outside settings is 8 smaller, for example 761 against
                            // 753 for the maxilla grids here.
                            if (IsDentalChartSettings)
                            {
                                // The maxilla grids get 761 and the mandible grids 686, a gap of
                                // 75. The other feline layout uses 686 and 611: the same gap, with
                                // each value 75 lower.
                                SetGridViewWidth(new RadGridView[] { view.rgvRightMaxilla, view.rgvLeftMaxilla }, 761);
                                SetGridViewWidth(new RadGridView[] { view.rgvLeftMandible, view.rgvRightMandible }, 686);
                            }
                            else
                            {
                                SetGridViewWidth(new RadGridView[] { view.rgvRightMaxilla, view.rgvLeftMaxilla }, 753);
                                SetGridViewWidth(new RadGridView[] { view.rgvLeftMandible, view.rgvRightMandible }, 678);
                            }
                            // The first call hides the buttons this layout does not use: 110, 105,
                            // 210, 205, 411, 410, 405, 406, 311, 310, 306 and 305. The second call
                            // shows 109, 209, 309 and 409 again, because the other feline layout
                            // hides them. Without it, switching from that layout back to Permanent
                            // would leave those buttons hidden.
                            SetPathBtnWidthVisibility(new RadPathButton[] { view.btn110, view.btn105, view.btn210, view.btn205, view.btn411, view.btn410, view.btn405, view.btn406, view.btn311, view.btn310, view.btn306, view.btn305 }, Visibility.Hidden);
                            SetPathBtnWidthVisibility(new RadPathButton[] { view.btn109, view.btn209, view.btn309, view.btn409 }, Visibility.Visible);
                            // Grid columns and the Columa width fields with the same tooth number
                            // are changed in matching statements. Here rgvLeftMaxilla column 1 is
                            // shown and LeftmaxillaColuma109 goes back to Auto. The other feline
                            // layout hides the same four columns and sets these widths to 0
                            // pixels, so the two statements must be edited as a pair.
                            view.rgvLeftMaxilla.Columns[1].IsVisible = view.rgvRightMaxilla.Columns[8].IsVisible = view.rgvLeftMandible.Columns[2].IsVisible = view.rgvRightMandible.Columns[8].IsVisible = true;
                            view.LeftmaxillaColuma109.Width = view.RightmaxillaColuma209.Width = view.LeftMandibleColuma409.Width = view.RightMandibleColuma309.Width = new GridLength(1, GridUnitType.Auto);
                            // Buttons get the 100 to 400 series labels. Other layouts relabel the
                            // same controls with the 500 to 800 series, so every layout writes the
                            // labels it needs instead of relying on the labels already set.
                            view.btn109RadPathButton.Content = "109";
                            view.btn108RadPathButton.Content = "108";
                            view.btn107RadPathButton.Content = "107";
                            view.btn106RadPathButton.Content = "106";
                            view.btn104RadPathButton.Content = "104";
                            view.btn103RadPathButton.Content = "103";
                            view.btn102RadPathButton.Content = "102";
                            view.btn101RadPathButton.Content = "101";
                            // The Leftmaxilla, Rightmaxilla, LeftMandible and RightMandible labels
                            // repeat the button labels for the same teeth and must be kept in step
                            // with them. Teeth whose buttons are hidden in this layout, such as
                            // 105, get no label update.
                            view.Leftmaxilla108.Content = "108";
                            view.Leftmaxilla107.Content = "107";
                            view.Leftmaxilla106.Content = "106";
                            view.Leftmaxilla104.Content = "104";
                            view.Leftmaxilla103.Content = "103";
                            view.Leftmaxilla102.Content = "102";
                            view.Leftmaxilla101.Content = "101";
                            view.btn201RadPathButton.Content = "201";
                            view.btn202RadPathButton.Content = "202";
                            view.btn203RadPathButton.Content = "203";
                            view.btn204RadPathButton.Content = "204";
                            view.btn206RadPathButton.Content = "206";
                            view.btn207RadPathButton.Content = "207";
                            view.btn208RadPathButton.Content = "208";
                            view.btn209RadPathButton.Content = "209";
                            view.Rightmaxilla201.Content = "201";
                            view.Rightmaxilla202.Content = "202";
                            view.Rightmaxilla203.Content = "203";
                            view.Rightmaxilla204.Content = "204";
                            view.Rightmaxilla206.Content = "206";
                            view.Rightmaxilla207.Content = "207";
                            view.Rightmaxilla208.Content = "208";
                            view.btn409RadPathButton.Content = "409";
                            view.btn408RadPathButton.Content = "408";
                            view.btn407RadPathButton.Content = "407";
                            view.btn404RadPathButton.Content = "404";
                            view.btn403RadPathButton.Content = "403";
                            view.btn402RadPathButton.Content = "402";
                            view.btn401RadPathButton.Content = "401";
                            view.LeftMandible408.Content = "408";
                            view.LeftMandible407.Content = "407";
                            view.LeftMandible404.Content = "404";
                            view.LeftMandible403.Content = "403";
                            view.LeftMandible402.Content = "402";
                            view.LeftMandible401.Content = "401";
                            view.btn301RadPathButton.Content = "301";
                            view.btn302RadPathButton.Content = "302";
                            view.btn303RadPathButton.Content = "303";
                            view.btn304RadPathButton.Content = "304";
                            view.btn307RadPathButton.Content = "307";
                            view.btn308RadPathButton.Content = "308";
                            view.btn309RadPathButton.Content = "309";
                            view.RightMandible301.Content = "301";
                            view.RightMandible302.Content = "302";
                            view.RightMandible303.Content = "303";
                            view.RightMandible304.Content = "304";
                            view.RightMandible307.Content = "307";
                            view.RightMandible308.Content = "308";
                        }
                        else
                        {

                            // This feline layout handles any dentition text other than Permanent.
                            // It shows the 109 and 209 rcbTooth Fe controls and hides the 106 and
                            // 206 ones, but hides the 109, 209, 309 and 409 buttons or grid
                            // columns.
                            rcbTooth106Fe.Visibility = System.Windows.Visibility.Hidden;
                            rcbTooth206Fe.Visibility = System.Windows.Visibility.Hidden;
                            rcbTooth109Fe.Visibility = System.Windows.Visibility.Visible;
                            rcbTooth209Fe.Visibility = System.Windows.Visibility.Visible;
                            if (IsDentalChartSettings)
                            {
                                SetGridViewWidth(new RadGridView[] { view.rgvRightMaxilla, view.rgvLeftMaxilla }, 686);
                                SetGridViewWidth(new RadGridView[] { view.rgvLeftMandible, view.rgvRightMandible }, 611);
                            }
                            else
                            {
                                SetGridViewWidth(new RadGridView[] { view.rgvRightMaxilla, view.rgvLeftMaxilla }, 678);
                                SetGridViewWidth(new RadGridView[] { view.rgvLeftMandible, view.rgvRightMandible }, 603);
                            }
                            // This is the same hidden set as the Permanent feline layout, plus 109
                            // and 209. The 309 and 409 buttons are not in this list; their grid
                            // columns and widths are hidden at the end of this block.
                            SetPathBtnWidthVisibility(new RadPathButton[] { view.btn110, view.btn109, view.btn105, view.btn210, view.btn209, view.btn205, view.btn411, view.btn410, view.btn405, view.btn406, view.btn311, view.btn310, view.btn306, view.btn305 }, Visibility.Hidden);
                            // Quadrant prefixes change from 1 to 5, 2 to 6, 3 to 7 and 4 to 8, and
                            // the last two digits stay the same. For example, btn108 shows 508 and
                            // btn301 shows 701.
                            view.btn108RadPathButton.Content = "508";
                            view.btn107RadPathButton.Content = "507";
                            view.btn106RadPathButton.Content = "506";
                            view.btn104RadPathButton.Content = "504";
                            view.btn103RadPathButton.Content = "503";
                            view.btn102RadPathButton.Content = "502";
                            view.btn101RadPathButton.Content = "501";
                            view.Leftmaxilla108.Content = "508";
                            view.Leftmaxilla107.Content = "507";
                            view.Leftmaxilla106.Content = "506";
                            view.Leftmaxilla104.Content = "504";
                            view.Leftmaxilla103.Content = "503";
                            view.Leftmaxilla102.Content = "502";
                            view.Leftmaxilla101.Content = "501";
                            view.btn201RadPathButton.Content = "601";
                            view.btn202RadPathButton.Content = "602";
                            view.btn203RadPathButton.Content = "603";
                            view.btn204RadPathButton.Content = "604";
                            view.btn206RadPathButton.Content = "606";
                            view.btn207RadPathButton.Content = "607";
                            view.btn208RadPathButton.Content = "608";
                            view.Rightmaxilla201.Content = "601";
                            view.Rightmaxilla202.Content = "602";
                            view.Rightmaxilla203.Content = "603";
                            view.Rightmaxilla204.Content = "604";
                            view.Rightmaxilla206.Content = "606";
                            view.Rightmaxilla207.Content = "607";
                            view.Rightmaxilla208.Content = "608";
                            view.btn408RadPathButton.Content = "808";
                            view.btn407RadPathButton.Content = "807";
                            view.btn404RadPathButton.Content = "804";
                            view.btn403RadPathButton.Content = "803";
                            view.btn402RadPathButton.Content = "802";
                            view.btn401RadPathButton.Content = "801";
                            view.LeftMandible408.Content = "808";
                            view.LeftMandible407.Content = "807";
                            view.LeftMandible404.Content = "804";
                            view.LeftMandible403.Content = "803";
                            view.LeftMandible402.Content = "802";
                            view.LeftMandible401.Content = "801";
                            view.btn301RadPathButton.Content = "701";
                            view.btn302RadPathButton.Content = "702";
                            view.btn303RadPathButton.Content = "703";
                            view.btn304RadPathButton.Content = "704";
                            view.btn307RadPathButton.Content = "707";
                            view.btn308RadPathButton.Content = "708";
                            view.RightMandible301.Content = "701";
                            view.RightMandible302.Content = "702";
                            view.RightMandible303.Content = "703";
                            view.RightMandible304.Content = "704";
                            view.RightMandible307.Content = "707";
                            view.RightMandible308.Content = "708";
                            // This hides the four grid columns that the Permanent feline layout
                            // shows. The following line sets the matching 109, 209, 409 and 309
                            // widths to 0 pixels.
                            view.rgvLeftMaxilla.Columns[1].IsVisible = view.rgvRightMaxilla.Columns[8].IsVisible = view.rgvLeftMandible.Columns[2].IsVisible = view.rgvRightMandible.Columns[8].IsVisible = false;
                            view.LeftmaxillaColuma109.Width = view.RightmaxillaColuma209.Width = view.LeftMandibleColuma409.Width = view.RightMandibleColuma309.Width = new GridLength(0, GridUnitType.Pixel);
                        }

                        // Both feline layouts run this step after their dentition branch. It hides
                        // twelve grid columns and sets twelve matching widths to 0 pixels,
                        // covering the 110, 105, 210, 205, 411, 410, 405, 406, 311, 310, 306 and
                        // 305 positions whose buttons were hidden above. Because it runs last,
                        // neither feline branch can leave these columns visible.
                        view.rgvLeftMaxilla.Columns[0].IsVisible = view.rgvLeftMaxilla.Columns[5].IsVisible = view.rgvRightMaxilla.Columns[4].IsVisible = view.rgvRightMaxilla.Columns[9].IsVisible = view.rgvLeftMandible.Columns[0].IsVisible = view.rgvLeftMandible.Columns[6].IsVisible = view.rgvLeftMandible.Columns[1].IsVisible = view.rgvLeftMandible.Columns[5].IsVisible = view.rgvRightMandible.Columns[4].IsVisible = view.rgvRightMandible.Columns[10].IsVisible = view.rgvRightMandible.Columns[5].IsVisible = view.rgvRightMandible.Columns[9].IsVisible = false;
                        view.LeftmaxillaColuma110.Width = view.LeftmaxillaColuma105.Width = view.RightmaxillaColuma205.Width = view.RightmaxillaColuma210.Width = view.LeftMandibleColuma411.Width = view.LeftMandibleColuma405.Width = view.LeftMandibleColuma406.Width = view.LeftMandibleColuma410.Width = view.RightMandibleColuma311.Width = view.RightMandibleColuma305.Width = view.RightMandibleColuma306.Width = view.RightMandibleColuma310.Width = new GridLength(0.0, GridUnitType.Pixel);
                    }
                    else
                    {
                        // For the non-feline layouts, all four rcbTooth Fe controls and the 406
                        // and 306 buttons are shown first. This undoes what a feline call hid
                        // before the dentition branch adjusts the rest.
                        rcbTooth106Fe.Visibility = System.Windows.Visibility.Visible;
                        rcbTooth109Fe.Visibility = System.Windows.Visibility.Visible;
                        rcbTooth206Fe.Visibility = System.Windows.Visibility.Visible;
                        rcbTooth209Fe.Visibility = System.Windows.Visibility.Visible;
                        SetPathBtnWidthVisibility(new RadPathButton[] { view.btn406, view.btn306 }, Visibility.Visible);
                        // The test is the reverse of the feline branch: the non-Permanent layout
                        // comes first and the Permanent layout is in the else branch.
                        if (view.rcbDentitionType.Text != "Permanent")
                        {
                            // This hides the outer positions for this layout, including 109, 209,
                            // 309 and 409. It does not hide 406 and 306: they stay visible from
                            // the call above and get the 806 and 706 labels below.
                            SetPathBtnWidthVisibility(new RadPathButton[] { view.btn110, view.btn109, view.btn105, view.btn210, view.btn209, view.btn205, view.btn411, view.btn410, view.btn409, view.btn405, view.btn311, view.btn310, view.btn309, view.btn305 }, Visibility.Hidden);
                            // rgvLeftMaxilla columns 0, 1 and 5 are hidden, and the
                            // LeftmaxillaColuma110, 105 and 109 widths are set to 0 just after, so
                            // the columns and widths stay in step.
                            view.rgvLeftMaxilla.Columns[0].IsVisible = false;
                            view.rgvLeftMaxilla.Columns[1].IsVisible = view.rgvLeftMaxilla.Columns[5].IsVisible = false;
                            view.btn101RadPathButton.Content = "501";
                            view.btn102RadPathButton.Content = "502";
                            view.btn103RadPathButton.Content = "503";
                            view.btn104RadPathButton.Content = "504";
                            view.btn106RadPathButton.Content = "506";
                            view.btn107RadPathButton.Content = "507";
                            view.btn108RadPathButton.Content = "508";
                            view.Leftmaxilla101.Content = "501";
                            view.Leftmaxilla102.Content = "502";
                            view.Leftmaxilla103.Content = "503";
                            view.Leftmaxilla104.Content = "504";
                            view.Leftmaxilla106.Content = "506";
                            view.Leftmaxilla107.Content = "507";
                            view.Leftmaxilla108.Content = "508";
                            view.LeftmaxillaColuma110.Width = view.LeftmaxillaColuma105.Width = new GridLength(0, GridUnitType.Pixel);
                            view.LeftmaxillaColuma109.Width = new GridLength(0, GridUnitType.Pixel);
                            if (IsDentalChartSettings)
                            {
                                // Unlike the other layouts, one width goes to all four grids: 686
                                // with settings or 678 without, the same 8-pixel difference.
                                SetGridViewWidth(new RadGridView[] { view.rgvRightMaxilla, view.rgvLeftMaxilla, view.rgvLeftMandible, view.rgvRightMandible }, 686);
                            }
                            else
                                SetGridViewWidth(new RadGridView[] { view.rgvRightMaxilla, view.rgvLeftMaxilla, view.rgvLeftMandible, view.rgvRightMandible }, 678);

                            view.btn201RadPathButton.Content = "601";
                            view.btn202RadPathButton.Content = "602";
                            view.btn203RadPathButton.Content = "603";
                            view.btn204RadPathButton.Content = "604";
                            view.btn206RadPathButton.Content = "606";
                            view.btn207RadPathButton.Content = "607";
                            view.btn208RadPathButton.Content = "608";
                            view.Rightmaxilla201.Content = "601";
                            view.Rightmaxilla202.Content = "602";
                            view.Rightmaxilla203.Content = "603";
                            view.Rightmaxilla204.Content = "604";
                            view.Rightmaxilla206.Content = "606";
                            view.Rightmaxilla207.Content = "607";
                            view.Rightmaxilla208.Content = "608";
                            // In rgvRightMaxilla, columns 4, 8 and 9 are hidden, and the widths
                            // for 205, 209 and 210 are set to 0 pixels on the next line.
                            view.rgvRightMaxilla.Columns[8].IsVisible = view.rgvRightMaxilla.Columns[4].IsVisible = false;
                            view.rgvRightMaxilla.Columns[9].IsVisible = false;
                            view.RightmaxillaColuma205.Width = view.RightmaxillaColuma209.Width = view.RightmaxillaColuma210.Width = new GridLength(0, GridUnitType.Pixel);
                            // In rgvLeftMandible, columns 0, 1, 2 and 6 are hidden, while column 5
                            // is shown and LeftMandibleColuma406 is set to Auto. This brings back
                            // the 406 position after a feline call hid column 5 and set that width
                            // to 0.
                            view.rgvLeftMandible.Columns[0].IsVisible = view.rgvLeftMandible.Columns[2].IsVisible = view.rgvLeftMandible.Columns[6].IsVisible = false;
                            view.rgvLeftMandible.Columns[1].IsVisible = false;
                            view.rgvLeftMandible.Columns[5].IsVisible = true;
                            view.btn408RadPathButton.Content = "808";
                            view.btn407RadPathButton.Content = "807";
                            view.btn406RadPathButton.Content = "806";
                            view.btn404RadPathButton.Content = "804";
                            view.btn403RadPathButton.Content = "803";
                            view.btn402RadPathButton.Content = "802";
                            view.btn401RadPathButton.Content = "801";
                            view.LeftMandible408.Content = "808";
                            view.LeftMandible407.Content = "807";
                            view.LeftMandible406.Content = "806";
                            view.LeftMandible404.Content = "804";
                            view.LeftMandible403.Content = "803";
                            view.LeftMandible402.Content = "802";
                            view.LeftMandible401.Content = "801";
                            view.LeftMandibleColuma411.Width = view.LeftMandibleColuma405.Width = view.LeftMandibleColuma409.Width = view.LeftMandibleColuma410.Width = new GridLength(0.0, GridUnitType.Pixel);
                            view.LeftMandibleColuma406.Width = new GridLength(1, GridUnitType.Auto);
                            // rgvRightMandible works the same way: columns 4, 8, 9 and 10 are
                            // hidden, column 5 is shown, and RightMandibleColuma306 goes back to
                            // Auto for the 706 position.
                            view.rgvRightMandible.Columns[4].IsVisible = view.rgvRightMandible.Columns[8].IsVisible = false;
                            view.rgvRightMandible.Columns[9].IsVisible = view.rgvRightMandible.Columns[10].IsVisible = false;
                            view.rgvRightMandible.Columns[5].IsVisible = true;
                            view.btn301RadPathButton.Content = "701";
                            view.btn302RadPathButton.Content = "702";
                            view.btn303RadPathButton.Content = "703";
                            view.btn304RadPathButton.Content = "704";
                            view.btn306RadPathButton.Content = "706";
                            view.btn307RadPathButton.Content = "707";
                            view.btn308RadPathButton.Content = "708";
                            view.RightMandible301.Content = "701";
                            view.RightMandible302.Content = "702";
                            view.RightMandible303.Content = "703";
                            view.RightMandible304.Content = "704";
                            view.RightMandible306.Content = "706";
                            view.RightMandible307.Content = "707";
                            view.RightMandible308.Content = "708";
                            view.RightMandibleColuma311.Width = view.RightMandibleColuma310.Width = view.RightMandibleColuma309.Width = view.RightMandibleColuma305.Width = new GridLength(0.0, GridUnitType.Pixel);
                            view.RightMandibleColuma306.Width = new GridLength(1, GridUnitType.Auto);
                        }
                        else
                        {
                            // This non-feline Permanent layout has the widest grids: 911 for the
                            // maxilla and 986 for the mandible with settings, or 903 and 978
                            // without. Here the mandible grids are wider than the maxilla grids,
                            // the reverse of the feline layouts.
                            if (IsDentalChartSettings)
                            {
                                SetGridViewWidth(new RadGridView[] { view.rgvRightMaxilla, view.rgvLeftMaxilla }, 911);
                                SetGridViewWidth(new RadGridView[] { view.rgvLeftMandible, view.rgvRightMandible }, 986);
                            }
                            else
                            {
                                SetGridViewWidth(new RadGridView[] { view.rgvRightMaxilla, view.rgvLeftMaxilla }, 903);
                                SetGridViewWidth(new RadGridView[] { view.rgvLeftMandible, view.rgvRightMandible }, 978);
                            }

                            // This shows every outer button that the other layouts hide. The
                            // statements after it set the matching grid columns to visible and the
                            // Columa widths to Auto, so a switch from any of the other three
                            // layouts ends with all of these positions shown.
                            SetPathBtnWidthVisibility(new RadPathButton[] { view.btn110, view.btn109, view.btn105, view.btn210, view.btn209, view.btn205, view.btn411, view.btn410, view.btn409, view.btn405, view.btn311, view.btn310, view.btn309, view.btn305 }, Visibility.Visible);
                            view.rgvLeftMaxilla.Columns[0].IsVisible = view.rgvLeftMaxilla.Columns[1].IsVisible = view.rgvLeftMaxilla.Columns[5].IsVisible = true;
                            // Every button is labelled here: ten per maxilla quadrant and eleven
                            // per mandible quadrant, including outer teeth such as 110 and 105.
                            // The label controls are set for fewer positions; for example,
                            // Leftmaxilla covers 101 to 108 without 105.
                            view.btn110RadPathButton.Content = "110";
                            view.btn109RadPathButton.Content = "109";
                            view.btn108RadPathButton.Content = "108";
                            view.btn107RadPathButton.Content = "107";
                            view.btn106RadPathButton.Content = "106";
                            view.btn105RadPathButton.Content = "105";
                            view.btn104RadPathButton.Content = "104";
                            view.btn103RadPathButton.Content = "103";
                            view.btn102RadPathButton.Content = "102";
                            view.btn101RadPathButton.Content = "101";
                            view.Leftmaxilla101.Content = "101";
                            view.Leftmaxilla102.Content = "102";
                            view.Leftmaxilla103.Content = "103";
                            view.Leftmaxilla104.Content = "104";
                            view.Leftmaxilla106.Content = "106";
                            view.Leftmaxilla107.Content = "107";
                            view.Leftmaxilla108.Content = "108";
                            view.LeftmaxillaColuma110.Width = view.LeftmaxillaColuma109.Width = new GridLength(1, GridUnitType.Auto);
                            view.LeftmaxillaColuma105.Width = new GridLength(1, GridUnitType.Auto);
                            view.rgvRightMaxilla.Columns[8].IsVisible = view.rgvRightMaxilla.Columns[9].IsVisible = view.rgvRightMaxilla.Columns[4].IsVisible = true;
                            view.btn201RadPathButton.Content = "201";
                            view.btn202RadPathButton.Content = "202";
                            view.btn203RadPathButton.Content = "203";
                            view.btn204RadPathButton.Content = "204";
                            view.btn205RadPathButton.Content = "205";
                            view.btn206RadPathButton.Content = "206";
                            view.btn207RadPathButton.Content = "207";
                            view.btn208RadPathButton.Content = "208";
                            view.btn209RadPathButton.Content = "209";
                            view.btn210RadPathButton.Content = "210";
                            view.Rightmaxilla201.Content = "201";
                            view.Rightmaxilla202.Content = "202";
                            view.Rightmaxilla203.Content = "203";
                            view.Rightmaxilla204.Content = "204";
                            view.Rightmaxilla206.Content = "206";
                            view.Rightmaxilla207.Content = "207";
                            view.Rightmaxilla208.Content = "208";
                            view.RightmaxillaColuma210.Width = view.RightmaxillaColuma209.Width = new GridLength(1, GridUnitType.Auto);
                            view.RightmaxillaColuma205.Width = new GridLength(1, GridUnitType.Auto);
                            // rgvLeftMandible columns 0, 1, 2, 5 and 6 are all shown again,
                            // covering every column that the feline and non-Permanent layouts hide
                            // in this grid.
                            view.rgvLeftMandible.Columns[0].IsVisible = view.rgvLeftMandible.Columns[1].IsVisible = view.rgvLeftMandible.Columns[2].IsVisible = view.rgvLeftMandible.Columns[6].IsVisible = true;
                            view.rgvLeftMandible.Columns[5].IsVisible = true;
                            view.btn411RadPathButton.Content = "411";
                            view.btn410RadPathButton.Content = "410";
                            view.btn409RadPathButton.Content = "409";
                            view.btn408RadPathButton.Content = "408";
                            view.btn407RadPathButton.Content = "407";
                            view.btn406RadPathButton.Content = "406";
                            view.btn405RadPathButton.Content = "405";
                            view.btn404RadPathButton.Content = "404";
                            view.btn403RadPathButton.Content = "403";
                            view.btn402RadPathButton.Content = "402";
                            view.btn401RadPathButton.Content = "401";
                            view.LeftMandible408.Content = "408";
                            view.LeftMandible407.Content = "407";
                            view.LeftMandible406.Content = "406";
                            view.LeftMandible404.Content = "404";
                            view.LeftMandible403.Content = "403";
                            view.LeftMandible402.Content = "402";
                            view.LeftMandible401.Content = "401";
                            // All five LeftMandible widths return to Auto, matching the five
                            // columns shown above. If a column were shown with its width left at 0
                            // pixels, that position would stay collapsed.
                            view.LeftMandibleColuma411.Width = view.LeftMandibleColuma410.Width = view.LeftMandibleColuma409.Width = view.LeftMandibleColuma406.Width = view.LeftMandibleColuma405.Width = new GridLength(1, GridUnitType.Auto);
                            // rgvRightMandible columns 4, 5, 8, 9 and 10 are shown again, the
                            // counterpart of the five left mandible columns above.
                            view.rgvRightMandible.Columns[4].IsVisible = view.rgvRightMandible.Columns[5].IsVisible = view.rgvRightMandible.Columns[8].IsVisible = view.rgvRightMandible.Columns[9].IsVisible = true;
                            view.rgvRightMandible.Columns[10].IsVisible = true;
                            view.btn301RadPathButton.Content = "301";
                            view.btn302RadPathButton.Content = "302";
                            view.btn303RadPathButton.Content = "303";
                            view.btn304RadPathButton.Content = "304";
                            view.btn305RadPathButton.Content = "305";
                            view.btn306RadPathButton.Content = "306";
                            view.btn307RadPathButton.Content = "307";
                            view.btn308RadPathButton.Content = "308";
                            view.btn309RadPathButton.Content = "309";
                            view.btn310RadPathButton.Content = "310";
                            view.btn311RadPathButton.Content = "311";
                            view.RightMandible301.Content = "301";
                            view.RightMandible302.Content = "302";
                            view.RightMandible303.Content = "303";
                            view.RightMandible304.Content = "304";
                            view.RightMandible306.Content = "306";
                            view.RightMandible307.Content = "307";
                            view.RightMandible308.Content = "308";
                            // This is the last width change: the five RightMandible widths return
                            // to Auto, so no right mandible position stays at the 0 pixels set by
                            // an earlier layout.
                            view.RightMandibleColuma311.Width = view.RightMandibleColuma310.Width = view.RightMandibleColuma309.Width = view.RightMandibleColuma306.Width = view.RightMandibleColuma305.Width = new GridLength(1, GridUnitType.Auto);
                        }

                    }
                    
                }
            }
        }
    }
}
