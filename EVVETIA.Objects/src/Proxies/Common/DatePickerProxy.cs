/*
 * Holds the settings for one date picker control: its name, id, extra attributes, and the value
 * and format it starts with. DefaultValue and DefaultDateFormat are worked out again on each read
 * through EVVETIAHelper.
 */
using System;
using System.Collections.Generic;
using EVVETIA.Objects.Helpers;

namespace EVVETIA.Objects.Proxies.Common
{
    public class DatePickerProxy
    {
        public string ControlName { get; set; }

        public string ControlID { get; set; }

        public string ExplicitValue { get; set; }

        public bool ShowTodayAsDefaultValue { get; set; }

        public Dictionary<string, string> CustomAttributes { get; set; }

        /// <summary>
        /// When ShowTodayAsDefaultValue is true, ExplicitValue is ignored and today's date is
        /// formatted instead.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                if (this.ShowTodayAsDefaultValue)
                    return EVVETIAHelper.GetFormattedDate(DateTime.Now);

                return this.ExplicitValue;
            }
        }

        public string DefaultDateFormat
        {
            get
            {
                return EVVETIAHelper.GetPracticeSettingDateFormat();
            }
        }
    }
}
