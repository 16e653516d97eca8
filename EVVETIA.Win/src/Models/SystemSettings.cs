using System;
using System.ComponentModel;
using System.Globalization;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// The system settings as the settings form edits them: the numbers are kept as typed, and
    /// checked (IDataErrorInfo) so that the save can convert them: the trial duration and the SMTP
    /// port must be whole numbers, the annual subscription price a number; empty is allowed.
    /// </summary>
    public class SystemSettings : IDataErrorInfo
    {
        public Guid ID { get; set; }
        public string DefaultDateFormat { get; set; }
        public string SubscriptionLink { get; set; }
        public string AboutLink { get; set; }
        public string ContactUsLink { get; set; }
        public string SystemDBConnString { get; set; }
        public string TrialDuration { get; set; }
        public string AnnualSubscriptionPrice { get; set; }
        public int? AnnualSubscriptionCurrencyID { get; set; }
        public string PaypalUsername { get; set; }
        public string PaypalPassword { get; set; }
        public string SMTPHostName { get; set; }
        public string SMTPUserName { get; set; }
        public string SMTPPassword { get; set; }
        public string SMTPPort { get; set; }
        public bool? IsSMTPSSL { get; set; }

        /// <summary>
        /// No error for the object as a whole.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// The error of one property, or null when its value is valid.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                switch (propertyName)
                {
                    case "TrialDuration":
                        return IsWholeNumber(TrialDuration) ? null : "Trial period duration must be a whole number.";
                    case "SMTPPort":
                        return IsWholeNumber(SMTPPort) ? null : "SMTP port must be a whole number.";
                    case "AnnualSubscriptionPrice":
                        return IsNumber(AnnualSubscriptionPrice) ? null : "Annual subscription price must be a number.";
                    default:
                        return null;
                }
            }
        }

        private static bool IsWholeNumber(string text)
        {
            int value;
            return string.IsNullOrEmpty(text) || int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }

        private static bool IsNumber(string text)
        {
            decimal value;
            return string.IsNullOrEmpty(text) || decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value);
        }
    }
}
