/*
 * A test browser that works against the running site over HTTP, plus helpers for the tests. It
 * keeps a single cookie jar, remembers the last response and its decoded HTML, and posts that
 * page's form back by rebuilding its fields with regular expressions, as a browser does on a
 * WebForms postback. Post, Input, Style and Location all read the last page, so a Get or LogOn
 * must come first. Encrypt runs the site's own Login.js under node, and Query reads the PostgreSQL
 * database directly. The assembly attribute makes the tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace NetNet.Tests
{
    /// <summary>
    /// A browser on the running site: one cookie jar, the last page, and its form posted back as a browser posts it.
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// User agents that the site is expected to recognise as a phone and as a tablet.
        /// </summary>
        public const string Phone = "Mozilla/5.0 (iPhone; CPU iPhone OS 17_0 like Mac OS X) Mobile/15E148 Safari/604.1";
        public const string Tablet = "Mozilla/5.0 (iPad; CPU OS 17_0 like Mac OS X) Safari/604.1";
        /// <summary>
        /// NETNET_URL overrides the site's base address.
        /// </summary>
        public static readonly string Url = Environment.GetEnvironmentVariable("NETNET_URL") ?? "http://127.0.0.1:8085";
        /// <summary>
        /// Set during type initialisation, so a failing search for the web root makes every use of
        /// Browser fail.
        /// </summary>
        public static readonly string WebRoot = FindWebRoot();
        public const string LoginPage = "/Login/LoginDefault.aspx";

        /// <summary>
        /// The handler uses this container, so cookies that responses set are sent with later
        /// requests and can be read through Cookie.
        /// </summary>
        public readonly CookieContainer Cookies = new CookieContainer();
        private readonly HttpClient client;
        /// <summary>
        /// Null until the first request, so Post and Location throw if they are called before any
        /// Get.
        /// </summary>
        public HttpResponseMessage Response;
        public string Html = "";

        static Browser()
        {
            // Without this provider, .NET cannot give windows-1252 or other code pages, and Read
            // would throw for pages that use them.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public Browser(string userAgent = "Mozilla/5.0 (X11; Linux x86_64) Firefox/128.0")
        {
            // Redirects are not followed, so the 302 itself becomes the last response and Location
            // can report its target.
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false, UseCookies = true });
            client.DefaultRequestHeaders.UserAgent.ParseAdd(userAgent);
        }

        public string Get(string pathAndQuery = LoginPage)
        {
            // .Result blocks until the response has arrived.
            return Read(client.GetAsync(Url + pathAndQuery).Result);
        }

        /// <summary>
        /// Posts the last page's form: its fields as they stand, changed by <paramref name="set"/> (null removes one),
        /// with the button pressed, or with __EVENTTARGET for an auto-postback control.
        /// </summary>
        public string Post(Dictionary<string, string> set = null, string button = null, string eventTarget = null)
        {
            // Starts from the fields of the last page, so hidden state such as the WebForms view
            // state goes back unchanged.
            Dictionary<string, string> fields = Fields();
            foreach (KeyValuePair<string, string> pair in set ?? new Dictionary<string, string>())
            {
                if (pair.Value == null) fields.Remove(pair.Key); else fields[pair.Key] = pair.Value;
            }
            // Fields leaves out submit buttons, so the pressed one is added here with its own
            // value. A button that is not on the page is still sent, with an empty value.
            if (button != null) fields[button] = Attribute(Input(button), "value");
            if (eventTarget != null) fields["__EVENTTARGET"] = eventTarget;
            // The action is HTML-decoded (&amp; becomes &) and resolved against the last request's
            // address, so a relative action posts to the same folder.
            string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            Uri target = new Uri(Response.RequestMessage.RequestUri, action);
            return Read(client.PostAsync(target, new FormUrlEncodedContent(fields)).Result);
        }

        /// <summary>
        /// Logs on from a fresh login page with the password typed as the desktop browser's script posts it.
        /// </summary>
        public string LogOn(string userId, Dictionary<string, string> more = null)
        {
            Get();
            // Defaults for a normal desktop logon; entries in more replace them, for example a
            // wrong txtPassword.
            Dictionary<string, string> set = new Dictionary<string, string> { ["txtGroupID"] = "NN01", ["txtClientID"] = userId, ["txtPassword"] = Encrypt("Pass@123"), ["hidEncryptPwd"] = "Encrypted" };
            foreach (KeyValuePair<string, string> pair in more ?? new Dictionary<string, string>()) set[pair.Key] = pair.Value;
            return Post(set, "btnLogon");
        }

        /// <summary>
        /// The opening tag of the element with that id.
        /// </summary>
        public string Input(string id)
        {
            // The first tag of any element with that id, or "" when there is none.
            return Regex.Match(Html, "<[a-z]+[^>]*\\bid=\"" + id + "\"[^>]*>").Value;
        }

        public string Style(string id)
        {
            return Attribute(Input(id), "style");
        }

        public static string Attribute(string tag, string name)
        {
            // The first quoted occurrence of the attribute, HTML-decoded; a missing attribute and
            // an empty one both give "".
            return WebUtility.HtmlDecode(Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"").Groups[1].Value);
        }

        public string Location
        {
            // OriginalString keeps a relative location exactly as the server sent it.
            get { return Response.Headers.Location == null ? "" : Response.Headers.Location.OriginalString; }
        }

        public string Cookie(string name)
        {
            // Cookies are looked up for the base Url, which is where the pages were requested.
            Cookie cookie = Cookies.GetCookies(new Uri(Url))[name];
            return cookie == null ? null : cookie.Value;
        }

        private string Read(HttpResponseMessage response)
        {
            Response = response;
            byte[] body = response.Content.ReadAsByteArrayAsync().Result;
            string charset = response.Content.Headers.ContentType == null ? null : response.Content.Headers.ContentType.CharSet;
            // Only the first 1024 bytes are searched, read as ASCII, which is enough to find a
            // meta charset name whatever the page's encoding.
            Match declared = Regex.Match(Encoding.ASCII.GetString(body, 0, Math.Min(body.Length, 1024)), "<meta[^>]*charset=\"?([\\w-]+)", RegexOptions.IgnoreCase);
            // As a browser reads it: by the charset the response or the page declares, windows-1252 when none.
            Html = Encoding.GetEncoding(charset ?? (declared.Success ? declared.Groups[1].Value : "windows-1252")).GetString(body);
            return Html;
        }

        private Dictionary<string, string> Fields()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
            {
                string tag = input.Value, name = Attribute(tag, "name"), type = Attribute(tag, "type");
                // Nameless inputs and buttons are left out, as are inputs whose disabled attribute
                // has a non-empty quoted value.
                if (name == "" || type == "submit" || type == "button" || Attribute(tag, "disabled") != "") continue;
                // Unticked checkboxes and radios are not sent. The test is a plain text search for
                // "checked" anywhere in the tag.
                if ((type == "checkbox" || type == "radio") && !tag.Contains("checked")) continue;
                // A ticked checkbox without a value posts "on", as browsers do.
                fields[name] = type == "checkbox" && Attribute(tag, "value") == "" ? "on" : Attribute(tag, "value");
            }
            // Singleline lets a select span several lines. The selected option is sent, or the
            // first option when none is selected; the pattern needs "selected" to come before
            // value inside the option tag.
            foreach (Match select in Regex.Matches(Html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                Match option = Regex.Match(select.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"");
                if (!option.Success) option = Regex.Match(select.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                fields[select.Groups[1].Value] = option.Groups[1].Value;
            }
            return fields;
        }

        /// <summary>
        /// The password as JS/Login.js encrypts it in the browser, run by node.
        /// </summary>
        public static string Encrypt(string password)
        {
            // node evaluates Login.js and writes EncryptPassword's result with no trailing
            // newline; node must be on the PATH. Whatever it prints is returned as it is, "" if it
            // prints nothing.
            ProcessStartInfo start = new ProcessStartInfo("node", new[] { "-e", "eval(require('fs').readFileSync(process.argv[1],'utf8'));process.stdout.write(EncryptPassword(process.argv[2]))", Path.Combine(WebRoot, "JS", "Login.js"), password });
            start.RedirectStandardOutput = true;
            using (Process node = Process.Start(start))
            {
                string output = node.StandardOutput.ReadToEnd();
                node.WaitForExit();
                return output;
            }
        }

        public static List<object[]> Query(string sql, params object[] values)
        {
            // NETNET_DB overrides the connection string.
            using (NpgsqlConnection connection = new NpgsqlConnection(Environment.GetEnvironmentVariable("NETNET_DB") ?? "Host=127.0.0.1;Port=5432;Database=webadmin;Username=netnet;Password=netnet"))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
                {
                    // Values bind as @p0, @p1 and so on in their order.
                    for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i]);
                    List<object[]> rows = new List<object[]>();
                    using (NpgsqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            object[] row = new object[reader.FieldCount];
                            // Each row is copied whole, with a database NULL coming back as
                            // DBNull.
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                    }
                    return rows;
                }
            }
        }

        private static string FindWebRoot()
        {
            DirectoryInfo directory = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(directory.FullName, "netnet.sh"))) directory = directory.Parent;
            return Path.Combine(directory.FullName, "src", "dev_existingapp_migration", "ValidationToken");
        }
    }
}
