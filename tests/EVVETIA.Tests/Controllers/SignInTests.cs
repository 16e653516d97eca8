using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies.User;
using EVVETIA.Tests.Api;
using EVVETIA.Win.BusinessLogic.Controller;
using Xunit;

namespace EVVETIA.Tests.Controllers
{
    /// <summary>
    /// Sign-in as the sign-in window makes it, and the screen rights the controllers then read from the signed-in user.
    /// </summary>
    [Collection("PortalApi")]
    public class SignInTests
    {
        private static void SignIn(string email, string password)
        {
            var logon = new LogonProxy { Email = email, Password = EVVETIAHelper.GetMD5HashData(password), IsApp = true };
            LogonResponseProxy answer = APIHelper<LogonResponseProxy>.PostJsonAsync(ServiceRouteData.Portal.User.AUTHENTICATE_USER, logon, SourceIdenfifier.App);
            Assert.Equal(AuthStatus.Success, (AuthStatus)answer.Response.StatusID);
            PortalApiFixture.SignIn(answer.User);
        }

        [Fact]
        public void SignedInUserGetsTheScreenRightsOfItsRole()
        {
            SignIn("vet@practice.example", "vet-pass");
            Assert.True(new BaseController("_ListOwners").IsAllRole);
            Assert.Null(new BaseController("_RolePermissions").ScreenPermission);

            SignIn("admin@practice.example", "admin-pass");
            Assert.NotNull(new BaseController("_RolePermissions").ScreenPermission);
        }
    }
}
