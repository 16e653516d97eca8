/*
 * Represents one row of a dental chart grid: a surface row typed by PALPPDType, with its code,
 * labels, tooltip, layout hints, and a PAL and a PPD text value for every tooth.
 * DentalChartToothDetails creates four such rows (Mesial, Buccal, Distal and Palatal), so each row
 * stands for one surface and its Tooth properties are its columns. The values are strings, so a
 * tooth with no reading can stay null or empty.
 */
using System.Windows;
using EVVETIA.Objects.Constants;

namespace EVVETIA.Objects.Models.Chart
{
    public class DentalChartPALPPDDetail
    {
        public string FieldCode { get; set; }
        /// <summary>
        /// In the rows built by DentalChartToothDetails, this receives the comma string "20,0,0,0"
        /// rather than a short code; the short code goes to ToolTipTex instead.
        /// </summary>
        public string FieldCode3 { get; set; }
        public string ToolTipTex { get; set; }
        /// <summary>
        /// A WPF Visibility value rather than a bool; every row built in DentalChartToothDetails
        /// passes Visible.
        /// </summary>
        public Visibility IsToolTipVisibility { get; set; }
        /// <summary>
        /// Orientation is kept as text; every row built in DentalChartToothDetails passes
        /// "Horizontal".
        /// </summary>
        public string StackPanelOrientation { get; set; }

        public PALPPDType FieldType { get; set; }
        public string FieldText { get; set; }
        /// <summary>
        /// Only the Buccal and Distal rows fill these, with "PAL (Left)" and "PPD (Right)" and
        /// their definitions; Mesial and Palatal pass empty strings.
        /// </summary>
        public string Field2Name { get; set; }
        public string Field2Text { get; set; }

        /// <summary>
        /// Equal to FieldCode and FieldText on the Mesial, Buccal and Distal rows; the Palatal row
        /// sets "L" and the lingual text here instead.
        /// </summary>
        public string LeftFieldCode { get; set; }
        public string LeftFieldText { get; set; }

        /// <summary>
        /// Tooth properties come in PAL and PPD pairs. Numbers 101–110 and 201–210 give ten teeth
        /// each, and 301–311 and 401–411 give eleven each, for 42 teeth and 84 strings in all.
        /// </summary>
        public string Tooth101PAL { get; set; }
        public string Tooth101PPD { get; set; }
        /// <summary>
        /// The constructor never sets these, so both keep default(Visibility), which is Visible.
        /// </summary>
        public Visibility ColumanValueVisibility { get; set; }
        public Visibility ColumanValueVisibility2 { get; set; }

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

        /// <summary>
        /// The 3xx and 4xx series run to 11, one more than the 1xx and 2xx series, so code that
        /// loops over tooth numbers needs the right upper bound for each series.
        /// </summary>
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


        /// <summary>
        /// Sets only the eleven label, tooltip and layout fields; every Tooth value starts null and
        /// must be filled afterwards.
        /// </summary>
        public DentalChartPALPPDDetail(string fieldCode, PALPPDType type, string fieldText, string field2Name, string field2Text, string leftFieldCode, string leftFieldText, string fieldCode3, string pToolTipTex, Visibility pIsToolTipVisibility, string pStackPanelOrientation)
        {
            FieldCode = fieldCode;
            FieldType = type;
            FieldText = fieldText;
            Field2Name = field2Name;
            Field2Text = field2Text;
            LeftFieldCode = leftFieldCode;
            LeftFieldText = leftFieldText;
            FieldCode3 = fieldCode3;
            ToolTipTex = pToolTipTex;
            IsToolTipVisibility = pIsToolTipVisibility;
            StackPanelOrientation = pStackPanelOrientation;
        }
    }
}
