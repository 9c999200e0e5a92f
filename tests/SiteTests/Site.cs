/*
 * Launches the site's start script in a new process group against a fresh temporary SQLite file,
 * and polls the address until it answers 200. It then shares that one running site with every test
 * class in the "site" collection through xUnit's collection fixture. Tests read and write the
 * database directly through Sql and Scalar, which open a new connection on the same file for each
 * call. Browser drives ASP.NET WebForms pages over HTTP with its own cookie container, replaying a
 * form's fields on each post, and Read turns every response into a Page holding the parsed
 * AngleSharp document. Dispose kills the whole process group and deletes the database file.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;
using Microsoft.Data.Sqlite;
using Xunit;

namespace SiteTests;

/// <summary>Starts the site as start.sh does, on a fresh database, for all the tests.</summary>
public sealed class Site : IDisposable
{
    /// <summary>
    /// The readiness poll and every Browser's BaseAddress both use this address, so the site has to
    /// listen on it.
    /// </summary>
    public const string Address = "http://127.0.0.1:8080/";
    /// <summary>
    /// Resolved once, when the class is first used; it becomes the working directory for start.sh.
    /// </summary>
    public static readonly string Root = FindRoot();
    /// <summary>
    /// The GUID in "N" format is 32 hex digits with no dashes, so each fixture instance gets its
    /// own file in the temp directory.
    /// </summary>
    public readonly string DbFile = Path.Combine(Path.GetTempPath(), "miritra-" + Guid.NewGuid().ToString("N") + ".db");
    /// <summary>
    /// Started through setsid, so this process leads a new process group and its id doubles as the
    /// group id that Dispose signals.
    /// </summary>
    readonly Process process;

    /// <summary>
    /// Blocks until the site answers, so no test in the collection runs before the server is up.
    /// </summary>
    public Site()
    {
        // setsid puts start.sh and everything it spawns into one group, which lets Dispose stop
        // them together.
        var start = new ProcessStartInfo("setsid", "bash start.sh") { WorkingDirectory = Root };
        // The site gets the database path through the DB_FILE environment variable.
        start.Environment["DB_FILE"] = DbFile;
        process = Process.Start(start);
        // Each request may take up to 60 seconds, while the overall wait is bounded by the
        // three-minute deadline below.
        using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        // Polls every 500 ms; the loop exits only through the break on 200 or an exception.
        for (var until = DateTime.Now.AddMinutes(3); ; Thread.Sleep(500))
        {
            // .Result blocks on the request; any status other than 200 falls through to the
            // deadline check.
            try { if (http.GetAsync(Address).Result.StatusCode == HttpStatusCode.OK) break; }
            catch (Exception) when (DateTime.Now < until) { }
            // Covers the case where the site answers, but never with 200, past the deadline.
            if (DateTime.Now > until) throw new TimeoutException("the site did not start");
        }
    }

    /// <summary>Runs SQL straight on the database file, for rows that no page makes.</summary>
    public void Sql(string sql, params (string, object)[] values)
    {
        // Each call opens and closes its own connection, so nothing stays open between test steps.
        // Values are bound as named parameters, so text in them is never parsed as SQL.
        using var con = new SqliteConnection("Data Source=" + DbFile);
        con.Open();
        var cmd = new SqliteCommand(sql, con);
        // Each name must match its placeholder exactly, including the @, e.g. ("@n", "Class Reg").
        foreach (var (name, value) in values) cmd.Parameters.AddWithValue(name, value);
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Returns the first column of the first row as SQLite gives it: integers come back as long,
    /// hence the casts in tests, and text comes back as string.
    /// </summary>
    public object Scalar(string sql)
    {
        using var con = new SqliteConnection("Data Source=" + DbFile);
        con.Open();
        return new SqliteCommand(sql, con).ExecuteScalar();
    }

    public void Dispose()
    {
        // The negative pid makes kill signal the whole group, so the script's children stop too;
        // the "--" keeps "-PID" from being read as an option.
        Process.Start("kill", "-- -" + process.Id).WaitForExit();
        // Waits up to 10 s for the launched process to exit before the database file is removed.
        process.WaitForExit(10000);
        File.Delete(DbFile);
    }

    /// <summary>
    /// Walks up from the test binary's folder until a folder containing start.sh is found. At the
    /// filesystem root GetDirectoryName returns null, and Path.Combine then throws.
    /// </summary>
    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "start.sh"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }
}

/// <summary>
/// Test classes marked [Collection("site")] share one Site instance and run one after another, not
/// in parallel.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>A page as the browser got it.</summary>
public record Page(Uri Url, string Html, IDocument Doc)
{
    public string Text => Doc.Body.TextContent;
    /// <summary>
    /// Matches by id suffix because WebForms prefixes control ids, so "lblstudentid" finds
    /// "x_y_lblstudentid". The first match in document order wins. Inputs yield their value
    /// attribute; labels and spans, which have none, yield their text. An empty value attribute
    /// yields "" rather than the text.
    /// </summary>
    public string Value(string id) => Doc.QuerySelector($"[id$='{id}']")?.GetAttribute("value") ?? Doc.QuerySelector($"[id$='{id}']")?.TextContent;
}

/// <summary>Gets pages and posts their forms back with their hidden fields, keeping cookies.</summary>
public class Browser
{
    /// <summary>
    /// One container per Browser, so a login cookie carries across that browser's requests but not
    /// to other Browser instances.
    /// </summary>
    public readonly CookieContainer Cookies = new();
    readonly HttpClient http;

    /// <summary>
    /// Relative paths resolve against Site.Address. The handler follows redirects by default, so a
    /// returned Page holds the final URL.
    /// </summary>
    public Browser() => http = new(new HttpClientHandler { CookieContainer = Cookies }) { BaseAddress = new Uri(Site.Address) };

    public Page Get(string path) => Read(http.GetAsync(path).Result);

    /// <summary>
    /// Posts the page's form. Field keys, the button and the event target may be given by control id:
    /// they match the end of a form name. The target is a __doPostBack target (AutoPostBack, links, grids).
    /// </summary>
    public Page Post(Page page, Dictionary<string, string> fields = null, string button = null,
        string target = null, string argument = "", Dictionary<string, (string, byte[])> files = null)
    {
        // Only the first form on the page is posted.
        var form = page.Doc.Forms[0];
        var values = new List<KeyValuePair<string, string>>();
        // Builds the body the way a browser would, starting from every named field's current
        // value.
        foreach (var e in form.QuerySelectorAll("input[name], select[name], textarea[name]"))
        {
            var type = e.GetAttribute("type")?.ToLower();
            // Buttons and file inputs are skipped, because a browser sends only the clicked button
            // and files go separately. Unchecked checkboxes and radios are left out.
            if (type is "submit" or "button" or "image" or "file" || (type is "checkbox" or "radio" && !e.HasAttribute("checked")))
                continue;
            // A select sends its selected option, or its first option when none is marked; a
            // textarea sends its text content.
            var value = e.LocalName == "select" ? (e.QuerySelector("option[selected]") ?? e.QuerySelector("option"))?.GetAttribute("value")
                : e.LocalName == "textarea" ? e.TextContent : e.GetAttribute("value");
            // A checked checkbox without a value attribute sends "on"; other fields without a
            // value send "".
            values.Add(new(e.GetAttribute("name"), value ?? (type == "checkbox" ? "on" : "")));
        }
        // Resolves a control id to the full field name: an exact match or a name ending in "$" +
        // id, first in document order, e.g. "txtSearch" matches "a$b$txtSearch". Throws when
        // nothing matches.
        string Name(string id) => form.QuerySelectorAll("[name]").Select(e => e.GetAttribute("name"))
            .FirstOrDefault(n => n == id || n.EndsWith("$" + id)) ?? throw new ArgumentException("no field " + id);
        // Replaces every entry with this key, so a field is never sent twice.
        void Set(string name, string value) { values.RemoveAll(v => v.Key == name); values.Add(new(name, value)); }
        foreach (var (id, value) in fields ?? new())
            if (value == null) values.RemoveAll(v => v.Key == Name(id)); else Set(Name(id), value);
        // The clicked button is sent with its own value attribute, which is how the server tells
        // which button raised the post.
        if (button != null) Set(Name(button), form.QuerySelector($"[name='{Name(button)}']").GetAttribute("value"));
        // A target containing '$' is already a full name, as taken from a __doPostBack href, and
        // is used unchanged; otherwise it is resolved like a field. The argument defaults to "".
        if (target != null) { Set("__EVENTTARGET", target.Contains('$') ? target : Name(target)); Set("__EVENTARGUMENT", argument); }
        // The action resolves against the page URL; a form without an action posts back to the
        // page itself.
        var action = new Uri(page.Url, form.GetAttribute("action") ?? "");
        HttpContent content = new FormUrlEncodedContent(values);
        // With files, every field becomes a string part of a multipart body, and each file becomes
        // an octet-stream part under its resolved field name.
        if (files != null)
        {
            var multipart = new MultipartFormDataContent();
            foreach (var v in values) multipart.Add(new StringContent(v.Value), v.Key);
            foreach (var (id, (fileName, data)) in files)
            {
                var file = new ByteArrayContent(data);
                file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                multipart.Add(file, Name(id), fileName);
            }
            content = multipart;
        }
        return Read(http.PostAsync(action, content).Result);
    }

    /// <summary>Follows a __doPostBack link of the page whose text or argument contains the given text.</summary>
    public Page PostBack(Page page, string linkText, string near = null)
    {
        // When near is given, only links inside a table row whose text contains near are kept,
        // e.g. the Delete link of one grid row.
        var links = page.Doc.QuerySelectorAll("a[href*='__doPostBack']")
            .Where(a => near == null || a.Closest("tr")?.TextContent.Contains(near) == true);
        // Takes the first remaining link whose text contains linkText; First throws when there is
        // none.
        var link = links.First(a => a.TextContent.Contains(linkText)).GetAttribute("href");
        // The href is HTML-decoded first so the quotes match; the regex captures the event target
        // and argument.
        var args = System.Text.RegularExpressions.Regex.Match(WebUtility.HtmlDecode(link), @"__doPostBack\('([^']*)','([^']*)'\)");
        return Post(page, target: args.Groups[1].Value, argument: args.Groups[2].Value);
    }

    /// <summary>
    /// Returns the response without Read's success assertion, for requests whose status may not be
    /// 2xx.
    /// </summary>
    public HttpResponseMessage Raw(string path) => http.GetAsync(path).Result;

    static Page Read(HttpResponseMessage response)
    {
        // The body is read before asserting, so a failure message shows the status, the final URL
        // and the HTML.
        var html = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {response.RequestMessage.RequestUri}\n{html}");
        // RequestMessage.RequestUri is the last request sent, so after a redirect the Page carries
        // the redirected URL.
        return new Page(response.RequestMessage.RequestUri, html, new HtmlParser().ParseDocument(html));
    }
}
