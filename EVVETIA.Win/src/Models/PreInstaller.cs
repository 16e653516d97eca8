using System.ComponentModel;
using System.Text.RegularExpressions;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// The practice settings form's checked fields (IDataErrorInfo): the practice name, the number
    /// of recent records a list shows (a whole number above zero), the practice's e-mail address,
    /// its contact e-mail address (both required and well formed) and its primary phone number.
    /// </summary>
    public class PreInstaller : IDataErrorInfo
    {
        /// <summary>
        /// The form an e-mail address must have (the same pattern the settings save checks).
        /// </summary>
        public const string EmailPattern = @"^([a-zA-Z0-9_\.\-])+\@(([a-zA-Z0-9\-])+\.)+([a-zA-Z0-9]{2,4})+$";

        public string PracticeName { get; set; }
        public string NumberOFCount { get; set; }
        public string Email { get; set; }
        public string Practice_ContactEmail { get; set; }
        public string PrimaryPhoneNumber { get; set; }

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
                    case "PracticeName":
                        return string.IsNullOrWhiteSpace(PracticeName) ? "Practice Name is required." : null;
                    case "NumberOFCount":
                        int count;
                        if (string.IsNullOrWhiteSpace(NumberOFCount))
                        {
                            return "Number of recent records is required.";
                        }
                        return int.TryParse(NumberOFCount.Trim(), out count) && count > 0 ? null : "Number of recent records must be a whole number above zero.";
                    case "Email":
                        return EmailError(Email, "Email");
                    case "Practice_ContactEmail":
                        return EmailError(Practice_ContactEmail, "Practice Contact Email");
                    case "PrimaryPhoneNumber":
                        return string.IsNullOrWhiteSpace(PrimaryPhoneNumber) ? "Phone number is required." : null;
                    default:
                        return null;
                }
            }
        }

        private static string EmailError(string address, string name)
        {
            if (string.IsNullOrEmpty(address))
            {
                return "Please enter an " + name + " address.";
            }
            return Regex.IsMatch(address, EmailPattern) ? null : "Invalid " + name + " address.";
        }
    }
}
