/*
 * Starts the program by running its start.sh, with HTTP and FastCGI ports picked free on loopback
 * and a new temporary data directory, then polls the login page until it answers 200, failing with
 * the captured output if the process exits or four minutes pass. Tests get clients with their own
 * cookies that never follow redirects, sign in through the login form, send forms, parse JSON
 * answers and run SQL on the program's SQLite files through sqlite3. The collection definition
 * shares one instance, and so one program and database, across every class in the "App"
 * collection; Dispose sends SIGTERM and deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AlvoFen.Tests
{
    /// <summary>
    /// The program started by its own start script on free ports, over a fresh database made from the schema.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        /// <summary>
        /// The bash process running start.sh; Dispose signals it through its id.
        /// </summary>
        private readonly Process _process;
        /// <summary>
        /// Every line the program writes to stdout or stderr, appended from reader threads under a
        /// lock on the builder itself, and shown when startup fails.
        /// </summary>
        private readonly StringBuilder _output = new StringBuilder();

        /// <summary>
        /// Loopback address with the HTTP port; every client from Anonymous is based on it.
        /// </summary>
        public string BaseUrl { get; }
        /// <summary>
        /// Per-fixture directory handed to the program as DATA; Sql opens "&lt;name&gt;.db" files
        /// in it, and Dispose deletes it recursively.
        /// </summary>
        public string Data { get; }

        public AppFixture()
        {
            // Walks up from the test output directory to the first ancestor holding start.sh; the
            // trailing slash is trimmed first because GetDirectoryName of "/a/b/" gives "/a/b",
            // which would not move up, and if no ancestor has the script the walk ends in an
            // exception.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start.sh"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            // A GUID in "N" form has no hyphens, and it keeps two runs on one machine from sharing
            // data.
            Data = Path.Combine(Path.GetTempPath(), "alvofen-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Data);
            // The HTTP port is kept for BaseUrl; the FastCGI port below is only passed on.
            var port = FreePort();
            var info = new ProcessStartInfo("bash", "\"" + Path.Combine(root, "start.sh") + "\"")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            };
            // These variables are the only way start.sh learns its ports and where to keep its
            // data and run files.
            info.EnvironmentVariables["PORT"] = port.ToString();
            info.EnvironmentVariables["FCGI_PORT"] = FreePort().ToString();
            info.EnvironmentVariables["DATA"] = Data;
            info.EnvironmentVariables["RUN"] = Path.Combine(Data, "run");
            _process = Process.Start(info);
            // Handlers are attached before reading begins so no early line is lost.
            _process.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.ErrorDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            // Reading both streams continuously keeps the redirected pipes from filling and
            // stalling the program.
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            BaseUrl = "http://127.0.0.1:" + port;
            // The whole wait is bounded by four minutes, while a single request may hang for up to
            // two.
            var deadline = DateTime.Now.AddMinutes(4);
            using (var client = new HttpClient { Timeout = TimeSpan.FromMinutes(2) })
                while (true)
                {
                    // Blocking on .Result wraps refused connections and request timeouts in
                    // AggregateException, swallowed below so polling goes on while the server is
                    // not yet listening; any status other than 200 also keeps it polling.
                    try
                    {
                        if (client.GetAsync(BaseUrl + "/Account/Login").Result.StatusCode == HttpStatusCode.OK) break;
                    }
                    catch (AggregateException)
                    {
                    }
                    // A dead process ends the wait at once instead of after four minutes.
                    if (_process.HasExited || DateTime.Now > deadline)
                        throw new InvalidOperationException("the program did not start:\n" + _output);
                    Thread.Sleep(1000);
                }
        }

        /// <summary>
        /// Binding port 0 makes the system pick an unused loopback port, which is read back and
        /// released so the program can bind it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>A client signed in through the sign-in stand-in.</summary>
        public HttpClient SignIn(string user = "admin", string password = "admin")
        {
            // The login post sets the session cookie in this client's own container, so only this
            // client is signed in.
            var client = Anonymous();
            var response = client.PostAsync("/Account/Login", Form(("UserName", user), ("Password", password))).Result;
            // A successful sign-in answers with a redirect; it stays visible because the client
            // does not follow redirects.
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            return client;
        }

        public HttpClient Anonymous()
        {
            // No automatic redirects, so tests can assert 302 answers and their Location header.
            var handler = new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false };
            return new HttpClient(handler) { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromMinutes(2) };
        }

        public static FormUrlEncodedContent Form(params (string, string)[] fields)
        {
            // A list rather than a dictionary keeps duplicate keys and their order, so repeated
            // fields such as several "meals" are all sent.
            var list = new List<KeyValuePair<string, string>>();
            foreach (var (key, value) in fields) list.Add(new KeyValuePair<string, string>(key, value));
            return new FormUrlEncodedContent(list);
        }

        public static async Task<JToken> Json(HttpResponseMessage response)
        {
            // The body is read before the status check so a failing assert shows what the server
            // answered.
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, text);
            return JToken.Parse(text);
        }

        /// <summary>Posts a form and reads the JSON it answers.</summary>
        public static async Task<JToken> Post(HttpClient client, string url, params (string, string)[] fields)
        {
            return await Json(await client.PostAsync(url, Form(fields)));
        }

        /// <summary>A page's form posted to the action with the page's anti-forgery token.</summary>
        public static async Task<HttpResponseMessage> Submit(HttpClient client, string page, string action, params (string, string)[] fields)
        {
            // Reads the hidden token from the page fetched by the same client, so any cookie the
            // page sets goes with the post; the pattern needs name, type and value in exactly that
            // order.
            var token = Regex.Match(await client.GetStringAsync(page), "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            // The token is appended after the caller's fields.
            return await client.PostAsync(action, Form(fields.Concat(new[] { ("__RequestVerificationToken", token) }).ToArray()));
        }

        /// <summary>Runs SQL with sqlite3 on one of the program's databases (db, log, negahdasht) and returns its output.</summary>
        public string Sql(string sql, string database = "db")
        {
            // ".timeout 10000" makes sqlite3 wait up to 10 seconds for locks held by the running
            // program instead of failing at once.
            var info = new ProcessStartInfo("sqlite3", "-cmd \".timeout 10000\" \"" + Path.Combine(Data, database + ".db") + "\"")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            using (var process = Process.Start(info))
            {
                // Closing stdin ends the input, so sqlite3 runs the statements and exits.
                process.StandardInput.Write(sql);
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEnd();
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                // A nonzero exit fails the test with sqlite3's error text.
                Assert.True(process.ExitCode == 0, error);
                // sqlite3's default list output gives columns joined by "|" and rows by newlines,
                // which is the form the tests compare against.
                return output.Trim();
            }
        }

        public void Dispose()
        {
            // kill -TERM lets the script stop the program itself; Process.Start may return null,
            // hence the null-conditional call.
            Process.Start("kill", "-TERM " + _process.Id)?.WaitForExit();
            // Waits at most 20 seconds, then deletes the data directory whether or not the program
            // has stopped.
            _process.WaitForExit(20000);
            Directory.Delete(Data, true);
        }
    }

    /// <summary>
    /// xUnit builds one AppFixture for all classes marked [Collection("App")] and runs their tests
    /// one at a time, so the seeds of different classes use separate Id ranges in the one database.
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
