/*
 * Resets the dental chart entry form to an empty state. This covers the grids, the dropdown
 * sources, the view's check box and text box, and one diagnosis and one procedure slot for each of
 * 42 teeth. ResetDiagnosisandProcedure is gated by the IsFisttime flag. A call made while the flag
 * is false only decides whether the flag becomes true and then returns, so the reset itself
 * happens on a later call. When the reset runs, it reloads chart data through listDentalCharts,
 * which calls the dental-chart-by-id API with Guid.Empty, and rebuilds the option lists and raises
 * name-based property notifications for the bound controls. It then writes straight into the view,
 * which must be an _AddDentalChart with all the named controls, and points every tooth slot at one
 * shared empty list, the EmptyData style and an empty tooltip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {

        /// <summary>
        /// Either arms the flag or performs the full reset, depending on IsFisttime, which is
        /// instance state that persists between calls. DentitionID is only looked at in the arming
        /// step, where it is compared with DentitionType.Permanent.
        /// </summary>
        public void ResetDiagnosisandProcedure(int DentitionID)
        {
            // Arming step, which leaves the form untouched. Example: flag false, DentitionID
            // Permanent and stored DentitionCode Deciduous, so the flag ends false and the next
            // call arms again instead of resetting. Flag false and DentitionID anything other than
            // Permanent, so the flag ends true and the next call resets.
            if (!IsFisttime)
            {
                // GetProperty returns an object, and a null result is mapped to 0 so the unboxing
                // cast is skipped. A non-null value is unboxed directly, so it has to be boxed as
                // an int or an int-based enum, or the cast throws InvalidCastException.
                var pDentitionCode = GetProperty("DentitionCode") == null ? 0 : (int)GetProperty("DentitionCode");
                // Set before the test so that every case arms the reset by default, and only the
                // single combination below turns it off again.
                IsFisttime = true;
                // Both sides are compared as ints, so the enum members are matched by their
                // numeric codes. Only a Permanent request over a stored Deciduous code keeps the
                // flag false.
                if (DentitionID == (int)DentitionType.Permanent && pDentitionCode == (int)DentitionType.Deciduous)
                {
                    IsFisttime = false;
                }
                // Returns in both outcomes without touching the view, the lists or pValue, so the
                // call that arms the flag never performs the reset itself.
                return;
            }
            
            // The hard cast throws InvalidCastException if View is any other type, and it happens
            // before any field in the reset branch is changed.
            var _view = (EVVETIA.Win.Views.Partial.Chart._AddDentalChart)this.View;

            // _this holds the same view instance as _view. Below, _view is used for the chart id
            // and crown height text boxes, and _this for the diagnosis tooltip elements.
            var _this = (EVVETIA.Win.Views.Partial.Chart._AddDentalChart)this.View;
            var obj = ((DataControl)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).rgvDiagnosis).Items;
            string value = string.Empty;
            // pValue is an instance field, not a local. It is emptied here and then written as the
            // tooltip of every diagnosis and procedure slot, so any text it held from earlier is
            // discarded by the reset.
            pValue = "";
            // This one empty list instance is assigned to all 84 per-tooth fields below. Replacing
            // a field with a new list leaves the others empty. Adding to the list in place through
            // any one field would make the item appear under every slot that still shares it.
            List<DentalChartDiagProcDetail> list = new List<DentalChartDiagProcDetail>();
            DentalChartDiagProcDetail dentalChartDiagProcDetail = new DentalChartDiagProcDetail();

            // Execution only reaches this point with IsFisttime true, because the false case
            // returned above, so this block runs on every call that passes the guard.
            if (IsFisttime)
            {
                // Fetches a DentalChart through the API with Guid.Empty as the id rather than the
                // id shown in txtChartID. The result replaces ListDentalChartRgv and is the only
                // source for the three lists assigned next.
                ListDentalChartRgv = listDentalCharts(Guid.Empty);
                // Chart details and both tooth grids are read off the newly fetched object, so all
                // three are replaced together rather than edited in place.
                ListDentalChartDetails = ListDentalChartRgv.DentalChartDetails;
                // PALPPDDetails feeds the upper grid and OtherDetails the lower grid. Their
                // bindings are refreshed by the two notifications raised further down.
                ListUpperGrid = ListDentalChartRgv.ToothDetails.PALPPDDetails;
                ListLowerGrid = ListDentalChartRgv.ToothDetails.OtherDetails;
                // A null or empty upper grid skips the caries pass entirely, and the rest of the
                // reset still runs.
                if (ListUpperGrid != null && ListUpperGrid.Count > 0)
                {
                    // ToList materializes the filtered rows so that List<T>.ForEach can run over
                    // them. Only rows whose FieldType is PALPPDType.Caries are affected.
                    ListUpperGrid.Where(w => w.FieldType == PALPPDType.Caries).ToList().ForEach(delegate (DentalChartPALPPDDetail s)
                    {
                        // Hides the value cell on caries rows. Every other upper-grid row keeps
                        // the visibility it arrived with from the fetched data.
                        s.ColumanValueVisibility = System.Windows.Visibility.Collapsed;
                    });
                }
                

                // Empty text maps to Guid.Empty. Any non-empty text must be a well-formed GUID
                // string, because the Guid constructor throws FormatException otherwise.
                Guid val = string.IsNullOrEmpty(_view.txtChartID.Text) ? Guid.Empty : new Guid(_view.txtChartID.Text);
                bool flag = val != Guid.Empty;
                // A non-empty chart id selects the DateTimeText of the txtCreationDate picker for
                // parsing by CommonResource.ParseRdrDateTime.
                if (flag)
                {
                    CommonResource.ParseRdrDateTime(((RadDateTimePicker)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).txtCreationDate).DateTimeText);
                }
                else
                {
                    // With no chart id, the txtCurrentDate picker's text is parsed instead. Both
                    // pickers are cast to RadDateTimePicker, so each control must be of that type.
                    CommonResource.ParseRdrDateTime(((RadDateTimePicker)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).txtCurrentDate).DateTimeText);
                }
                // Raised after the caries rows are collapsed, so the grids bound to these property
                // names pick up the new lists with the hidden cells already applied.
                OnPropertyChanged("ListUpperGrid");
                OnPropertyChanged("ListLowerGrid");
                // All six dropdown sources are rebuilt by their own builder methods first, and the
                // notifications are raised afterwards in the same order.
                ListFE = FEDropdownList();
                ListMobility = MobilityDropdownList();
                ListGI = GIDropdownList();
                ListGBI = GBIDropdownList();
                ListPD = PDDropdownList();
                ListPDScore = PDScoreDropdownList();
                OnPropertyChanged("ListFE");
                OnPropertyChanged("ListMobility");
                OnPropertyChanged("ListGI");
                OnPropertyChanged("ListGBI");
                OnPropertyChanged("ListPD");
                // The notifications pass property names as strings, so renaming one of these
                // properties without updating its string would stop its binding from refreshing on
                // reset.
                OnPropertyChanged("ListPDScore");
                ((System.Windows.Controls.Primitives.ToggleButton)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).chkRADtaken).IsChecked = false;
                ((System.Windows.Controls.TextBox)_view.txtCrownHeight).Text = string.Empty;

                // Per-tooth diagnosis reset. The chkRADtaken toggle has just been unchecked and
                // txtCrownHeight cleared directly on the view. Each slot then gets three steps:
                // the list field takes the shared empty list, btnNNNDiagnosis takes the EmptyData
                // style from Application.Current.Resources, and ttpNNNDiagnosis takes the empty
                // pValue. The first group runs from 110 down to 101.
                list110Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn110Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                // Diagnosis tooltips are written through the Content of separate ttpNNNDiagnosis
                // elements. The procedure slots further down instead set the button's own ToolTip.
                _this.ttp110Diagnosis.Content = pValue;
                // Slot 109 repeats the same three steps. A slot added to the chart needs all three
                // assignments here, or it keeps its previous list, style or tooltip after a reset.
                list109Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn109Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp109Diagnosis.Content = pValue;
                list108Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn108Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp108Diagnosis.Content = pValue;
                list107Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn107Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp107Diagnosis.Content = pValue;
                list106Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn106Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp106Diagnosis.Content = pValue;
                list105Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn105Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp105Diagnosis.Content = pValue;
                list104Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn104Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp104Diagnosis.Content = pValue;
                list103Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn103Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp103Diagnosis.Content = pValue;
                list102Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn102Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp102Diagnosis.Content = pValue;
                // Slot 101 closes the first group, which has ten slots, 110 through 101.
                list101Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn101Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp101Diagnosis.Content = pValue;
                // The second group runs in ascending order, 201 up to 210, again ten slots.
                list201Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn201Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp201Diagnosis.Content = pValue;
                list202Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn202Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp202Diagnosis.Content = pValue;
                list203Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn203Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp203Diagnosis.Content = pValue;
                list204Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn204Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp204Diagnosis.Content = pValue;
                list205Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn205Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp205Diagnosis.Content = pValue;
                list206Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn206Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp206Diagnosis.Content = pValue;
                list207Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn207Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp207Diagnosis.Content = pValue;
                list208Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn208Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp208Diagnosis.Content = pValue;
                list209Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn209Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp209Diagnosis.Content = pValue;
                list210Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn210Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp210Diagnosis.Content = pValue;
                // The 4xx group runs 411 down to 401, which is eleven slots. With the 3xx group,
                // also eleven, this gives 42 diagnosis slots in all (10 + 10 + 11 + 11).
                list411Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn411Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp411Diagnosis.Content = pValue;
                list410Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn410Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp410Diagnosis.Content = pValue;
                list409Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn409Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp409Diagnosis.Content = pValue;
                list408Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn408Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp408Diagnosis.Content = pValue;
                list407Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn407Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp407Diagnosis.Content = pValue;
                list406Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn406Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp406Diagnosis.Content = pValue;
                list405Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn405Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp405Diagnosis.Content = pValue;
                list404Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn404Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp404Diagnosis.Content = pValue;
                list403Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn403Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp403Diagnosis.Content = pValue;
                list402Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn402Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp402Diagnosis.Content = pValue;
                list401Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn401Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp401Diagnosis.Content = pValue;
                // The 3xx group runs in ascending order, 301 up to 311.
                list301Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn301Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp301Diagnosis.Content = pValue;
                list302Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn302Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp302Diagnosis.Content = pValue;
                list303Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn303Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp303Diagnosis.Content = pValue;
                list304Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn304Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp304Diagnosis.Content = pValue;
                list305Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn305Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp305Diagnosis.Content = pValue;
                list306Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn306Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp306Diagnosis.Content = pValue;
                list307Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn307Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp307Diagnosis.Content = pValue;
                list308Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn308Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp308Diagnosis.Content = pValue;
                list309Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn309Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp309Diagnosis.Content = pValue;
                list310Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn310Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp310Diagnosis.Content = pValue;
                // Slot 311 is the last diagnosis slot. The 1xx and 2xx groups stop at 110 and 210,
                // so only the 3xx and 4xx groups have an eleventh slot.
                list311Diagnosis = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn311Diagnosis).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                _this.ttp311Diagnosis.Content = pValue;
                // Procedure reset repeats the same 42 slots in the same order (110 to 101, 201 to
                // 210, 411 to 401, 301 to 311). Each listNNNProcedure takes the shared list, and
                // its btnNNNProcedure takes the EmptyData style. The empty pValue is then set
                // through ButtonBase.ToolTip on the button itself rather than through a ttp
                // element.
                list110Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn110Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn110Procedure).ToolTip = pValue;
                // Slot 109 follows the same three assignments. Keeping these slots in step with
                // the diagnosis slots above means a tooth added to one side should be added to the
                // other.
                list109Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn109Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn109Procedure).ToolTip = pValue;
                list108Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn108Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn108Procedure).ToolTip = pValue;
                list107Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn107Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn107Procedure).ToolTip = pValue;
                list106Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn106Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn106Procedure).ToolTip = pValue;
                list105Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn105Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn105Procedure).ToolTip = pValue;
                list104Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn104Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn104Procedure).ToolTip = pValue;
                list103Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn103Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn103Procedure).ToolTip = pValue;
                list102Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn102Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn102Procedure).ToolTip = pValue;
                // Slot 101 ends the first procedure group of ten.
                list101Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn101Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn101Procedure).ToolTip = pValue;
                // Procedure slots for the 2xx group, 201 up to 210.
                list201Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn201Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn201Procedure).ToolTip = pValue;
                list202Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn202Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn202Procedure).ToolTip = pValue;
                list203Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn203Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn203Procedure).ToolTip = pValue;
                list204Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn204Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn204Procedure).ToolTip = pValue;
                list205Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn205Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn205Procedure).ToolTip = pValue;
                list206Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn206Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn206Procedure).ToolTip = pValue;
                list207Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn207Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn207Procedure).ToolTip = pValue;
                list208Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn208Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn208Procedure).ToolTip = pValue;
                list209Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn209Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn209Procedure).ToolTip = pValue;
                list210Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn210Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn210Procedure).ToolTip = pValue;
                // Procedure slots for the 4xx group, 411 down to 401, including the eleventh slot,
                // 411.
                list411Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn411Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn411Procedure).ToolTip = pValue;
                list410Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn410Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn410Procedure).ToolTip = pValue;
                list409Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn409Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn409Procedure).ToolTip = pValue;
                list408Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn408Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn408Procedure).ToolTip = pValue;
                list407Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn407Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn407Procedure).ToolTip = pValue;
                list406Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn406Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn406Procedure).ToolTip = pValue;
                list405Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn405Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn405Procedure).ToolTip = pValue;
                list404Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn404Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn404Procedure).ToolTip = pValue;
                list403Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn403Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn403Procedure).ToolTip = pValue;
                list402Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn402Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn402Procedure).ToolTip = pValue;
                list401Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn401Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn401Procedure).ToolTip = pValue;
                // Procedure slots for the 3xx group, 301 up to 311.
                list301Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn301Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn301Procedure).ToolTip = pValue;
                list302Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn302Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn302Procedure).ToolTip = pValue;
                list303Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn303Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn303Procedure).ToolTip = pValue;
                list304Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn304Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn304Procedure).ToolTip = pValue;
                list305Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn305Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn305Procedure).ToolTip = pValue;
                list306Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn306Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn306Procedure).ToolTip = pValue;
                list307Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn307Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn307Procedure).ToolTip = pValue;
                list308Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn308Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn308Procedure).ToolTip = pValue;
                list309Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn309Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn309Procedure).ToolTip = pValue;
                list310Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn310Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn310Procedure).ToolTip = pValue;
                // Last slot. After it is written, all 84 list fields (42 diagnosis and 42
                // procedure) reference the single list created at the top of the reset branch.
                list311Procedure = list;
                ((FrameworkElement)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn311Procedure).Style = (Style)System.Windows.Application.Current.Resources["EmptyData"];
                ((System.Windows.Controls.Primitives.ButtonBase)((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btn311Procedure).ToolTip = pValue;
            }
        }

        /// <summary>
        /// Fetches one DentalChart by id through APIHelper. ResetDiagnosisandProcedure calls it
        /// with Guid.Empty to reload the form's grids and details.
        /// </summary>
        private DentalChart listDentalCharts(Guid pChartID)
        {
            DentalChart result = new DentalChart();
            // The ExpandoObject carries the request parameters as named members. The only member
            // set is id, taken from pChartID.
            dynamic val = new System.Dynamic.ExpandoObject();
            val.id = pChartID;
            // Because val is dynamic, this call is bound at run time, and its dynamic result is
            // converted to DentalChart by the return statement. A result of an incompatible type
            // makes that conversion throw RuntimeBinderException, while null passes through. The
            // route constant and the DESKTOP source identifier are passed unchanged.
            return APIHelper<DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.DESKTOP, val);
        }
    }

}
