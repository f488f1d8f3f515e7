using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using garbeRex.Shared.Models;
using Newtonsoft.Json;
using StandInPhone;
using Xunit;
using Xunit.Abstractions;

// The app shares Xamarin.Forms' static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace garbeRex.Thyroid.Tests
{
    /// <summary>
    /// The stand-in back end, started as its own process on a free loopback port with the given
    /// settings.
    /// </summary>
    public sealed class BackEnd : IDisposable
    {
        private readonly Process _process;

        public BackEnd(params (string Name, string Value)[] settings)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = $"http://127.0.0.1:{port}/";

            var dll = Directory.GetFiles(Path.Combine(RepositoryRoot, "stubs", "ApiServer", "bin"), "ApiServer.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();
            var start = new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url}") { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var (name, value) in settings)
            {
                start.Environment[name] = value;
            }
            _process = Process.Start(start);
            _process.OutputDataReceived += (s, e) => Output.Enqueue(e.Data);
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            using var client = new HttpClient();
            for (var tries = 0; ; tries++)
            {
                try
                {
                    client.GetAsync(Url + "api/ThyroidOptions/en-US").GetAwaiter().GetResult();
                    return;
                }
                catch (HttpRequestException) when (tries < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public string Url { get; }

        /// <summary>The lines the back end has logged.</summary>
        public ConcurrentQueue<string> Output { get; } = new ConcurrentQueue<string>();

        /// <summary>Waits a little for a line the back end logs as it answers.</summary>
        public bool Logged(string text) => SpinWait.SpinUntil(() => Output.Any(line => line != null && line.Contains(text)), 5000);

        /// <summary>
        /// A new token for the back end's default user (demo/demo), as the login page gets it.
        /// </summary>
        public Token NewToken()
        {
            using var client = new HttpClient();
            var password = Convert.ToBase64String(SHA512.HashData(Encoding.UTF8.GetBytes("demo")));
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["grant_type"] = "password", ["username"] = "demo", ["password"] = password });
            var json = client.PostAsync(Url + "Token", form).GetAwaiter().GetResult().Content.ReadAsStringAsync().GetAwaiter().GetResult();
            return JsonConvert.DeserializeObject<Token>(json);
        }

        public static string RepositoryRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                {
                    dir = dir.Parent;
                }
                return dir.FullName;
            }
        }

        public void Dispose()
        {
            _process.Kill(true);
            _process.WaitForExit();
        }
    }

    public static class TestApp
    {
        private static readonly HashSet<string> s_dataDirectories = new HashSet<string>();

        // The data folders the tests made are deleted when the test run ends.
        static TestApp() => AppDomain.CurrentDomain.ProcessExit += (s, e) =>
        {
            foreach (var dataDirectory in s_dataDirectories.Where(Directory.Exists))
            {
                Directory.Delete(dataDirectory, true);
            }
        };

        /// <summary>
        /// Starts the app on the stand-in phone against the back end, on a new empty data folder
        /// unless one is given (a restart keeps its folder).
        /// </summary>
        public static Phone Start(ITestOutputHelper output, BackEnd backEnd, string dataDirectory = null)
        {
            dataDirectory ??= Directory.CreateTempSubdirectory("garbeRex-test-").FullName;
            s_dataDirectories.Add(dataDirectory);
            Environment.SetEnvironmentVariable("GARBEREX_DATA_DIR", dataDirectory);
            Environment.SetEnvironmentVariable("GARBEREX_API_URL", backEnd.Url);
            var phone = new Phone(new OutputWriter(output));
            phone.Start();
            return phone;
        }

        public static string PageName(this Phone phone) => phone.CurrentPage.GetType().Name;

        private sealed class OutputWriter : StringWriter
        {
            private readonly ITestOutputHelper _output;

            public OutputWriter(ITestOutputHelper output) => _output = output;

            public override void WriteLine(string value)
            {
                try
                {
                    _output.WriteLine(value ?? "");
                }
                catch (InvalidOperationException)
                {
                    // Written after the test ended.
                }
            }
        }
    }
}
