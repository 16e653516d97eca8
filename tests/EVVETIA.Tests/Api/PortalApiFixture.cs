using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.User;
using EVVETIA.Win.ViewModels.Common;
using Xunit;

namespace EVVETIA.Tests.Api
{
    /// <summary>
    /// Starts the web API stand-in (stubs/PortalApi, built with the solution) on the address the
    /// tests' App.config names, and the application whose properties hold the signed-in user; the
    /// helpers all the tests share (sign-in, the program's internal view models, stored records).
    /// </summary>
    public sealed class PortalApiFixture : IDisposable
    {
        private readonly Process server;

        public PortalApiFixture()
        {
            if (Application.Current == null)
            {
                new Application();
            }

            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "EVVETIA.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            string configuration = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
            string dll = Path.Combine(root, "stubs", "PortalApi", "bin", configuration, "net10.0", "PortalApi.dll");
            string baseUri = ConfigurationManager.AppSettings["EVVETIAServiceApiBaseUri"];
            string files = Path.Combine(Path.GetTempPath(), "PortalApiTests-" + Guid.NewGuid().ToString("N"));

            server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {baseUri} --files \"{files}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            server.OutputDataReceived += (s, e) => { };
            server.ErrorDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();

            using (var client = new HttpClient())
            {
                for (int i = 0; ; i++)
                {
                    try
                    {
                        client.GetStringAsync(baseUri + "/").Wait();
                        break;
                    }
                    catch (Exception) when (i < 150 && !server.HasExited)
                    {
                        Thread.Sleep(200);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the signed-in user as sign-in does. CommonResource keeps the user it reads first (the
        /// program signs in once), so it is handed this one too.
        /// </summary>
        public static UserSetting SignIn(LogonModel user)
        {
            var setting = new UserSetting { CurrentUser = user, PracticeID = user.PracticeID, DateFormat = "dd/MM/yyyy" };
            Application.Current.Properties["UserSetting"] = setting;
            Application.Current.Properties["PracticeID"] = user.PracticeID.ToString();
            Application.Current.Properties["LocalTimeZone"] = "UTC";
            typeof(CommonResource).GetField("currentUser", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, setting);
            return setting;
        }

        /// <summary>
        /// The program's folder (UserSetting.BasePath) in a new folder under the temp folder; the
        /// test deletes its parent.
        /// </summary>
        public static string NewBasePath()
        {
            return Path.Combine(Path.GetTempPath(), "EVVETIA.Tests-" + Guid.NewGuid().ToString("N"), "EVVETIA");
        }

        /// <summary>
        /// Signs in a user of a practice of its own with the role given and, on the screen given, every
        /// right: view as given (2: related records only), access to the records as given.
        /// </summary>
        public static UserSetting SignIn(string screen, int role = 1, RolePermission access = RolePermission.AllRecords, int view = 1, Guid clientId = default, Guid refVetId = default)
        {
            return SignIn(new LogonModel
            {
                ID = Guid.NewGuid(),
                PracticeID = Guid.NewGuid(),
                RoleBitValue = role,
                ClientID = clientId,
                RefVatId = refVetId,
                Permissions = new List<ScreenRolePermissionModel>
                {
                    new ScreenRolePermissionModel { ScreenName = screen, RoleAccessValue = (int)access, AddRecord = 1, EditRecord = 1, DeleteRecord = 1, ViewRecord = view },
                },
            });
        }

        /// <summary>
        /// Signs in a user of the stand-in's seed as the sign-in window posts it.
        /// </summary>
        public static LogonModel SignIn(string email, string password)
        {
            var logon = new LogonProxy { Email = email, Password = EVVETIAHelper.GetMD5HashData(password), IsApp = true };
            LogonResponseProxy answer = APIHelper<LogonResponseProxy>.PostJsonAsync(ServiceRouteData.Portal.User.AUTHENTICATE_USER, logon, SourceIdenfifier.App);
            Assert.Equal(AuthStatus.Success, (AuthStatus)answer.Response.StatusID);
            SignIn(answer.User);
            return answer.User;
        }

        /// <summary>
        /// Stores a record as its save route takes it, where a test needs it in store rather than its
        /// screen's save; gives its id.
        /// </summary>
        public static Guid Save(string[] route, object record)
        {
            ResponseProxy saved = APIHelper<ResponseProxy>.PostJsonAsync(route, record, SourceIdenfifier.App);
            Assert.True(saved.Status);
            return Guid.Parse(saved.Data.ToString());
        }

        /// <summary>
        /// Makes one of the program's internal view models as its screen makes it.
        /// </summary>
        public static object Open(string viewModel, object context = null)
        {
            Type type = typeof(CommonResource).Assembly.GetType(viewModel, true);
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { context }, null);
        }

        /// <summary>
        /// A property of one of those view models.
        /// </summary>
        public static T Get<T>(object model, string property)
        {
            return (T)model.GetType().GetProperty(property).GetValue(model);
        }

        public void Dispose()
        {
            if (!server.HasExited)
            {
                server.Kill();
            }
            server.Dispose();
        }
    }

    [CollectionDefinition("PortalApi")]
    public class PortalApiCollection : ICollectionFixture<PortalApiFixture>
    {
    }
}
