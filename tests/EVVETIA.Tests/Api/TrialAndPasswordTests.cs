using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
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
