/*
 * Drives the administration screens' view models and the program's controllers against the server
 * behind the shared fixture. Each test signs in first, because permissions, settings and practice
 * data are read for the signed-in user. Some tests change shared accounts or roles and then set
 * them back, so that later tests see the seeded data. Members the screens keep private or internal
 * are reached by reflection, and parts that need WPF controls are skipped by saving through the
 * fixture instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Tests.Api;
using EVVETIA.Win.BusinessLogic.Controller;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Common;
using Xunit;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// The administration screens' work against the web API stand-in: my account, practice users,
    /// role permissions, settings, practices, contact us, remote licences and record locks.
    /// </summary>
    [Collection("PortalApi")]
    public class AdministrationTests
    {
        [Fact]
        public void MyAccountSaveKeepsSignInAndSetPasswordTakesTheNewOne()
        {
            // The signed-in user's model is the baseline for what the partial account update must
            // keep.
            LogonModel vet = PortalApiFixture.SignIn("vet@practice.example", "vet-pass");
            // As MyAccountViewModel.SaveUserData builds it: the rest of the model is left empty.
            var account = new LogonModel { ID = vet.ID, FirstName = vet.FirstName, LastName = vet.LastName, Title = "Ms.", Theme = "Windows 8", CreatedBy = vet.ID, ModifiedBy = vet.ID };
            // The update carries only these fields, and the server must still report Status true.
            Assert.True(APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.User.UPDATE_USERNAME, account, SourceIdenfifier.AnimalDentalChart).Status);

            // Signing in again reads the user afresh: the title must now be "Ms." while the role
            // bit value is unchanged, so the sparse update does not clear the role.
            LogonModel again = PortalApiFixture.SignIn("vet@practice.example", "vet-pass");
            Assert.Equal("Ms.", again.Title);
            Assert.Equal(vet.RoleBitValue, again.RoleBitValue);

            // Set Password's popup keeps the new password, which Save hands to ResetPassword.
            var screen = new MyAccountViewModel();
            // The password is set to a new value and then back to the original, so the shared
            // account ends as it began for other tests.
            foreach (string password in new[] { "Newpass1", "vet-pass" })
            {
                // The private field holds what the Set Password popup would leave, and
                // ResetPassword reads it.
                typeof(MyAccountViewModel).GetField("pPasswordText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(screen, password);
                typeof(MyAccountViewModel).GetMethod("ResetPassword", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen, new object[] { vet.ID, again.Title, vet.LastName, vet.Email });
                // Signing in with the password just set is the only check that ResetPassword
                // stored it.
                PortalApiFixture.SignIn("vet@practice.example", password);
            }
        }

        [Fact]
        public void PracticeUserSavedWithARoleSignsInWithThatRolesRights()
        {
            LogonModel admin = PortalApiFixture.SignIn("admin@practice.example", "admin-pass");
            // The role is found by name in the users screen's list, so its bit value comes from
            // the server rather than a fixed number.
            LogonModel role = new PracticeUsersViewModel(new LogonModel()).Rolelist.First(r => r.RoleName == "Veterinarian");
            // Eight hex digits from a new GUID make the email new on each run, so the first save
            // creates a user.
            string email = "tess" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@practice.example";
            var user = new LogonModel { FirstName = "Tess", LastName = "Tech", Email = email, Password = EVVETIAHelper.GetMD5HashData("tess-pass"), PracticeID = admin.PracticeID, IsActive = true, RoleBitValue = role.RoleBitValue, CreatedBy = admin.ID, ModifiedBy = admin.ID };
            // One closure serves the create, the duplicate and the edit, and it sends whatever the
            // user object holds when it is called.
            Func<ResponseProxy> save = () => APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.User.SAVE_USER, user, SourceIdenfifier.Native, null, SourceIdenfifier.Landing, null);

            ResponseProxy created = save();
            Assert.Equal("SaveDone", created.Message);
            // A second save with the same email and no id must be refused with EmailAlreadyExist.
            Assert.Equal("EmailAlreadyExist", save().Message);
            // An edit without "reset password" sends no password.
            user.ID = new Guid(created.Data.ToString());
            // With no password sent, the stored one stays the hash of "tess-pass", which the
            // sign-in below relies on.
            user.Password = null;
            Assert.Equal("SaveDone", save().Message);

            PortalApiFixture.SignIn(email, "tess-pass");
            // Under the new user's session, _ListOwners must grant all records and
            // _RolePermissions must have no permission row, matching the Veterinarian role's
            // rights.
            Assert.True(new BaseController("_ListOwners").IsAllRole);
            Assert.Null(new BaseController("_RolePermissions").ScreenPermission);
        }

        [Fact]
        public void RolePermissionSaveChangesTheRowsOfTheRoleAndItsUsersRights()
        {
            PortalApiFixture.SignIn("admin@practice.example", "admin-pass");
            var screen = new RolePermissionViewModel(null);
            // Role id 4 must be listed as Veterinarian, and the access choices must include
            // AllRecords.
            Assert.Contains(screen.Rolelist, r => r.ID == 4 && r.Name == "Veterinarian");
            Assert.Contains(screen.RolePermissionlist, a => a.ID == (int)RolePermission.AllRecords);

            dynamic role = new System.Dynamic.ExpandoObject();
            role.RoleId = 4;
            // Each call fetches the permission rows for role id 4 anew from the server.
            Func<List<ScreenRolePermissionModel>> rows = () => APIHelper<List<ScreenRolePermissionModel>>.GetJsonAsync(ServiceRouteData.App.ScreenRolePermission.GET_SCREENROLE_PERMISSION_BYROLEID, SourceIdenfifier.PHP, role);
            ScreenRolePermissionModel abbreviations = rows().Single(r => r.ScreenName == "_Abbreviation");
            Assert.Equal("Abbreviation", abbreviations.DisplayName);
            // Every row returned must carry that role's bit value, 4.
            Assert.All(rows(), r => Assert.Equal(4, r.RoleBitValue));

            // Delete is switched off for the Abbreviation screen only; the posted list holds just
            // this row.
            abbreviations.DeleteRecord = 0;
            ResponseProxy saved = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.ScreenRolePermission.SAVE_SCREENROLE_PERMISSION_LIST, new List<ScreenRolePermissionModel> { abbreviations });
            Assert.Equal("SUCCESSFUL", saved.Message);
            // Signing in as a user of that role makes the change visible through BaseController:
            // delete must be 0 while view stays 1.
            PortalApiFixture.SignIn("vet@practice.example", "vet-pass");
            Assert.Equal(0, new BaseController("_Abbreviation").ScreenPermission.DeleteRecord);
            Assert.Equal(1, new BaseController("_Abbreviation").ScreenPermission.ViewRecord);

            // Delete is switched back on so the shared role is as seeded for other tests; this
            // answer is not checked.
            abbreviations.DeleteRecord = 1;
            APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.ScreenRolePermission.SAVE_SCREENROLE_PERMISSION_LIST, new List<ScreenRolePermissionModel> { abbreviations });
        }

        [Fact]
        public void RecordInUseNamesTheOtherUserHoldingItsLock()
        {
            LogonModel admin = PortalApiFixture.SignIn("admin@practice.example", "admin-pass");
            LogonModel vet = PortalApiFixture.SignIn("vet@practice.example", "vet-pass");
            Guid record = Guid.NewGuid();
            // The open is made under the vet's session, the last sign-in. It must store the lock's
            // id, returned in Data, in the application's UserDetailsID property.
            ResponseProxy opened = CommonResource.SaveRecordModifiedUserDetails(record, 1, Guid.Empty, "ViewLoaded");
            Assert.Equal(opened.Data.ToString(), Application.Current.Properties["UserDetailsID"].ToString());

            // The holder of the lock sees no other user on the record, while another user is shown
            // the holder's name.
            Assert.Empty(CommonResource.GetUserDetailByUserIDandRecordID(record, vet.ID));
            Assert.Contains("Vera Vet", CommonResource.GetUserDetailByUserIDandRecordID(record, admin.ID).Single().UserName);

            // The screen leaving gives the lock up.
            CommonResource.SaveRecordModifiedUserDetails(record, 1, new Guid(opened.Data.ToString()), "ViewUnLoaded");
            Assert.False(Application.Current.Properties.Contains("UserDetailsID"));
            Assert.Empty(CommonResource.GetUserDetailByUserIDandRecordID(record, admin.ID));
        }

        [Fact]
        public void SystemSettingsOpenWithTheStoredSettingsAndCurrenciesListed()
        {
            PortalApiFixture.SignIn("admin@practice.example", "admin-pass");
            // The form is given a ShownView, whose Shown property later holds the object the form
            // passed to its view.
            var view = new ShownView();
            var form = new AddSystemSettingViewModel(new SystemSettings()) { View = view };
            Assert.Contains(form.CurrencyList, c => c.Name == "USD");

            // Its Save reads the view's controls (WPF): the stored settings shown are the seed's.
            form.LoadedCommand.Execute(null);
            var read = (SystemSettings)view.Shown;
            Assert.Equal(new Guid("0b6f1c55-2d1e-4a57-9a43-6f1f6b1c2a01"), read.ID);
            Assert.Equal(new[] { "MM/dd/yyyy", "30" }, new[] { read.DefaultDateFormat, read.TrialDuration });
        }

        [Fact]
        public void PracticeSettingsAreReadForThePracticeTheSignedInUserBelongsTo()
        {
            LogonModel admin = PortalApiFixture.SignIn("admin@practice.example", "admin-pass");
            // Practice settings fetched by the admin's practice id must carry that same id.
            Assert.Equal(admin.PracticeID, CommonResource.GetPracticeSettingsById(admin.PracticeID).PracticeID);
        }

        [Fact]
        public void ManagedPracticeStoredIsListedAndFound()
        {
            PortalApiFixture.SignIn("admin@practice.example", "admin-pass");
            // The country list, filled when the form is constructed, must include the one the
            // practice below uses.
            Assert.Contains(new AddManagePracticeViewModel().Countrylist, c => c.Name == "United States");
            string name = "Hillside " + Guid.NewGuid().ToString("N").Substring(0, 6);
            var practice = new PracticeModel { Name = name, Type = "Clinic", ContactDetails = new ContactModel { Address1 = "1 Hill Rd", Address2 = string.Empty, Email = "hill@practice.example", CountryID = 1 } };
            // The form's Save reads the view's controls and the list's Delete the loader's cursor (WPF both).
            PortalApiFixture.Save(ServiceRouteData.Portal.Admin.Practice.SAVE_PRACTICE, practice);

            // ManagePracticeViewModel is internal to the program.
            Type list = typeof(AddManagePracticeViewModel).Assembly.GetType("EVVETIA.Win.ViewModels.ManagePracticeViewModel");
            // Each call builds a new instance of the internal type through its non-public
            // constructor and reads ManagePractices right after construction.
            Func<List<ManagePractice>> listed = () => (List<ManagePractice>)list.GetProperty("ManagePractices").GetValue(Activator.CreateInstance(list, true));
            ManagePractice tile = listed().Single(p => p.Name == name);
            // The expected address shows the tile joining Address1 and an empty Address2 with a
            // space, which leaves "1 Hill Rd" followed by a trailing blank.
            Assert.Equal("1 Hill Rd ", tile.Address);
            // The search uses the first 12 characters, "Hillside " plus three hex digits, and it
            // must find only this practice.
            var found = (List<ManagePractice>)list.GetMethod("SearchReferralVat").Invoke(Activator.CreateInstance(list, true), new object[] { name.Substring(0, 12) });
            Assert.Equal(tile.ID, found.Single().ID);
        }

        [Fact]
        public void PasswordsTakeOnlyLettersAndDigitsOnEveryScreen()
        {
            // The validators of both screens must agree: letters and digits pass, while a symbol
            // or a space fails.
            foreach (Func<string, bool> validate in new Func<string, bool>[] { new ChangePasswordViewModel().ValidatePassword, new MyAccountViewModel().ValidatePassword })
            {
                Assert.True(validate("Bella2026"));
                Assert.False(validate("pa$$word"));
                Assert.False(validate("two words"));
            }
        }

        [Fact]
        public void ContactUsOffersTheEnquiryTypes()
        {
            PortalApiFixture.SignIn("admin@practice.example", "admin-pass");
            // The enquiry types, filled when the form is constructed, must include Technical
            // Support.
            Assert.Contains(new ContactUsViewModel(new ContactUs()).Enquiry, e => e.Name == "Technical Support");
        }

        [Fact]
        public void RemoteLicencesOfAnUnpaidPracticeAreRefused()
        {
            PortalApiFixture.SignIn("admin@practice.example", "admin-pass");
            // For the unpaid practice the screen lists no remote users, and it offers 21 licence
            // count choices.
            var screen = new RemoteUsersViewModel(null);
            Assert.Empty(screen.RemoteUsers);
            Assert.Equal(21, screen.LicenceCounts.Count);

            // A request for 3 licences must be refused with Status false and the message
            // SubscriptionExpired.
            ResponseProxy answer = screen.UpdateLicenceCount(3);
            Assert.False(answer.Status);
            Assert.Equal("SubscriptionExpired", answer.Message);
        }
    }
}
