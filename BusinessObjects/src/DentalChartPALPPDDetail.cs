/*
 * One row of the PAL/PPD entry grid, covering a single tooth surface given by FieldType, with a
 * PAL and a PPD text value for each tooth. Besides the cell values, it carries display settings
 * passed to the constructor, among them a WPF Visibility for the tooltip and a StackPanel
 * orientation held as a string. DentalChart fills and reads the ToothNNNPAL and ToothNNNPPD
 * properties by name through reflection, using the row's FieldType name to pick the matching
 * DentalChartDetail properties.
 */
namespace BusinessObjects.Model.Chart
{
    using System.Windows;

    public class DentalChartPALPPDDetail
    {
        /// <summary>
        /// Sets only the descriptive and display fields; every tooth value starts out null.
        /// </summary>
        public DentalChartPALPPDDetail(string fieldCode, PALPPDType type, string fieldText, string field2Name, string field2Text, string leftFieldCode, string leftFieldText, string fieldCode3, string pToolTipTex, Visibility pIsToolTipVisibility, string pStackPanelOrientation)
        {
            this.FieldCode = fieldCode;
            this.FieldType = type;
            this.FieldText = fieldText;
            this.Field2Name = field2Name;
            this.Field2Text = field2Text;
            this.LeftFieldCode = leftFieldCode;
            this.LeftFieldText = leftFieldText;
            this.FieldCode3 = fieldCode3;
            this.ToolTipTex = pToolTipTex;
            this.IsToolTipVisibility = pIsToolTipVisibility;
            this.StackPanelOrientation = pStackPanelOrientation;
        }

        public string FieldCode { get; set; }

        public string FieldCode3 { get; set; }

        public string ToolTipTex { get; set; }

        /// <summary>
        /// A System.Windows.Visibility value, which ties this model to WPF.
        /// </summary>
        public System.Windows.Visibility IsToolTipVisibility { get; set; }

        /// <summary>
        /// Orientation kept as text rather than as an enum value.
        /// </summary>
        public string StackPanelOrientation { get; set; }

        /// <summary>
        /// Its enum name (Mesial, Buccal, Distal or Palatal in DentalChart's lookups) plus PAL or
        /// PPD names the DentalChartDetail property each cell maps to; e.g. Distal with Tooth302PAL
        /// goes to DistalPAL of tooth 302.
        /// </summary>
        public PALPPDType FieldType { get; set; }

        public string FieldText { get; set; }

        /// <summary>
        /// Datatable Field 2Name corresponding to PAL/PPD section.
        /// This will be the field name for the first item. 
        /// </summary>
        public string Field2Name { get; set; }

        /// <summary>
        /// Datatable Field 2Text corresponding to PAL/PPD section.
        /// This field will be displayed as the text for the first item. 
        /// </summary>
        public string Field2Text { get; set; }

        public string LeftFieldCode { get; set; }

        public string LeftFieldText { get; set; }

        #region Tooth Values 
        /// <summary>
        /// Property names must keep the exact form Tooth + three-digit tooth number + PAL or PPD,
        /// because DentalChart builds them with string.Format and reads the number back with
        /// Substring(5, 3). The set here covers 101–110, 201–210, 301–311 and 401–411, the same 42
        /// numbers as ToothMaster. A tooth in ToothMaster without its properties here makes
        /// GetProperty return null and the reflective write fail, so both must change together.
        /// </summary>
        public string Tooth101PAL { get; set; }
        public string Tooth101PPD { get; set; }

        public string Tooth102PAL { get; set; }
        public string Tooth102PPD { get; set; }

        public string Tooth103PAL { get; set; }
        public string Tooth103PPD { get; set; }

        public string Tooth104PAL { get; set; }
        public string Tooth104PPD { get; set; }

        public string Tooth105PAL { get; set; }
        public string Tooth105PPD { get; set; }

        public string Tooth106PAL { get; set; }
        public string Tooth106PPD { get; set; }

        public string Tooth107PAL { get; set; }
        public string Tooth107PPD { get; set; }

        public string Tooth108PAL { get; set; }
        public string Tooth108PPD { get; set; }

        public string Tooth109PAL { get; set; }
        public string Tooth109PPD { get; set; }

        public string Tooth110PAL { get; set; }
        public string Tooth110PPD { get; set; }

        public string Tooth201PAL { get; set; }
        public string Tooth201PPD { get; set; }

        public string Tooth202PAL { get; set; }
        public string Tooth202PPD { get; set; }

        public string Tooth203PAL { get; set; }
        public string Tooth203PPD { get; set; }

        public string Tooth204PAL { get; set; }
        public string Tooth204PPD { get; set; }

        public string Tooth205PAL { get; set; }
        public string Tooth205PPD { get; set; }

        public string Tooth206PAL { get; set; }
        public string Tooth206PPD { get; set; }

        public string Tooth207PAL { get; set; }
        public string Tooth207PPD { get; set; }

        public string Tooth208PAL { get; set; }
        public string Tooth208PPD { get; set; }

        public string Tooth209PAL { get; set; }
        public string Tooth209PPD { get; set; }

        public string Tooth210PAL { get; set; }
        public string Tooth210PPD { get; set; }

        public string Tooth301PAL { get; set; }
        public string Tooth301PPD { get; set; }

        public string Tooth302PAL { get; set; }
        public string Tooth302PPD { get; set; }

        public string Tooth303PAL { get; set; }
        public string Tooth303PPD { get; set; }

        public string Tooth304PAL { get; set; }
        public string Tooth304PPD { get; set; }

        public string Tooth305PAL { get; set; }
        public string Tooth305PPD { get; set; }

        public string Tooth306PAL { get; set; }
        public string Tooth306PPD { get; set; }

        public string Tooth307PAL { get; set; }
        public string Tooth307PPD { get; set; }

        public string Tooth308PAL { get; set; }
        public string Tooth308PPD { get; set; }

        public string Tooth309PAL { get; set; }
        public string Tooth309PPD { get; set; }

        public string Tooth310PAL { get; set; }
        public string Tooth310PPD { get; set; }

        public string Tooth311PAL { get; set; }
        public string Tooth311PPD { get; set; }

        public string Tooth401PAL { get; set; }
        public string Tooth401PPD { get; set; }

        public string Tooth402PAL { get; set; }
        public string Tooth402PPD { get; set; }

        public string Tooth403PAL { get; set; }
        public string Tooth403PPD { get; set; }

        public string Tooth404PAL { get; set; }
        public string Tooth404PPD { get; set; }

        public string Tooth405PAL { get; set; }
        public string Tooth405PPD { get; set; }

        public string Tooth406PAL { get; set; }
        public string Tooth406PPD { get; set; }

        public string Tooth407PAL { get; set; }
        public string Tooth407PPD { get; set; }

        public string Tooth408PAL { get; set; }
        public string Tooth408PPD { get; set; }

        public string Tooth409PAL { get; set; }
        public string Tooth409PPD { get; set; }

        public string Tooth410PAL { get; set; }
        public string Tooth410PPD { get; set; }

        public string Tooth411PAL { get; set; }
        public string Tooth411PPD { get; set; }
        #endregion
    }
}
