/*
 * Starts the site once per xUnit collection and waits until the start script prints a "served at"
 * line, then kills the script and everything it launched when the collection ends. Database
 * helpers run parameterized SQL against the "common" connection string read from web.config. Other
 * helpers seed company and exam rows, and decrypt the encrypted value in a redirect URL using the
 * EncryptionKey from that same file. Browser fetches the page and posts it back like a browser
 * would, keeping cookies and replaying view state and dropdown values.
 */
using System.Data.SqlClient;
using System.Diagnostics;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

// Starts the site as start.sh does (stand-in, fastcgi-mono-server4, nginx) for all tests, and stops it after them.
public class Site : IDisposable
{
    /// <summary>
    /// Static fields initialise in textual order, so Root must stay above Config, which needs it to
    /// find web.config.
    /// </summary>
    public static readonly string Root = FindRoot();
    public const string Url = "http://127.0.0.1:8080/CompanyAccount.aspx";
    static readonly XDocument Config = XDocument.Load(Path.Combine(Root, "src", "web.config"));
    public static readonly string ConnectionString = Config.Descendants("add").First(a => (string)a.Attribute("name") == "common").Attribute("connectionString").Value;
    readonly Process start;

    public Site()
    {
        // Output is redirected so the readiness line can be watched and the output reported if
        // startup fails.
        start = Process.Start(new ProcessStartInfo("bash", Path.Combine(Root, "start.sh")) { RedirectStandardOutput = true, RedirectStandardError = true });
        var output = new StringBuilder();
        var task = Task.Run(() =>
        {
            string line;
            while ((line = start.StandardOutput.ReadLine()) != null && !line.Contains("served at")) output.AppendLine(line);
            // Null means the output ended without the readiness line, so startup counts as failed.
            return line != null;
        });
        if (!task.Wait(TimeSpan.FromMinutes(4)) || !task.Result)
            throw new Exception("start.sh did not serve the site:\n" + output + start.StandardError.ReadToEnd());
    }

    /// <summary>
    /// Killing the whole tree also stops the servers the script started, not just bash.
    /// </summary>
    public void Dispose() => start.Kill(entireProcessTree: true);

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "start.sh"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    public static int Sql(string sql, params object[] values) => Run(sql, values, cmd => cmd.ExecuteNonQuery());

    public static object Scalar(string sql, params object[] values) => Run(sql, values, cmd => cmd.ExecuteScalar());

    static T Run<T>(string sql, object[] values, Func<SqlCommand, T> run)
    {
        using var con = new SqlConnection(ConnectionString);
        con.Open();
        var cmd = new SqlCommand(sql, con);
        // Values bind by position, so Sql("... @p0, @p1", id, name) sets @p0 to id and @p1 to
        // name.
        for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
        return run(cmd);
    }

    // A company with its login row, as the portal's registration leaves it.
    public static string Company(string name, string logo = "No Logo Uploaded", string paymentDate = "No Payment",
        string payable = "1", string activated = "1", int days = 365, string examPayable = "0")
    {
        // "C" plus 8 hex characters gives a 9-character ID, shared by the login row and the
        // company row.
        string id = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Sql("insert into JobLogInC (ID, Activated, PayableUser, ExamPayableUser, TotalDayForActivarion) values (@p0, @p1, @p2, @p3, @p4)", id, activated, payable, examPayable, days);
        Sql("insert into JobMasterC (ID, comName, comEmail, CompanyLogo, PaymentDate) values (@p0, @p1, @p2, @p3, @p4)", id, name, "hr@example.com", logo, paymentDate);
        return id;
    }

    public static string Exam(string company, string status, int length = 6)
    {
        // Length counts the "E", so the default 6 gives "E" plus 5 hex characters, and JobID
        // becomes "J" plus that ID. Length must be at most 33, the full string's size.
        string id = ("E" + Guid.NewGuid().ToString("N")).Substring(0, length);
        Sql("insert into JobExamDetails (ExamID, ComUid, JobID, ExamDate, ExamRequestUser, ApplicabilityStatus) values (@p0, @p1, @p2, @p3, @p4, '1')",
            id, company, "J" + id, new DateTime(2026, 12, 24, 9, 0, 0), status);
        return id;
    }

    public static string Decrypt(string location)
    {
        // The 20 added to IndexOf skips the marker itself. The first 16 decoded bytes are the IV
        // and the rest is ciphertext.
        byte[] data = Convert.FromHexString(location.Substring(location.IndexOf("SXDWScb_7sqsXw_cvbD=") + 20));
        using Aes aes = Aes.Create();
        aes.Key = Convert.FromBase64String(Config.Descendants("add").First(a => (string)a.Attribute("key") == "EncryptionKey").Attribute("value").Value);
        return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
    }
}

/// <summary>
/// Test classes in the "site" collection share one Site, which is created before their first test
/// and disposed after their last.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

// A browser on the page: keeps the session cookie and posts back the form's hidden fields and selected options.
public class Browser
{
    /// <summary>
    /// Redirects are not followed, so tests can read a 302's Location. The cookie container keeps
    /// the session.
    /// </summary>
    readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });
    /// <summary>
    /// Set by Open and reused by PostBack, so Open must be called first.
    /// </summary>
    string url;
    public HttpResponseMessage Response;
    public string Body;
    public string Location => Response.Headers.Location?.ToString();

    public Browser Open(string company)
    {
        url = Site.Url + (company == null ? "" : "?a=" + company);
        return Send(http.GetAsync(url));
    }

    public Browser PostBack(string target, params (string name, string value)[] fields)
    {
        var form = new Dictionary<string, string> { ["__EVENTTARGET"] = target, ["__EVENTARGUMENT"] = "" };
        // Only the __VIEWSTATE* and __EVENTVALIDATION hidden inputs are copied, HTML-decoded.
        foreach (Match m in Regex.Matches(Body, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
            if (m.Groups[1].Value.StartsWith("__VIEWSTATE") || m.Groups[1].Value == "__EVENTVALIDATION") form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        foreach (Match m in Regex.Matches(Body, "<select name=\"(\\w+)\"[\\s\\S]*?</select>"))
        {
            var chosen = Regex.Match(m.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            // A dropdown with no selected option posts its first option, as a browser does.
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(chosen.Success ? chosen.Groups[1].Value : Regex.Match(m.Value, "<option value=\"([^\"]*)\"").Groups[1].Value);
        }
        // Caller fields go in last, so they override anything gathered from the page.
        foreach (var (name, value) in fields) form[name] = value;
        return Send(http.PostAsync(url, new FormUrlEncodedContent(form)));
    }

    /// <summary>
    /// Acts like an auto-postback dropdown: the list is both the event target and the changed
    /// field.
    /// </summary>
    public Browser Select(string list, string value) => PostBack(list, (list, value));

    Browser Send(Task<HttpResponseMessage> request)
    {
        Response = request.Result;
        Body = Response.Content.ReadAsStringAsync().Result;
        // Only 200 and 302 pass. Any other status fails the test with the body as its message.
        Assert.True(Response.StatusCode == HttpStatusCode.OK || Response.StatusCode == HttpStatusCode.Found, Body);
        return this;
    }

    public string Options(string list) => Regex.Match(Body, "<select name=\"" + list + "\"[\\s\\S]*?</select>").Value;
}
