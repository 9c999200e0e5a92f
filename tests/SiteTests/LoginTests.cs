using Xunit;

namespace SiteTests;

[Collection("site")]
public class LoginTests
{
    readonly Browser browser = new();

    public static Page LogIn(Browser browser, string name, string password, bool remember = false)
    {
        var page = browser.Get("Login.aspx");
        var fields = new Dictionary<string, string> { ["txtuserloginName"] = name, ["txtuserloginpass"] = password };
        if (remember) fields["CheckBox1"] = "on";
        return browser.Post(page, fields, "btnsignin");
    }

    public static Browser Admin()
    {
        var browser = new Browser();
        Assert.EndsWith("/Admin/AdminHome.aspx", LogIn(browser, "admin", "admin123").Url.AbsolutePath);
        return browser;
    }

    [Fact]
    public void HomePageIsServedThroughTheMasterPage()
    {
        var page = browser.Get("/");
        Assert.Contains("Welcome to VALMEMEX School", page.Text);
        Assert.NotNull(page.Doc.QuerySelector("a[href='/Login.aspx']"));
    }

    [Fact]
    public void AdminLogsInAndOut()
    {
        var page = LogIn(browser, "admin", "admin123");
        Assert.EndsWith("/Admin/AdminHome.aspx", page.Url.AbsolutePath);
        page = browser.Post(page, button: "btnLogout");
        Assert.EndsWith("/VALMEMEXHomepage.aspx", page.Url.AbsolutePath);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        var page = LogIn(browser, "admin", "wrong");
        Assert.EndsWith("/Login.aspx", page.Url.AbsolutePath);
        Assert.Contains("Invalid user name and/or password", page.Html);
    }

    [Fact]
    public void RememberMeFillsTheNameOnTheNextVisitAndKeepsNoPassword()
    {
        LogIn(browser, "admin", "admin123", remember: true);
        var page = browser.Get("Login.aspx");
        Assert.Equal("admin", page.Value("txtuserloginName"));
        Assert.Null(page.Doc.QuerySelector("input[id$='txtuserloginpass']").GetAttribute("value"));
        Assert.DoesNotContain("admin123", page.Html);
        Assert.NotNull(page.Doc.QuerySelector("input[id$='CheckBox1'][checked]"));
        Assert.DoesNotContain(browser.Cookies.GetCookies(new Uri(Site.Address)), c => c.Value == "admin123");
    }

    [Fact]
    public void CancelReturnsToTheHomePage()
    {
        var page = browser.Post(browser.Get("Login.aspx"), button: "btnCancel");
        Assert.EndsWith("/VALMEMEXHomepage.aspx", page.Url.AbsolutePath);
    }
}
