/*
 * Holds system-wide settings. The link and SMTP fields carry DataAnnotations checks, IsSSL maps
 * the nullable SSL flag to a plain bool, and DefaultDateFormatDDL supplies the date format
 * choices. The PayPal, database, trial, price and file list values have no checks.
 */
using EVVETIA.Objects.Proxies.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace EVVETIA.Objects.Models.Admin
{
    public class SystemSettingModel
    {
        #region Properties

        public Guid ID { get; set; }
        public string DefaultDateFormat { get; set; }
        /// <summary>
        /// RegularExpressionAttribute needs the whole value to match. Text that is not http or
        /// https, followed by dotted host labels and an optional path, fails; an empty or null
        /// value passes this check.
        /// </summary>
        [RegularExpression(@"(http|https)://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?", ErrorMessage = "Website Subscription Link should be a valid URL.")]
        public string SubscriptionLink { get; set; }
        /// <summary>
        /// This attribute applies to AboutLink below; the blank line between them does not change
        /// that.
        /// </summary>
        [RegularExpression(@"(http|https)://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?", ErrorMessage = "About Website Link should be a valid URL.")]

        public string AboutLink { get; set; }
        [RegularExpression(@"(http|https)://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?", ErrorMessage = "EVVETIA Home Page Link should be a valid URL.")]
        public string EVVETIAHomePageUrl { get; set; }

        public string SystemDBConnString { get; set; }
        public int? TrialDuration { get; set; }
        public decimal? AnnualSubscriptionPrice { get; set; }
        public int? AnnualSubscriptionCurrencyID { get; set; }
        public string PaypalUsername { get; set; }
        public string PaypalPassword { get; set; }
        public List<FileProxy> Files { get; set; }
        public List<FileProxy> UploadFiles { get; set; }
        public List<Guid> RemoveFiles { get; set; }
        /// <summary>
        /// The host must begin with a letter or digit and may go on with letters, digits, hyphens
        /// and dots. A value starting with a dot or hyphen, or holding a space, fails.
        /// </summary>
        [Required(ErrorMessage = "SMTP Host Name is required.")]
        [RegularExpression(@"^([A-Za-z0-9]+)([A-Za-z0-9\-\.]*)$", ErrorMessage = "SMTP Host Name is invalid.")]
        public string SMTPHostName { get; set; }
        /// <summary>
        /// On a nullable int, Required rejects null, while 0 still passes.
        /// </summary>
        [Required(ErrorMessage = "SMTP Port is required.")]
        public int? SMTPPort { get; set; }
        /// <summary>
        /// Must be shaped like an email address: a local part of letters, digits, underscores, dots
        /// or hyphens, then @ and dotted domain labels.
        /// </summary>
        [Required(ErrorMessage = "SMTP Username is required.")]
        [RegularExpression(@"^([a-zA-Z0-9_\.\-])+\@(([a-zA-Z0-9\-])+\.)+([a-zA-Z0-9]{2,4})+$", ErrorMessage = "SMTP Username is invalid.")]
        public string SMTPUserName { get; set; }
        [Required(ErrorMessage = "SMTP Password is required.")]
        public string SMTPPassword { get; set; }
        [RegularExpression(@"(http|https)://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?", ErrorMessage = "Request Support Link should be a valid URL.")]
        public string ContactUsLink { get; set; }
        public bool? IsSMTPSSL { get; set; }
        /// <summary>
        /// A null IsSMTPSSL reads as false, and a write through IsSSL replaces null with true or
        /// false.
        /// </summary>
        public bool IsSSL
        {
            get
            {
                if (!IsSMTPSSL.HasValue)
                    return false;
                else return IsSMTPSSL.Value;
            }
            set
            {
                IsSMTPSSL = value;
            }
        }

        #endregion
        #region Navigation Properties
        public string AnnualSubscriptionCurrencyName { get; set; }
        /// <summary>
        /// Each read builds a new list of three formats whose Text equals their Value, so a
        /// selected Value is itself the format string.
        /// </summary>
        public IEnumerable<System.Web.Mvc.SelectListItem> DefaultDateFormatDDL
        {
            get
            {
                return new List<System.Web.Mvc.SelectListItem>()
                {
                    new System.Web.Mvc.SelectListItem(){Text="MM/dd/yyyy",Value="MM/dd/yyyy"},
                    new System.Web.Mvc.SelectListItem(){Text="dd/MM/yyyy",Value="dd/MM/yyyy"},
                    new System.Web.Mvc.SelectListItem(){Text="yyyy/MM/dd",Value="yyyy/MM/dd"}
                };
            }
        }

        #endregion
    }
}
