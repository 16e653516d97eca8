/*
 * Widens PracticeProxy with the address, location, access and remote-user details shown when
 * viewing a practice. StateDescription and CountryDescription resolve stored ids against the
 * States and Countries lists, and FullAddress joins them with the address lines and city.
 * ConnectionString stays null until PrepareConnectionString fills it from a base format string and
 * the practice Code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;

namespace EVVETIA.Objects.Proxies.Admin
{
    /// <summary>
    /// Practice proxy to hold client detail only for practice view
    /// </summary>
    public class PracticeViewProxy : PracticeProxy
    {
        /// <summary>
        /// Written only by PrepareConnectionString and exposed read-only through ConnectionString.
        /// </summary>
        private string _connectionString;

        public int Id { get; set; }
        public Guid PracticeID { get; set; }
        public String Code { get; set; }
        /// <summary>
        /// Declaring Name, SubDomain and the other repeated properties hides the PracticeProxy
        /// members of the same name. Inherited getters such as SubDomainUrl and SubDomainLabel read
        /// the base properties, not these.
        /// </summary>
        public String Name { get; set; }
        public String VersionNumber { get; set; }
        public DateTime StartDate { get; set; }
        public string SubDomain { get; set; }
        public string City { get; set; }
        public int CountryID { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public int StateID { get; set; }
        public String Title { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String AdminEmail { get; set; }
        public String Practice_ContactEmail { get; set; }
        public string Phone { get; set; }
        public string Zip { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsSuspended { get; set; }
        public string CountryCode { get; set; }
        public string StateCode { get; set; }
        public DateTime SuspendedDate { get; set; }
        public PracticeSubscriptionProxy Subscription { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string VeterinaryLicense { get; set; }
        public string LicensingBodyLink { get; set; }
        public DateTime CreatedDate { get; set; }
        public ResponseProxy Response { get; set; }
        public List<MasterStateProxy> States { get; set; }
        public List<MasterCountryProxy> Countries { get; set; }
        public List<MasterTitleProxy> Titles { get; set; }

        public DateTime NextBillingDate { get; set; }
        public DateTime NextTrialRemoteLicenseBillingDate { get; set; }
        public DateTime NextSupportBillingDate { get; set; }
        public int PracticeTypeId { get; set; }

        public bool IsEnable_Access { get; set; }
        public String PracticeName { get; set; }
        public String PracticeRegistrationKey { get; set; }
        public String PracticePasswordText { get; set; }
        public String PracticeUserName { get; set; }
        public String DomainConnectionString { get; set; }        
        public Guid DomainPracticeID { get; set; }
        /// <summary>
        /// This non-nullable int hides the base int? property. The inherited ActiveRemoteUsers
        /// reads the base value, not this one.
        /// </summary>
        public int NoOfActiveRemoteUsers { get; set; }
        public List<RemoteUserProxy> RemoteUsers { get; set; }
        public string FullFormattedLicensingBodyLink
        {
            get
            {
                return EVVETIAHelper.TextToHide(LicensingBodyLink, 25);
            }
        }

        public string ConnectionString
        {
            get { return _connectionString; }
        }

        public string StateDescription
        {
            get
            {
                string stateDescription = string.Empty;
                if (this.States != null)
                {
                    // Find returns the first state with a matching ID, or null. When no listed
                    // state matches, the free-text State is used; when States itself is null, the
                    // result is empty even if State holds text.
                    MasterStateProxy filteredState = this.States.Find(s => s.ID == this.StateID);

                    if (filteredState != null)
                    {
                        stateDescription = filteredState.Name;
                    }
                    else if (!string.IsNullOrEmpty(this.State)) // this is for other states
                    {
                        stateDescription = this.State;
                    }
                }
                return stateDescription;
            }
        }

        public string CountryDescription
        {
            get
            {
                string countryDescription = string.Empty;

                if (this.Countries != null)
                {
                    // When CountryID equals 3, the list is not searched and the free-text Country
                    // is used instead. For any other id that is not found, the result is empty.
                    if (this.CountryID != 3)
                    {
                        MasterCountryProxy filteredCountry = this.Countries.Find(s => s.ID == this.CountryID);

                        if (filteredCountry != null)
                        {
                            countryDescription = filteredCountry.Name;
                        }
                    }
                    else if (!string.IsNullOrEmpty(this.Country))
                    {
                        countryDescription = this.Country;
                    }
                }
                return countryDescription;
            }
        }

        public string AddressLine
        {
            get
            {
                // Trims each part and adds a comma before Address2 only when Address2 is present.
                // For example, " A " and "B" give "A, B", while an empty Address1 with "B" gives
                // ", B".
                return string.Format("{0}{1}", !string.IsNullOrEmpty(Address1) ? Address1.Trim() : string.Empty, !string.IsNullOrEmpty(Address2) ? ", " + Address2.Trim() : string.Empty);
            }
        }
        public string FullAddress
        {
            get
            {
                // The free-text Country wins over the looked-up CountryDescription. For example,
                // an AddressLine of "A, B", a City of "C", a StateDescription of "S" and an empty
                // Country with CountryDescription "K" give "A, B, C, S, K".
                return string.Format("{0}{1}{2}{3}",
                    !string.IsNullOrEmpty(AddressLine) ? AddressLine.Trim() : string.Empty,
                    !string.IsNullOrEmpty(City) ? ", " + City.Trim() : string.Empty,
                    !string.IsNullOrEmpty(StateDescription) ? ", " + StateDescription.Trim() : string.Empty,
                    (!string.IsNullOrEmpty(Country)) ? ", " + Country.Trim() : (!string.IsNullOrEmpty(CountryDescription)) ? ", " + CountryDescription.Trim() : string.Empty);
            }
        }

        public string NameWithSubDomainAndEmail
        {
            get
            {
                // Uses the Name and SubDomain declared on this class, not the hidden base ones. A
                // null part becomes an empty string between the commas.
                return string.Format("{0}, {1}, {2}", this.Name, this.AdminEmail, this.SubDomain);
            }
        }

        public void PrepareConnectionString(string baseConnectionString)
        {
            // The base string is used as a format string, with Code filling the {0} placeholder. A
            // string without a placeholder comes back unchanged, badly formed braces throw
            // FormatException, and a null base string throws ArgumentNullException.
            _connectionString = string.Format(baseConnectionString, Code);
        }
    }
}
