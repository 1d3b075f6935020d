using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>
    /// Starts the stand-in server (stubs/DmsWebApi, built by the project reference) on a free loopback port with a
    /// fresh data folder, so the server starts from its seed, and points the client at it as Program does.
    /// </summary>
    [SetUpFixture]
    public class ServerFixture
    {
        /// <summary>
        /// One server serves every fixture in this namespace; it is started once here and killed at
        /// the end.
        /// </summary>
        private static Process server;

        /// <summary>The server's data folder (outbox.txt holds the second-factor keys).</summary>
        public static string DataFolder { get; private set; }

        [OneTimeSetUp]
        public void StartServer()
        {
            // Mono's file dialogs start in the desktop folder (when no earlier folder is remembered) and refuse every name while it is missing
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            string root = TestContext.CurrentContext.TestDirectory;
            // Walks up from the test output folder to the folder holding the solution file. The
            // stub's build output is found relative to that folder.
            while (!File.Exists(Path.Combine(root, "DrawingManagementParking.slnx")))
            {
                root = Path.GetDirectoryName(root);
            }
            // Uses the same build configuration as this test assembly, so the path matches the
            // stub built by the project reference.
            string config = typeof(ServerFixture).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>().Configuration;
            string dll = Path.Combine(root, "stubs", "DmsWebApi", "bin", config, "net10.0", "DmsWebApi.dll");

            // Port 0 makes the OS choose a free loopback port. The listener is stopped so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            DataFolder = Path.Combine(Path.GetTempPath(), "dmp-server-" + Path.GetRandomFileName());
            Directory.CreateDirectory(DataFolder);
            server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {port} \"{DataFolder}\" dms")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // Standard output is read and discarded so the child process is never blocked by a
            // full pipe.
            server.OutputDataReceived += (s, e) => { };
            server.ErrorDataReceived += (s, e) => { if (e.Data != null) TestContext.Progress.WriteLine("server: " + e.Data); };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();

            // as Program.Main / InitializeApplicationAsync set them
            SystemVariable.APIUrl = $"http://127.0.0.1:{port}/dms";
            CustomWebAPI.Login = WebAPIDefine.API_CUSTOM_01;
            SystemVariable.PrivateDataFileFolder = DataFolder;

            using (var client = new HttpClient())
            {
                // Up to 100 tries, 200 ms apart, is about 20 seconds. The loop stops early if the
                // server process has already exited.
                for (int i = 0; i < 100 && !server.HasExited; i++)
                {
                    try
                    {
                        var body = new StringContent("{\"PgId\":\"Tests\",\"ProcId\":\"\",\"Params\":{}}", Encoding.UTF8, "application/json");
                        // While the server is still starting, the connection fails and .Result
                        // throws an AggregateException, which is caught and retried.
                        if (client.PostAsync(SystemVariable.APIUrl + "/api/API_COMMON_03", body).Result.IsSuccessStatusCode) return;
                    }
                    catch (AggregateException)
                    {
                    }
                    Thread.Sleep(200);
                }
            }
            Assert.Fail("the stand-in server does not answer: " + dll);
        }

        [OneTimeTearDown]
        public void StopServer()
        {
            // Waits up to 5 s after Kill so the process has let go of the data folder before it is
            // deleted.
            if (!server.HasExited)
            {
                server.Kill();
                server.WaitForExit(5000);
            }
            Directory.Delete(DataFolder, true);
        }
    }
}
