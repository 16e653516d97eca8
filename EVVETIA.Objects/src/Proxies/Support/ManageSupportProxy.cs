/*
 * Backs a support-time screen. ManageSupportProxy holds support entries, free and paid monthly
 * remote-desktop license reports, a summary, a selected date range, and a year and month. It
 * exposes existence flags that tolerate nulls, formatted dates, and year and month drop-downs.
 * SupportProxy is one support entry: validation attributes limit its texts and minutes, its date
 * feeds both display and a date picker, and fixed billing-type, hour and minute lists become
 * drop-down items. Every list-building property creates a new list on each read.
 */
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies.Admin.Report;
using EVVETIA.Objects.Proxies.Admin.Subscription;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;

namespace EVVETIA.Objects.Proxies.Support
{
    public class ManageSupportProxy
    {
        public List<SupportProxy> Supportlist { get; set; }
        public List<DeskTopLicenceReportProxy> FreeServiceMonthlyRemoteDesktopLicenses { get; set; }
        public List<DeskTopLicenceReportProxy> PaidServiceMonthlyRemoteDesktopLicenses { get; set; }

        /// <summary>
        /// Each of these three flags is false for a null list as well as an empty one, so a view
        /// can test the flag before it iterates.
        /// </summary>
        public bool FreeServiceMonthlyRemoteDesktopLicensesRecordsExist
        {
            get
            {
                return FreeServiceMonthlyRemoteDesktopLicenses != null && FreeServiceMonthlyRemoteDesktopLicenses.Count > 0;
            }
        }
        public bool PaidServiceMonthlyRemoteDesktopLicensesRecordsExist
        {
            get
            {
                return PaidServiceMonthlyRemoteDesktopLicenses != null && PaidServiceMonthlyRemoteDesktopLicenses.Count > 0;
            }
        }
        public bool RecordsExist
        {
            get
            {
                return Supportlist != null && Supportlist.Count > 0;
            }
        }

