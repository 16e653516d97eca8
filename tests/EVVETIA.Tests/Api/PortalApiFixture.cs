using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Windows;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using Xunit;

namespace EVVETIA.Tests.Api
{
    /// <summary>
    /// Starts the web API stand-in (stubs/PortalApi, built with the solution) on the address the
    /// tests' App.config names, and the application whose properties hold the signed-in user.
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
        /// Stores the signed-in user as sign-in does.
        /// </summary>
        public static void SignIn(LogonModel user)
        {
            Application.Current.Properties["UserSetting"] = new UserSetting { CurrentUser = user, PracticeID = user.PracticeID, DateFormat = "dd/MM/yyyy" };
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
