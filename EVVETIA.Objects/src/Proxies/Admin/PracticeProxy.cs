/*
 * Carries a practice's administrative data between forms and views: its identity, subdomain,
 * contact names, billing rates and dates, and the master lists used to fill drop-downs. Data
 * annotations validate posted fields. Read-only properties derive display text and select-list
 * items from the stored fields on every access. Two getters write back: DDLCountries sets
 * PracticeContact.CountryDescription, and FormattedResearchDate fills an unset ResearchDate with
 * today. So what ResearchDateTimeControl shows depends on whether FormattedResearchDate was read
 * first. The fixed billing frequency, tax and remote licence lists are rebuilt on each read rather
 * than cached.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies.Common.Controls;
using EVVETIA.Objects.Proxies.Admin.Subscription;
using EVVETIA.Objects.Models.Admin;

namespace EVVETIA.Objects.Proxies.Admin
{
    public class PracticeProxy : RecordIdentifierProxy
    {
        /// <summary>
        /// Runs the base constructor and then sets defaults for the new instance.
        /// </summary>
        public PracticeProxy() : base()
        {
            // Zero lies outside the Range(1, 3) on PracticeTypeId, so a freshly built proxy fails
            // validation until a practice type is picked.
            this.PracticeTypeId = 0;
            // Starts at zero rather than null, so ActiveRemoteUsers reads 0 for a new instance
            // either way.
            this.NoOfActiveRemoteUsers = 0;
        }

        public int MasterPracticeID { get; set; }
        [Required(ErrorMessage = "Practice type is required.")]
        [Range(1, 3, ErrorMessage = "Practice type is required.")]
        public int PracticeTypeId { get; set; }
        [RegularExpression("^(([1-9]{1})([0-9]{0,1}))|(|[0]{1})$", ErrorMessage = "No of active remote users should be a valid number.")]
        public int? NoOfActiveRemoteUsers { get; set; }
        public Guid ID { get; set; }
        [Required(ErrorMessage = "Please enter Practice Name.")]
        public string Name { get; set; }
        [Required(ErrorMessage = "Please enter Practice sub-domain.")]
        [RegularExpression("^([A-Za-z0-9\\-]+)$", ErrorMessage = "Subdomain should be an alphanumeric value, could contain hyphen (-).")]
        public string SubDomain { get; set; }
        [Required(ErrorMessage = "Please enter Licensing Body Link.")]
        public string LicensingBodyLink { get; set; }
        /// <summary>
        /// Read from application settings on every access. A missing key yields null, which
        /// string.Format in SubDomainUrl renders as an empty string.
        /// </summary>
        public string SubDomainSuffix { get { return ConfigurationManager.AppSettings["SubDomainSuffix"]; } }
        public List<MasterTitleProxy> MasterTitles { get; set; }
        public string Title { get; set; }
        [Required(ErrorMessage = "Please enter Other Title.")]
        public string OtherTitle { get; set; }
        [Required(ErrorMessage = "Please enter the First Name..")]
        public string FirstName { get; set; }
        [Required(ErrorMessage = "Please enter the Last Name..")]
        public string LastName { get; set; }
        public int TaxDefinitions { get; set; }
        public int FreeTrialLength { get; set; }
        public string CountryCode { get; set; }
        public string StateCode { get; set; }
        public DateTime NextBillingDate { get; set; }
        public DateTime ResearchDate { get; set; }
        public DateTime NextSupportBillingDate { get; set; }
        public bool IsPaymentPending { get; set; }

        /// <summary>
        /// This pattern is shared by all eight rates below. It allows an optional minus sign, an
        /// integer part of 0 or one to five digits not starting with zero, and an optional dot with
        /// one or two decimals. For example, 12345.67 and -0.5 match, while 123456 and 01 do not.
        /// </summary>
        [Required(ErrorMessage = "Monthly Rate is required.")]
        [RegularExpression("^-?(0|[1-9]\\d{0,4})([\\.]\\d{1,2})?$", ErrorMessage = "Amount should be a valid number with max 5-digits or contain 2-decimal places.")]
        public decimal MonthlyRate { get; set; }
        [Required(ErrorMessage = "Quarterly Rate is required.")]
        [RegularExpression("^-?(0|[1-9]\\d{0,4})([\\.]\\d{1,2})?$", ErrorMessage = "Quarterly Rate should be a valid number with max 5-digits or contain 2-decimal places.")]
        public decimal QuarterlyRate { get; set; }
        [Required(ErrorMessage = "Annual Rate is required.")]
        [RegularExpression("^-?(0|[1-9]\\d{0,4})([\\.]\\d{1,2})?$", ErrorMessage = "Annual Rate should be a valid number with max 5-digits or contain 2-decimal places.")]
        public decimal AnnualRate { get; set; }
        [Required(ErrorMessage = "Annual Rate for first year is required.")]
        [RegularExpression("^-?(0|[1-9]\\d{0,4})([\\.]\\d{1,2})?$", ErrorMessage = "Annual Rate for first year should be a valid number with max 5-digits or contain 2-decimal places.")]
        public decimal AnnualRateDiscountFirstYear { get; set; }
        [RegularExpression("^-?(0|[1-9]\\d{0,4})([\\.]\\d{1,2})?$", ErrorMessage = "Annual remote licenses Rate should be a valid number with max 5-digits or contain 2-decimal places.")]
        [Required(ErrorMessage = "Annual remote licenses Rate  is required.")]
        public decimal AnnualRateRemoteLicenses { get; set; }
        [RegularExpression("^-?(0|[1-9]\\d{0,4})([\\.]\\d{1,2})?$", ErrorMessage = "Monthly remote licenses Rate should be a valid number with max 5-digits or contain 2-decimal places.")]
        [Required(ErrorMessage = "Monthly remote licenses Rate  is required.")]
        public decimal MonthlyRateRemoteLicenses { get; set; }
        [Required(ErrorMessage = "Annual Support Rate is required.")]
        [RegularExpression("^-?(0|[1-9]\\d{0,4})([\\.]\\d{1,2})?$", ErrorMessage = "Annual Support Rate should be a valid number with max 5-digits or contain 2-decimal places.")]
        public decimal AnnualSupportRate { get; set; }
        [Required(ErrorMessage = "Annual Support Rate for first year is required.")]
        [RegularExpression("^-?(0|[1-9]\\d{0,4})([\\.]\\d{1,2})?$", ErrorMessage = "Annual Support Rate for first year should be a valid number with max 5-digits or contain 2-decimal places.")]
        public decimal AnnualSupportRateDiscountFirstYear { get; set; }
        public int Practice_Term { get; set; }
        public bool IsVisualChangePassword { get; set; }
        public bool IsResearch { get; set; }
        public Guid ContactID { get; set; }
        public Guid LogoFileID { get; set; }
        public string Type { get; set; }
        public bool IsActive { get; set; }
        public bool IsLocked { get; set; }
        public DateTime InActiveDate { get; set; }
        public ContactProxy PracticeContact { get; set; }
        public List<MasterCountryProxy> MasterCountries { get; set; }
        public List<MasterStateProxy> MasterStates { get; set; }
        public ResponseProxy Response { get; set; }
        public PracticeSubscriptionProxy Subscription { get; set; }
        public LicenceModel Licence { get; set; }
        public bool IsExpiryExtended { get; set; }
        public string VeterinaryLicense { get; set; }
        public bool IsProspect { get; set; }
        public bool IsResetPassword { get; set; }
        public DateTime EndDateView { get; set; }
        public bool Active_Subscriber { get; set; }
        /// <summary>
        /// Joins the scheme, the subdomain, the configured suffix and a trailing slash. It returns
        /// null when SubDomain is null or empty, so callers must handle a missing URL.
        /// </summary>
        public string SubDomainUrl
        {
            get
            {
                if (!string.IsNullOrEmpty(this.SubDomain))
                {
                    return string.Format("http://{0}{1}/", this.SubDomain, this.SubDomainSuffix);
                }
                return null;
            }
        }
        /// <summary>
        /// Turns the nullable count into a plain int, giving 0 when no value was set.
        /// </summary>
        public int ActiveRemoteUsers
        {
            get
            {
                if (this.NoOfActiveRemoteUsers.HasValue && NoOfActiveRemoteUsers.HasValue)
                {
                    if (NoOfActiveRemoteUsers.HasValue)
                    {
                        return (int)NoOfActiveRemoteUsers;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Maps each title's Name to the item text and its Code to the submitted value. It returns
        /// null rather than an empty list when MasterTitles was never loaded.
        /// </summary>
        public List<ExtendedSelectListItem> DDLTitle
        {
            get
            {
                if (MasterTitles != null)
                {
                    return MasterTitles.Select(t => new ExtendedSelectListItem()
                    {
                        Text = t.Name,
                        Value = t.Code
                    }).ToList();
                }
                return null;
            }
        }

        /// <summary>
        /// Ids run 0 to 3, with 0 meaning Trial and 3 meaning Annual. DDLBillingFrequency depends
        /// on those two ids to drop Trial and preselect Annual.
        /// </summary>
        public List<BillingFrequencyProxy> BillingFrequencies
        {
            get
            {
                return new List<BillingFrequencyProxy>()
                {
                    new BillingFrequencyProxy(){ Id = 0, Frequency = PracticeTerm.Trial},
                    new BillingFrequencyProxy(){ Id = 1, Frequency = PracticeTerm.Monthly},
                    new BillingFrequencyProxy(){ Id = 2, Frequency = PracticeTerm.Quarterly},
                    new BillingFrequencyProxy(){ Id = 3, Frequency = PracticeTerm.Annual}
                };
            }
        }
        /// <summary>
        /// Ids 3 and 4 share the name HST and differ only by rate, so the percentage shown in
        /// DDLTaxDefinitions is what tells them apart.
        /// </summary>
        public List<TaxDefinitionsProxy> Tax_Definitions
        {
            get
            {
                return new List<TaxDefinitionsProxy>()
                {
                    new TaxDefinitionsProxy(){ Id = 1, Name = "EXEMPT" , value=0},
                    new TaxDefinitionsProxy(){ Id = 2, Name = "GST", value = 5},
                    new TaxDefinitionsProxy(){ Id = 3, Name = "HST" , value=13},
                    new TaxDefinitionsProxy(){ Id = 4, Name = "HST" , value=15}
                };
            }
        }
        /// <summary>
        /// Builds 21 entries, counting 0 through 20 inclusive. Each entry's Id, Name and value all
        /// hold the same number.
        /// </summary>
        public List<TaxDefinitionsProxy> GetActiveRemoteLicenses
        {
            get
            {
                List<TaxDefinitionsProxy> ActiveRemoteLicensesList = new List<TaxDefinitionsProxy>();

                for (int i = 0; i <= 20; i++)
                {
                    ActiveRemoteLicensesList.Add(new TaxDefinitionsProxy() { Id = i, Name = i.ToString(), value = i });
                }
                return ActiveRemoteLicensesList;
            }
        }
        /// <summary>
        /// Text shows the name with its rate, and Value posts the Id. For example, Id 2 renders as
        /// "GST (5%)" with value "2".
        /// </summary>
        public List<ExtendedSelectListItem> DDLTaxDefinitions
        {
            get
            {
                return Tax_Definitions.Select(b => new ExtendedSelectListItem()
                {
                    Text = b.Name.ToString() + " (" + b.value.ToString() + "%)",
                    Value = b.Id.ToString(),

                }).ToList();
            }
        }
        /// <summary>
        /// Text and value are both the licence count, so the options run from "0" to "20".
        /// </summary>
        public List<ExtendedSelectListItem> DDLActiveRemoteLicensesCount
        {
            get
            {
                return GetActiveRemoteLicenses.Select(b => new ExtendedSelectListItem()
                {
                    Text = b.Name.ToString(),
                    Value = b.Id.ToString(),
                }).ToList();
            }
        }

        /// <summary>
        /// Returns null when MasterCountries is null. Reading it also writes the matching country's
        /// name into PracticeContact.CountryDescription, so that description is only filled after
        /// this list has been read.
        /// </summary>
        public List<ExtendedSelectListItem> DDLCountries
        {
            get
            {
                List<ExtendedSelectListItem> countriesList = null;
                if (MasterCountries != null)
                {
                    countriesList = new List<ExtendedSelectListItem>();

                    MasterCountries.ForEach(c =>
                    {
                        ExtendedSelectListItem item = new ExtendedSelectListItem()
                        {
                            Text = c.Name,
                            Value = c.ID.ToString(),
                        };

                        // Every country whose ID equals the contact's Country gets selected. If
                        // several match, the last one's name is the one left in
                        // CountryDescription.
                        if (this.PracticeContact != null && c.ID == this.PracticeContact.Country)
                        {
                            item.HtmlAttributes = new { selected = "true" };
                            this.PracticeContact.CountryDescription = c.Name;
                        }
                        countriesList.Add(item);
                    });
                }

                return countriesList;
            }
        }
        /// <summary>
        /// Each state carries its country id in a data_country attribute. States outside the
        /// visible country get the hidden class, so the state list can be filtered by the country
        /// chosen.
        /// </summary>
        public List<ExtendedSelectListItem> DDLStates
        {
            get
            {
                List<ExtendedSelectListItem> statesList = null;
                if (MasterStates != null)
                {
                    statesList = new List<ExtendedSelectListItem>();
                    MasterStates.ForEach(s =>
                    {
                        ExtendedSelectListItem item = new ExtendedSelectListItem()
                        {
                            Text = s.Name,
                            Value = s.ID.ToString(),
                        };

                        // With a contact, only states of the contact's country stay visible, and
                        // the contact's own State is marked selected among them.
                        if (this.PracticeContact != null)
                        {
                            if (s.CountryID == this.PracticeContact.Country)
                            {
                                if (s.ID == this.PracticeContact.State)
                                {
                                    item.HtmlAttributes = new { selected = "true", @data_country = s.CountryID };
                                }
                                else
                                {
                                    item.HtmlAttributes = new { @data_country = s.CountryID };
                                }
                            }
                            else
                            {
                                item.HtmlAttributes = new { @class = "hidden", @data_country = s.CountryID };
                            }
                        }
                        else
                        {
                            // Without a contact, states of the first master country are shown.
                            // When MasterCountries is null or empty, every state gets the hidden
                            // class.
                            string className = (this.MasterCountries != null && this.MasterCountries.Count > 0 && this.MasterCountries[0].ID == s.CountryID) ? string.Empty : "hidden";

                            item.HtmlAttributes = new { @class = className, @data_country = s.CountryID };
                        }

                        statesList.Add(item);
                    });

                }

                return statesList;
            }
        }
        public List<ExtendedSelectListItem> DDLBillingFrequency
        {

            get
            {
                // Filters out Id 0 (Trial), so only Monthly, Quarterly and Annual are offered, and
                // Annual (Id 3) starts selected.
                return BillingFrequencies.Where(b => b.Id != 0).Select(b => new ExtendedSelectListItem()
                {
                    Text = b.Frequency.ToString(),
                    Value = b.Id.ToString(),
                    Selected = b.Id == 3
                }).ToList();
            }
        }
        public DatePickerProxy SubscriptionEndDateControl
        {
            get
            {
                string endDate = string.Empty;
                // A default DateTime stands for "no billing date". When a date is set, the end
                // date is the day before it; for example, a next billing date on the 1st of a
                // month gives the last day of the previous month.
                if (this.NextBillingDate != new DateTime(0001, 1, 1))
                {
                    endDate = EVVETIAHelper.GetFormattedDate(this.NextBillingDate.AddDays(-1));
                }
                else
                {
                    // Falls back to the subscription's next cycle start date as it is, without
                    // subtracting a day, or to empty when there is no subscription.
                    endDate = (this.Subscription != null) ? this.Subscription.FormattedNextCycleStartDate : string.Empty;
                }

                return new DatePickerProxy()
                {
                    ControlName = "ExtendDate",
                    ControlID = "txtExtendDate",
                    ExplicitValue = endDate,
                    ShowTodayAsDefaultValue = false
                };
            }
        }
        /// <summary>
        /// This getter changes state: an unset ResearchDate is replaced with today's date. As a
        /// result, the second check always passes after the first one runs.
        /// </summary>
        public string FormattedResearchDate
        {
            get
            {
                if (this.ResearchDate == new DateTime(0001, 1, 1))
                {
                    this.ResearchDate = DateTime.Now.Date;
                }
                if (this.ResearchDate != new DateTime(0001, 1, 1))
                {
                    return EVVETIAHelper.GetFormattedDate(this.ResearchDate);
                }
                return string.Empty;
             }
        }
        public DatePickerProxy ResearchDateTimeControl
        {
            get
            {
                string researchDate = string.Empty;
                // Formats ResearchDate as stored. It only shows today's date in place of an unset
                // value if FormattedResearchDate was read before this property.
                researchDate = EVVETIAHelper.GetFormattedDate(this.ResearchDate);

                return new DatePickerProxy()
                {
                    ControlName = "ResearchDate",
                    ControlID = "txtResearchDate",
                    ExplicitValue = researchDate,
                    ShowTodayAsDefaultValue = false
                };
            }
        }

        public string FormattedSubscriptionEndDate
        {
            get
            {
                string endDate = string.Empty;
                // Subscription
                if (!IsProspect)
                {
                    endDate = (this.Subscription != null) ? this.Subscription.FormattedEndDate : string.Empty;
                }
                else // prospect
                {
                    // Prospects have no subscription end date, so the current date is shown
                    // instead.
                    endDate = EVVETIAHelper.GetFormattedDate(DateTime.Now);
                }

                return endDate;
            }
        }

        public StatusLabelProxy SubDomainLabel
        {
            get
            {
                // The label always carries the Active status, whatever the practice's IsActive or
                // IsLocked values are.
                return new StatusLabelProxy()
                {
                    Text = this.SubDomain,
                    Type = LabelStatus.Active
                };
            }
        }

        public string FormattedEndDateView
        {
            get
            {
                string endDate = string.Empty;

                // The subscription's next cycle start takes precedence over EndDateView. The
                // result is empty when there is no subscription and EndDateView still holds the
                // default DateTime.
                if (this.Subscription != null)
                {
                    endDate = this.Subscription.FormattedNextCycleStartDate;
                }
                else if (this.EndDateView != new DateTime(1, 1, 1))
                {
                    endDate = EVVETIAHelper.GetFormattedDate(this.EndDateView);
                }
                return endDate;
            }
        }


    }
}