        public DateTime? SelectedFromDate { get; set; }
        public DateTime? SelectedToDate { get; set; }
        /// <summary>
        /// Empty string, not null, when no from-date is selected; FormattedEndDate does the same
        /// for SelectedToDate.
        /// </summary>
        public string FormattedStartDate
        {
            get
            {
                if (SelectedFromDate.HasValue)
                {
                    return EVVETIAHelper.GetFormattedDate(SelectedFromDate.Value);
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public string FormattedEndDate
        {
            get
            {
                if (SelectedToDate.HasValue)
                {
                    return EVVETIAHelper.GetFormattedDate(SelectedToDate.Value);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public SupportSummaryProxy Summary { get; set; }

        public int Year { set; get; }
        public int Month { set; get; }
        public bool InternalUse { get; set; }
        /// <summary>
        /// One entry per year from 2019 through DateTime.Now's year, with Id and Name both set to
        /// the year, so the list gains an entry each new year; three years after 2019 it holds four
        /// entries.
        /// </summary>
        public List<TaxDefinitionsProxy> PopulateYears
        {
            get
            {
                List<TaxDefinitionsProxy> _taxdefinitions = new List<TaxDefinitionsProxy>();
                int _startyear = 2019;
                int _endyear = DateTime.Now.Year;
                for (int i = _startyear; i <= _endyear; i++)
                {
                    _taxdefinitions.Add(new TaxDefinitionsProxy() { Id = i, Name = i.ToString() });
                }
                return _taxdefinitions;

            }
        }

        /// <summary>
        /// Year items that use the year as both text and value.
        /// </summary>
        public List<ExtendedSelectListItem> DDLyear
        {
            get
            {
                return PopulateYears.Select(x => new ExtendedSelectListItem()
                {
                    Text = x.Name.ToString(),
                    Value = x.Id.ToString()
                }).ToList();
            }
        }

        public List<TaxDefinitionsProxy> PopulateMonths
        {
            get
            {
                List<TaxDefinitionsProxy> _taxdefinitions = new List<TaxDefinitionsProxy>();

                // MonthNames has 13 slots, the last for calendars with a thirteenth month, so the
                // loop stops one short and yields Ids 1 to 12 with current-culture names.
                var monthNames = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames;

                for (int i = 0; i < monthNames.Length - 1; i++)
                {
                    _taxdefinitions.Add(new TaxDefinitionsProxy() { Id = i + 1, Name = monthNames[i].ToString() });
                }
                return _taxdefinitions;
            }
        }
        /// <summary>
        /// Month items with the culture's month name as text and the 1-based month number as value,
        /// so the first item's value is "1".
        /// </summary>
        public List<ExtendedSelectListItem> DDLmonth
        {
            get
            {
                return PopulateMonths.Select(x => new ExtendedSelectListItem()
                {
                    Text = x.Name.ToString(),
                    Value = x.Id.ToString()
                }).ToList();
            }
        }

    }
    /// <summary>
    /// One support entry as shown in or posted from the support form; the data-annotation
    /// attributes drive model validation.
    /// </summary>
    public class SupportProxy
    {
        public Guid ID { get; set; }
        public Guid ModifiedBy { get; set; }
        public int Practice_ID { get; set; }
        /// <summary>
        /// This property shares its type's name, so the FormattedStartDate getter writes
        /// System.DateTime.Now to reach the type.
        /// </summary>
        public DateTime DateTime { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Required rejects null or empty text; the pattern then allows any characters, line breaks
        /// included, up to 1024 of them.
        /// </summary>
        [Required(ErrorMessage = "Support Notes is required.")]
        [RegularExpression(@"^[\s\S]{0,1024}$", ErrorMessage = "Maximum 1024 characters allowed.")]
        public string Description { get; set; }
        public string DescriptionPlainText { get; set; }
        public string PracticeName { get; set; }
        /// <summary>
        /// Reading this getter has a side effect: an unset DateTime is replaced with today's date
        /// at midnight, so later reads, SupportDateTimeControl included, see today instead of
        /// DateTime.MinValue.
        /// </summary>
        public string FormattedStartDate
        {
            get
            {
                if (DateTime == DateTime.MinValue)
                {
                    DateTime = System.DateTime.Now.Date;
                }
                if (DateTime != DateTime.MinValue)
                {
                    return EVVETIAHelper.GetFormattedDate(DateTime);
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Builds a new date-picker model on each read, prefilled with the formatted DateTime and
        /// with ShowTodayAsDefaultValue turned off.
        /// </summary>
        public DatePickerProxy SupportDateTimeControl
        {
            get
            {

                string explicitValue = string.Empty;

                explicitValue = EVVETIAHelper.GetFormattedDate(DateTime);

                return new DatePickerProxy()
                {
                    ControlName = "SupportDate",
                    ControlID = "txtSupportDate",
                    ExplicitValue = explicitValue,
                    ShowTodayAsDefaultValue = false
                };
            }
        }
        /// <summary>
        /// The pattern accepts a first digit from 1 to 9 followed by up to three more digits, so 1
        /// through 9999; "0" and "0015" fail.
        /// </summary>
        [Required(ErrorMessage = "Minutes is required.")]
        [RegularExpression(@"^[1-9]{1}[0-9]{0,3}$", ErrorMessage = "Minutes should be a valid number with only  maximum integer  value(10000).")]
        public int Minutes { get; set; }
        public bool Is_Billable { get; set; }
        public bool Is_Invoiced { get; set; }
        public bool Is_Billnow { get; set; }
        /// <summary>
        /// Same shape as the Description check, but capped at 80 characters.
        /// </summary>
        [Required(ErrorMessage = "Invoice Description is required.")]
        [RegularExpression(@"^[\s\S]{0,80}$", ErrorMessage = "Maximum 80 characters allowed.")]
        public string InvoiceDescription { get; set; }
        public string InvoiceDescriptionPlainText { get; set; }
        public bool IsEnable_Access { get; set; }
        public string PracticeRegistrationKey { get; set; }
        public string PracticePasswordText { get; set; }
        public string PracticeUserName { get; set; }
        public string DomainConnectionString { get; set; }
        public System.Guid DomainPracticeID { get; set; }
        public List<ExtendedSelectListItem> PracticesDDL { get; set; }
        /// <summary>
        /// Both FullFormatted properties pass their raw text and 20 to TextToHide.
        /// </summary>
        public string FullFormattedDescription
        {
            get
            {
                return EVVETIAHelper.TextToHide(Description, 20);
            }
        }
        public string FullFormattedInvoiceDescription
        {
            get
            {
                return EVVETIAHelper.TextToHide(InvoiceDescription, 20);
            }
        }
        /// <summary>
        /// Id 0 is a "Select Billing Type" placeholder ahead of the two billing types, Ids 1 and 2.
        /// </summary>
        public List<TaxDefinitionsProxy> Billing_Types
        {
            get
            {
                List<TaxDefinitionsProxy> _taxdefinitions = new List<TaxDefinitionsProxy>()
                    {
                        new TaxDefinitionsProxy() { Id = 0, Name = "Select Billing Type", value= 0 },
                        new TaxDefinitionsProxy(){ Id=1,Name="Device Hourly Support Fee [Regular Hours (M-F 9AM-5PM CST)",value=1},
                        new TaxDefinitionsProxy(){ Id=2,Name="Device Hourly Support Fee [After Hours Emergency]",value=2}
                      };
                return _taxdefinitions;

            }
        }

        /// <summary>
        /// Quarter-hour steps 0, 15, 30 and 45, with Id, Name and value all the same number.
        /// </summary>
        public List<TaxDefinitionsProxy> Minutelist
        {
            get
            {
                List<TaxDefinitionsProxy> _taxdefinitions = new List<TaxDefinitionsProxy>()
                    {
                        new TaxDefinitionsProxy() { Id = 0, Name = "0", value=0 },
                        new TaxDefinitionsProxy(){ Id=15,Name="15",value=15},
                        new TaxDefinitionsProxy(){ Id=30,Name="30",value=30},
                        new TaxDefinitionsProxy(){ Id=45,Name="45",value=45},

                      };
                return _taxdefinitions;

            }
        }
        /// <summary>
        /// Whole hours 0 through 10, eleven entries, with Id, Name and value matching.
        /// </summary>
        public List<TaxDefinitionsProxy> Hourlist
        {
            get
            {
                List<TaxDefinitionsProxy> _taxdefinitions = new List<TaxDefinitionsProxy>()
                    {
                         new TaxDefinitionsProxy() { Id = 0, Name = "0", value=0 },
                        new TaxDefinitionsProxy(){ Id=1,Name="1",value=1},
                        new TaxDefinitionsProxy(){ Id=2,Name="2",value=2},
                        new TaxDefinitionsProxy(){ Id=3,Name="3",value=3},
                        new TaxDefinitionsProxy(){ Id=4,Name="4",value=4},
                        new TaxDefinitionsProxy(){ Id=5,Name="5",value=5},
                        new TaxDefinitionsProxy(){ Id=6,Name="6",value=6},
                        new TaxDefinitionsProxy(){ Id=7,Name="7",value=7},
                        new TaxDefinitionsProxy(){ Id=8,Name="8",value=8},
                        new TaxDefinitionsProxy(){ Id=9,Name="9",value=9},
                        new TaxDefinitionsProxy(){ Id=10,Name="10",value=10},
                      };
                return _taxdefinitions;

            }
        }

        /// <summary>
        /// The three DDL properties map Name to Text and Id to Value; no entry's value field is
        /// carried over.
        /// </summary>
        public List<ExtendedSelectListItem> DDLBillingType
        {
            get
            {
                return Billing_Types.Select(x => new ExtendedSelectListItem()
                {
                    Text = x.Name.ToString(),
                    Value = x.Id.ToString()
                }).ToList();
            }
        }
        public List<ExtendedSelectListItem> DDLHours
        {
            get
            {
                return Hourlist.Select(x => new ExtendedSelectListItem()
                {
                    Text = x.Name.ToString(),
                    Value = x.Id.ToString()
                }).ToList();
            }
        }
        public List<ExtendedSelectListItem> DDLMinutes
        {
            get
            {
                return Minutelist.Select(x => new ExtendedSelectListItem()
                {
                    Text = x.Name.ToString(),
                    Value = x.Id.ToString()
                }).ToList();
            }
        }
        /// <summary>
        /// Plain ints; nothing in this class checks them against the Ids in Billing_Types, Hourlist
        /// or Minutelist.
        /// </summary>
        public int BillingType { set; get; }
        public int BillingMinute { set; get; }
        public int BillingHour { set; get; }

        public int Invoice_ID { set; get; }
    }
    /// <summary>
    /// Holds time totals as preformatted strings, so nothing here adds or parses them.
    /// </summary>
    public class SupportSummaryProxy
    {
        public string NonBillableTime { get; set; }
        public string BilledTime { get; set; }
        public string PendingTime { get; set; }
        public string TotalTime { get; set; }
    }
}
