using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.User;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVETIA.Tests.Api
{
    /// <summary>
    /// Sign-in and forgot password as the sign-in window calls them: the stand-in's practice is unpaid
    /// and its trial over, so sign-in ends at the program's expired-trial check.
    /// </summary>
    [Collection("PortalApi")]
    public class TrialAndPasswordTests
    {
        private static LogonResponseProxy SignIn(string email, string password)
        {
            var logon = new LogonProxy { Email = email, Password = EVVETIAHelper.GetMD5HashData(password), IsApp = true };
            return APIHelper<LogonResponseProxy>.PostJsonAsync(ServiceRouteData.Portal.User.AUTHENTICATE_USER, logon, SourceIdenfifier.App);
        }

        [Fact]
        public void UserOfTheUnpaidPracticeComesBackExpired()
        {
            var user = SignIn("admin@practice.example", "admin-pass").User;

            // Login.xaml.cs: an expired trial (Term 0) of a practice with rates stops at the subscribe popup.
            Assert.True(user.IsExpired && user.Term == 0 && user.PracticeTypeID == 1 && user.MonthlyRate > 0);
            Assert.False(user.Active_Subscriber);
        }

        [Fact]
        public void NoPracticeSaveOrDeleteRestartsTheTrial()
        {
            // Manage Practices' save (AddManagePracticeViewModel's PracticeModel), here carrying the trial's fields.
            JObject practice = JObject.FromObject(new PracticeModel { Name = "Trial " + Guid.NewGuid().ToString("N"), Type = "Clinic" });
            practice["TrialStartDate"] = DateTime.Today;
            practice["FreeTrialLength"] = 30;
            Guid practiceId = PortalApiFixture.Save(ServiceRouteData.Portal.Admin.Practice.SAVE_PRACTICE, practice);
            string email = practiceId.ToString("N") + "@practice.example";
            PortalApiFixture.Save(ServiceRouteData.App.User.SAVE_USER, new LogonModel { FirstName = "Tia", Email = email, Password = EVVETIAHelper.GetMD5HashData("tia-pass"), PracticeID = practiceId, IsActive = true, RoleBitValue = 2 });

            // Login.xaml.cs: an expired trial (Term 0) of a practice of a type other than 1 stops at once.
            Action signsInExpired = () =>
            {
                LogonModel user = SignIn(email, "tia-pass").User;
                Assert.True(user.IsExpired && user.Term == 0 && user.PracticeTypeID == 0 && !user.Active_Subscriber);
            };
            signsInExpired();

            // As ManagePracticeViewModel's delete sends it.
            dynamic id = new ExpandoObject();
            id.id = practiceId;
            APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.Portal.Admin.Practice.DELETE_UNAPPROVED_PRACTICE, SourceIdenfifier.WINFORM, id);
            signsInExpired();
        }

        [Fact]
        public void ForgotPasswordMailsANewPassword()
        {
            bool Forgot(string email) => System.Convert.ToBoolean(APIHelper<string>.PostJsonAsync(ServiceRouteData.Portal.User.FORGOT_PWD,
                new LogonProxy { Email = email }, SourceIdenfifier.AuthorizationServer, null, SourceIdenfifier.App, null));

            Assert.False(Forgot("nobody@practice.example"));
            Assert.True(Forgot("desk@practice.example"));

            Assert.False(SignIn("desk@practice.example", "desk-pass").Response.Status);
            dynamic query = new ExpandoObject();
            query.To = "desk@practice.example";
            List<JObject> outbox = APIHelper<List<JObject>>.GetJsonAsync(new[] { "Common", "Email", "GetEmailerList" }, SourceIdenfifier.App, query);
            string password = outbox.Last().Value<string>("Body").Split(' ').Last();
            Assert.True(SignIn("desk@practice.example", password).Response.Status);
        }
    }
}
