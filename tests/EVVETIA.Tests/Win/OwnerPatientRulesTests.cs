using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Models.Doctor;
using EVVETIA.Objects.Models.DoctorCalendar;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Tests.Api;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using Xunit;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// Rules of the owner, patient, referring vet and appointment screens (EVVETIA.Win) that run
    /// without WPF: their list view models against the web API stand-in, and CommonResource's
    /// role-limited searches over the signed-in user's cached lists.
    /// </summary>
    [Collection("PortalApi")]
    public class OwnerPatientRulesTests
    {
        /// <summary>
        /// Passed both to SignIn and as the screen argument of the CommonResource searches.
        /// </summary>
        private const string Screen = "_ListPatient";

        [Fact]
        public void OwnerListIsSortedByLastThenFirstNameWithTheContactOnTheTile()
        {
            PortalApiFixture.SignIn(Screen);
            // The "N" format gives 32 hex digits with no hyphens, so the tag can be appended to a
            // name and matched with EndsWith.
            string tag = Guid.NewGuid().ToString("N");
            Guid zed = PortalApiFixture.Save(ServiceRouteData.App.Client.SAVE_CLIENT, new ClientModel { FirstName = "Anna", LastName = "Zed" + tag });
            Guid carl = PortalApiFixture.Save(ServiceRouteData.App.Client.SAVE_CLIENT, new ClientModel { FirstName = "Carl", LastName = "Abel" + tag });
            Guid bea = PortalApiFixture.Save(ServiceRouteData.App.Client.SAVE_CLIENT, new ClientModel
            {
                FirstName = "Bea",
                LastName = "Abel" + tag,
                Contact = new ContactModel { Address1 = "1 High St", Address2 = "", City = "Leeds", Zip = "LS1", Email = "bea@example.com", PrimaryPhone = "0113 496 0000" },
            });

            // Open builds the view model from its type name, which loads the list. Get then reads
            // the named property through reflection.
            List<Owner> owners = PortalApiFixture.Get<List<Owner>>(PortalApiFixture.Open("EVVETIA.Win.ViewModels.Client.ListOwnersViewModel"), "Owners")
                .Where(o => o.LastName.EndsWith(tag)).ToList();

            Assert.Equal(new[] { bea, carl, zed }, owners.Select(o => o.ID));
            // The contact is flattened onto the tile: Address1 to Address, Zip to PostalCode,
            // Email to EmailAddress and PrimaryPhone to PrimaryPhoneNumber. Address2 is empty
            // here, so Address equals Address1 alone.
            Assert.Equal(new[] { "1 High St", "Leeds", "LS1", "bea@example.com", "0113 496 0000" }, new[] { owners[0].Address, owners[0].City, owners[0].PostalCode, owners[0].EmailAddress, owners[0].PrimaryPhoneNumber });
            // An owner saved with no Contact gets null address fields, not empty strings.
            Assert.Null(owners[1].Address);
            Assert.Null(owners[1].EmailAddress);
        }

        [Fact]
        public void PatientListIsSortedByName()
        {
            PortalApiFixture.SignIn(Screen);
            string tag = Guid.NewGuid().ToString("N");
            // This one is saved first but must be listed second, which shows the list is ordered
            // by patient name.
            Guid rex = PortalApiFixture.Save(ServiceRouteData.App.Patient.SAVE_PATIENT, new PatientModel { PatientName = "Rex" + tag });
            Guid bella = PortalApiFixture.Save(ServiceRouteData.App.Patient.SAVE_PATIENT, new PatientModel { PatientName = "Bella" + tag });

            List<PatientModel> patients = PortalApiFixture.Get<List<PatientModel>>(PortalApiFixture.Open("EVVETIA.Win.ViewModels.Patient.ListPatientsViewModel"), "Patients");

            Assert.Equal(new[] { bella, rex }, patients.Where(p => p.PatientName.EndsWith(tag)).Select(p => p.ID));
        }

        /// <summary>
        /// Builds a referring vet with a contact that has only Address1 and City. By default it has
        /// no linked user, is active and has no e-mail-sent date.
        /// </summary>
        private static VetModel Vet(string last, string first, Guid userId = default, bool active = true, DateTime sent = default)
        {
            return new VetModel
            {
                LastName = last,
                FirstName = first,
                UserID = userId,
                IsActive = active,
                IsReferring = true,
                IsEmailSentDate = sent,
                Contact = new ContactModel { Address1 = "2 Mill Rd", City = "York" },
            };
        }

        /// <summary>
        /// Joins the four button Visibility values into one string, so a single Assert compares
        /// them all and a failure shows every value.
        /// </summary>
        private static string Buttons(ReferralVat vet)
        {
            return $"edit {vet.IsEdit}, delete {vet.IsDelete}, deactivate {vet.IsShowDeActive}, activate {vet.IsShowActive}";
        }

        [Fact]
        public void ReferringVetTilesFollowTheVetsStateAndTheUsersRights()
        {
            UserSetting setting = PortalApiFixture.SignIn("_ListReferrringVet");
            setting.NumberOFCount = 25;
            string tag = Guid.NewGuid().ToString("N");
            // The first vet is linked to the signed-in user and has a sent date. The second has
            // neither. The third is saved inactive.
            Guid own = PortalApiFixture.Save(ServiceRouteData.App.Doctor.SAVE_VET, Vet("Bond" + tag, "Bob", setting.CurrentUser.ID, sent: new DateTime(2026, 12, 1)));
            Guid other = PortalApiFixture.Save(ServiceRouteData.App.Doctor.SAVE_VET, Vet("Bond" + tag, "Alf"));
            Guid retired = PortalApiFixture.Save(ServiceRouteData.App.Doctor.SAVE_VET, Vet("Ames" + tag, "Cy", active: false));

            object model = PortalApiFixture.Open("EVVETIA.Win.ViewModels.Referral.ReferralViewModel");
            // Both active vets share a last name, so their expected order on the next line follows
            // first name.
            List<ReferralVat> vets = PortalApiFixture.Get<List<ReferralVat>>(model, "Referrals").Where(v => v.LastName.EndsWith(tag)).ToList();
            MethodInfo search = model.GetType().GetMethod("SearchReferralVat");

            // The first load lists the active vets; the inactive ones are listed when asked for.
            Assert.Equal(new[] { other, own }, vets.Select(v => v.VetID));
            Assert.Equal("Displaying 25 recent records.", PortalApiFixture.Get<string>(model, "TotalDisplayingRecentRecords"));
            // listReferralVat is non-public, so it needs the Instance and NonPublic binding flags.
            // Passing true returns the inactive vets instead of the active ones.
            var inactiveVets = (List<ReferralVat>)model.GetType().GetMethod("listReferralVat", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(model, new object[] { true });

            // vets[0] is the colleague and vets[1] is the user's own vet, following the first-name
            // order checked above.
            ReferralVat inactive = Assert.Single(inactiveVets, v => v.LastName.EndsWith(tag)), colleague = vets[0], self = vets[1];
            Assert.Equal(retired, inactive.VetID);
            // An inactive vet offers only activation; the active colleague on the next line offers
            // every action except activation.
            Assert.Equal("edit Collapsed, delete Collapsed, deactivate Collapsed, activate Visible", Buttons(inactive));
            Assert.Equal("edit Visible, delete Visible, deactivate Visible, activate Collapsed", Buttons(colleague));
            // The vet linked to the signed-in user cannot be deleted, even though it is active.
            Assert.Equal(Visibility.Collapsed, self.IsDelete);
            Assert.Equal("Welcome e-mail has not been sent", colleague.EmailText);
            Assert.Equal("Welcome e-mail last sent 01/12/2026", self.EmailText);
            Assert.Equal("2 Mill Rd ", colleague.Address);
            Assert.Null(colleague.State);

            // A search keeps the same tile rules and clears the recent-records line.
            List<ReferralVat> found = (List<ReferralVat>)search.Invoke(model, new object[] { "Ames" + tag, true });
            ReferralVat hit = Assert.Single(found);
            Assert.Equal(retired, hit.VetID);
            Assert.Equal(Visibility.Visible, hit.IsShowActive);
            Assert.Equal("", hit.State);
            // A search empties the recent-records line that the first load filled.
            Assert.Equal("", PortalApiFixture.Get<string>(model, "TotalDisplayingRecentRecords"));

            // A search with no match returns an empty list and sets TotalCount to the not-found
            // text.
            Assert.Empty((List<ReferralVat>)search.Invoke(model, new object[] { "Nobody" + tag, false }));
            Assert.Equal("No record was found.", PortalApiFixture.Get<string>(model, "TotalCount"));
        }

        /// <summary>A referring vet saved without a city is found by the search, its city empty.</summary>
        [Fact]
        public void ReferringVetSearchFindsAVetWithoutACity()
        {
            PortalApiFixture.SignIn("_ListReferrringVet");
            string tag = Guid.NewGuid().ToString("N");
            VetModel vet = Vet("Carr" + tag, "Di");
            vet.Contact.City = null;
            Guid id = PortalApiFixture.Save(ServiceRouteData.App.Doctor.SAVE_VET, vet);

            object model = PortalApiFixture.Open("EVVETIA.Win.ViewModels.Referral.ReferralViewModel");
            var found = (List<ReferralVat>)model.GetType().GetMethod("SearchReferralVat").Invoke(model, new object[] { "Carr" + tag, false });

            ReferralVat hit = Assert.Single(found);
            Assert.Equal(id, hit.VetID);
            Assert.Equal("", hit.City);
        }

        private static CommonModel Row(string last, string first = "", Guid client = default, Guid refVet = default, Guid defVet = default, string patient = null, string number = null, string practice = "")
        {
            return new CommonModel { ID = client, ClientID = client, LastName = last, FirstName = first, Name = last + " " + first, ReferringVet = refVet, DefaultVet = defVet, PatientName = patient, PatientID = number, PracticeName = practice, Title = "" };
        }

        [Fact]
        public void OwnerSearchIsALastNamePrefixLimitedToTheUsersOwnOwners()
        {
            Guid mine = Guid.NewGuid(), theirs = Guid.NewGuid(), vet = Guid.NewGuid();
            // The rows hold a duplicate of one client, a lower-case name that still starts with
            // "sm", a row for another vet, and a name that doesn't match.
            var rows = new List<CommonModel> { Row("Smith", "Anna", mine), Row("Smith", "Anna", mine), Row("smythe", "Bo", theirs, refVet: vet), Row("Jones", "Cy", theirs) };

            PortalApiFixture.SignIn(Screen).ClientSearchList = rows;
            List<CommonModel> all = CommonResource.GetAllClientsHasPatient("SM", null, Screen);
            // "SM" matches both spellings regardless of case. The duplicate client appears once,
            // and the non-matching row is dropped.
            Assert.Equal(new[] { mine, theirs }, all.Select(c => c.ID));
            // The optional vet argument keeps only rows whose ReferringVet equals it.
            Assert.Equal(new[] { theirs }, CommonResource.GetAllClientsHasPatient("sm", null, Screen, vet).Select(c => c.ID));

            // Signing in with a client id limits the search to that client's rows without any
            // extra argument.
            PortalApiFixture.SignIn(Screen, 32, view: 2, clientId: mine).ClientSearchList = rows;
            Assert.Equal(new[] { mine }, CommonResource.GetAllClientsHasPatient("sm", null, Screen).Select(c => c.ID));

            PortalApiFixture.SignIn(Screen, 16, view: 2, refVetId: vet).ClientSearchList = rows;
            // The empty prefix matches every row, so only the sign-in's vet id does the limiting
            // here: the one row whose ReferringVet is that vet is returned.
            Assert.Equal(new[] { theirs }, CommonResource.GetAllClientsHasPatient("", null, Screen).Select(c => c.ID));
        }

        [Fact]
        public void ReferringVetSearchMatchesLastOrPracticeNameLimitedToTheUsersOwnVets()
        {
            Guid practiceVet = Guid.NewGuid(), a = Guid.NewGuid(), b = Guid.NewGuid();
            // "oak" matches the first row through its practice name and the second through its
            // last name. The third row duplicates the first.
            var rows = new List<CommonModel> { Row("Hart", "Di", a, practice: "Oak Clinic"), Row("Oakes", "Ed", b, defVet: practiceVet, practice: "Elm Clinic"), Row("Hart", "Di", a, practice: "Oak Clinic") };

            PortalApiFixture.SignIn(Screen).ReferringVetSearchList = rows;
            Assert.Equal(new[] { a, b }, CommonResource.GetAllReferringVetsHasPatient("oak", null, Screen).Select(v => v.ID));

            PortalApiFixture.SignIn(Screen, 4, view: 2, refVetId: practiceVet).ReferringVetSearchList = rows;
            Assert.Equal(new[] { b }, CommonResource.GetAllReferringVetsHasPatient("oak", null, Screen).Select(v => v.ID));
        }

        [Fact]
        public void PatientSearchTakesANumberWholeAndANameAsAPrefixSortedByOwner()
        {
            Guid ownerA = Guid.NewGuid(), ownerB = Guid.NewGuid(), vet = Guid.NewGuid();
            // The numbers are chosen so that one is a prefix of another ("12" of "123"), and one
            // name contains "re" without starting with it.
            var rows = new List<CommonModel>
            {
                Row("Young", client: ownerA, patient: "Rex", number: "12"),
                Row("Adams", client: ownerB, patient: "reggie", number: "123", refVet: vet),
                Row("Moss", client: ownerB, patient: "Torre", number: "7"),
            };

            PortalApiFixture.SignIn(Screen).PatientSearchList = rows;
            // "12" matches the whole number only, so the patient numbered "123" is left out.
            Assert.Equal(new[] { "Rex" }, CommonResource.GetAllPatientsForSearch("12", null, Screen, Guid.Empty).Select(p => p.PatientName));
            // The name prefix ignores case and leaves out a name that merely contains "re". The
            // two hits are ordered by owner last name, Adams before Young.
            Assert.Equal(new[] { "reggie", "Rex" }, CommonResource.GetAllPatientsForSearch("RE", null, Screen, Guid.Empty).Select(p => p.PatientName));
            // A non-empty client id keeps only that owner's patients.
            Assert.Equal(new[] { "Rex" }, CommonResource.GetAllPatientsForSearch("re", null, Screen, ownerA).Select(p => p.PatientName));
            // The fifth argument keeps only patients whose ReferringVet equals it.
            Assert.Equal(new[] { "reggie" }, CommonResource.GetAllPatientsForSearch("re", null, Screen, Guid.Empty, vet).Select(p => p.PatientName));

            PortalApiFixture.SignIn(Screen, 16, view: 2, refVetId: vet).PatientSearchList = rows;
            // A sign-in with a vet id gives the same narrowing without the vet argument.
            Assert.Equal(new[] { "reggie" }, CommonResource.GetAllPatientsForSearch("re", null, Screen, Guid.Empty).Select(p => p.PatientName));
        }

        [Fact]
        public void PatientsAndOwnersOfAnOwnerOrVetAreLimitedToTheUsersOwnPatients()
        {
            Guid owner = Guid.NewGuid(), vet = Guid.NewGuid(), practiceVet = Guid.NewGuid();
            var rows = new List<CommonModel>
            {
                Row("Young", "Al", owner, patient: "Rex"),
                Row("Young", "Al", owner, refVet: vet, patient: "Fido"),
                Row("Brown", "Di", Guid.NewGuid(), refVet: vet, defVet: practiceVet, patient: "Kit"),
            };
            rows[1].Title = "Dr";

            PortalApiFixture.SignIn(Screen).PatientSearchList = rows;
            Assert.Equal(new[] { "Rex", "Fido" }, CommonResource.GetAllPatientsHasClient(owner, null, Screen).Select(p => p.PatientName));
            Assert.Equal(new[] { "Fido" }, CommonResource.GetAllPatientsHasClient(owner, null, Screen, vet).Select(p => p.PatientName));
            // Patients are matched on ReferringVet across both owners. Passing Guid.Empty as the
            // second argument applies no further filter here.
            Assert.Equal(new[] { "Fido", "Kit" }, CommonResource.GetAllPatientsHasReferringVet(vet, Guid.Empty, null, Screen).Select(p => p.PatientName));
            // There is one entry per client, and the title is prefixed to the name ("Dr" plus
            // "Young Al").
            Assert.Equal(new[] { "Brown Di", "Dr Young Al" }, CommonResource.GetAllClientHasReferringVet(vet, null, Screen).Select(c => c.Name));

            PortalApiFixture.SignIn(Screen, 4, view: 2, refVetId: practiceVet).PatientSearchList = rows;
            Assert.Equal(new[] { "Kit" }, CommonResource.GetAllPatientsHasReferringVet(vet, Guid.Empty, null, Screen).Select(p => p.PatientName));
            Assert.Equal(new[] { "Brown Di" }, CommonResource.GetAllClientHasReferringVet(vet, null, Screen).Select(c => c.Name));
            Assert.Empty(CommonResource.GetAllPatientsHasClient(owner, null, Screen));
        }

        [Fact]
        public void OwnerAndPatientLookupsGiveNoRowsBeforeThePatientSearchListIsLoaded()
        {
            // A null patient list makes these lookups return empty lists rather than throw.
            PortalApiFixture.SignIn(Screen).PatientSearchList = null;
            Assert.Empty(CommonResource.GetAllClientHasReferringVet(Guid.NewGuid(), null, Screen));
            Assert.Empty(CommonResource.GetAllPatientsHasClient(Guid.NewGuid(), null, Screen));
        }

        [Fact]
        public void OwnerFormDropDownsMatchANamePrefixOnceEach()
        {
            UserSetting setting = PortalApiFixture.SignIn(Screen);
            Guid id = Guid.NewGuid();
            // The first two rows share one id and must come back as one entry.
            setting.ClientListForDDL = new List<CommonModel> { Row("Kerr", "Ian", id), Row("Kerr", "Ian", id), Row("Lamb", "Jo", Guid.NewGuid()) };
            setting.CountryListForDDL = new List<CommonIdModel> { new CommonIdModel { ID = 2, Name = "Canada" }, new CommonIdModel { ID = 9, Name = "Cameroon" }, new CommonIdModel { ID = 1, Name = "United States" } };

            Assert.Equal(new[] { id }, CommonResource.GetAllClientsForDDL("ke", null).Select(c => c.ID));
            // "ca" matches both country names that start with it, in list order. A name that
            // doesn't start with it is left out.
            Assert.Equal(new[] { 2, 9 }, CommonResource.GetAllCountryForDDL("ca", null).Select(c => c.ID));
        }

        [Fact]
        public void OnlyOwnersVetsAndPractitionersAreAskedAndAnOwnerIsRefusedAnotherOwnersPatient()
        {
            // Under this sign-in any id passes, even one that was never saved.
            PortalApiFixture.SignIn(Screen, 2);
            Assert.True(CommonResource.IsValidPatients(Guid.NewGuid()));

            Guid owner = Guid.NewGuid();
            Guid mine = PortalApiFixture.Save(ServiceRouteData.App.Patient.SAVE_PATIENT, new PatientModel { PatientName = "Rex", ClientID = owner });
            Guid theirs = PortalApiFixture.Save(ServiceRouteData.App.Patient.SAVE_PATIENT, new PatientModel { PatientName = "Kit", ClientID = Guid.NewGuid() });
            // Signing in with a client id enables the ownership check: that client's patient
            // passes and another client's patient is refused.
            PortalApiFixture.SignIn(Screen, 32, clientId: owner);
            Assert.True(CommonResource.IsValidPatients(mine));
            Assert.False(CommonResource.IsValidPatients(theirs));
        }

        [Fact]
        public void InactiveOwnersAndPatientsAreListedOnlyUnderShowInactive()
        {
            PortalApiFixture.SignIn(Screen);
            string tag = Guid.NewGuid().ToString("N");
            // The web API's inactive records (IsActive false); the program's models carry no such flag.
            Guid owner = PortalApiFixture.Save(ServiceRouteData.App.Client.SAVE_CLIENT, new { FirstName = "Ivy", LastName = "Gone" + tag, IsActive = false });
            Guid patient = PortalApiFixture.Save(ServiceRouteData.App.Patient.SAVE_PATIENT, new { PatientName = "Gone" + tag, ClientID = owner, IsActive = false });
            // The lists are opened after the inactive records are saved, so the first loads show
            // that they are left out.
            object owners = PortalApiFixture.Open("EVVETIA.Win.ViewModels.Client.ListOwnersViewModel");
            object patients = PortalApiFixture.Open("EVVETIA.Win.ViewModels.Patient.ListPatientsViewModel");
            Assert.DoesNotContain(PortalApiFixture.Get<List<Owner>>(owners, "Owners"), o => o.ID == owner);
            Assert.DoesNotContain(PortalApiFixture.Get<List<PatientModel>>(patients, "Patients"), p => p.ID == patient);

            // Executing the command with true reloads each list with inactive records included.
            PortalApiFixture.Get<ICommand>(owners, "InActiveCommand").Execute(true);
            PortalApiFixture.Get<ICommand>(patients, "InActiveCommand").Execute(true);
            Assert.Contains(PortalApiFixture.Get<List<Owner>>(owners, "Owners"), o => o.ID == owner);
            Assert.Contains(PortalApiFixture.Get<List<PatientModel>>(patients, "Patients"), p => p.ID == patient);
        }

        [Fact]
        public void AppointmentFormOffersThePracticesAppointmentTypes()
        {
            PortalApiFixture.SignIn("_Calendar");
            // The FollowUp constant, cast to int, must appear as an ID in the list with this
            // label.
            Assert.Contains(AddAppointmentViewModel.AppointmentTypeList(), t => t.ID == (int)DoctorCalendarConstant.FollowUp && t.Name == "Phone Referring Vet");
        }
    }
}
