/*
 * Drives the admin setup pages with a logged-in Browser that posts ASP.NET forms, then checks both
 * the returned HTML and the rows in the site's SQLite file. Each test builds names with Unique, so
 * it can find its own rows among rows left by other tests. A test typically gets a page, posts
 * fields and a button, or follows a grid's __doPostBack link through Link. It then uses Query to
 * read one value straight from the database and confirm what the page showed. The fee-plan and
 * discount tests first create a fresh class, plus a session or a student, so the grid under test
 * holds known rows.
 */
using System.Net;
using Microsoft.Data.Sqlite;
using Xunit;

namespace SiteTests;

/// <summary>Admin pages for sessions, classes, bus routes, the class-wise fee plan and discounts.</summary>
[Collection("site")]
public class AdminSetupTests(Site site)
{
    /// <summary>
    /// xUnit makes a new class instance for each test, so each test gets its own admin browser from
    /// LoginTests.Admin.
    /// </summary>
    readonly Browser admin = LoginTests.Admin();
    /// <summary>
    /// Adds the first eight hex digits of a new GUID to the prefix, so "S" becomes something like
    /// "S3f2a9c1b". These names are what the SQL lookups below match on.
    /// </summary>
    static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// Opens a fresh connection to the site's database file on each call and returns
    /// ExecuteScalar's result. That is the first column of the first row, or null when no row
    /// matches. SQLite hands integers back as Int64, which is why counts are compared with 1L and
    /// 0L.
    /// </summary>
    object Query(string sql, params (string, object)[] values)
    {
        using var con = new SqliteConnection("Data Source=" + site.DbFile);
        con.Open();
        var cmd = new SqliteCommand(sql, con);
        // Each tuple is a parameter name and its value, for example ("@n", name), matching the
        // @-placeholders in the SQL text.
        foreach (var (name, value) in values) cmd.Parameters.AddWithValue(name, value);
        return cmd.ExecuteScalar();
    }

    /// <summary>The form name of the button with the given text in the grid row holding the given text.</summary>
    static string ButtonNear(Page page, string near, string text) =>
        page.Doc.QuerySelectorAll("tr").Where(r => r.TextContent.Contains(near) && r.QuerySelector("tr") == null)
            .SelectMany(r => r.QuerySelectorAll($"input[type=submit][value='{text}']")).First().GetAttribute("name");

    /// <summary>Follows a grid's __doPostBack link, posting the given fields with it.</summary>
    Page Link(Page page, string linkText, Dictionary<string, string> fields, string near = null)
    {
        // Picks the first postback link whose text equals linkText exactly. When near is given,
        // the link must also sit in a table row containing that text. The href is HTML-decoded so
        // that any entity-encoded quotes become literal quotes before the regex runs.
        var href = WebUtility.HtmlDecode(page.Doc.QuerySelectorAll("a[href*='__doPostBack']")
            .First(a => a.TextContent == linkText && (near == null || a.Closest("tr").TextContent.Contains(near))).GetAttribute("href"));
        // Captures the two single-quoted arguments. For __doPostBack('grid','Delete$0'), group 1
        // is "grid" and group 2 is "Delete$0".
        var args = System.Text.RegularExpressions.Regex.Match(href, @"__doPostBack\('([^']*)','([^']*)'\)");
        // The fields may be null, as most callers pass them; the captured strings are handed to
        // Post as its target and argument.
        return admin.Post(page, fields, target: args.Groups[1].Value, argument: args.Groups[2].Value);
    }

    /// <summary>
    /// The status is the value of the chosen radio button; the session test shows that RadioButton2
    /// is stored as "Inactive". When a page is passed in, the post goes from that page, so the id
    /// already shown on it is the id that gets submitted.
    /// </summary>
    Page AddSession(string name, string status = "RadioButton1", Page page = null) =>
        admin.Post(page ?? admin.Get("Admin/Session.aspx"), new()
        {
            ["txtsession"] = name, ["txtdatefrom"] = "2026-04-01", ["txtdateto"] = "2027-03-31", ["Status"] = status
        }, "btnAdd");

    string AddClass(string name)
    {
        admin.Post(admin.Get("Admin/AddClass.aspx"), new() { ["txtClassName"] = name }, "btnAdd");
        // The new id is looked up by the unique class name and returned as a string, because
        // callers post it as a dropdown value.
        return Query("select ClassID from tblClass where ClassName=@n", ("@n", name)).ToString();
    }

    /// <summary>The swal call must run in a page that has loaded the sweetalert script the site serves.</summary>
    void AssertDeletedAlert(Page page)
    {
        const string call = "swal('Deleted!', 'Record is deleted', 'success')";
        // Single makes the check fail if the page loads the sweetalert script zero times or more
        // than once.
        var src = page.Doc.QuerySelectorAll("script[src]").Select(s => s.GetAttribute("src")).Single(s => s.EndsWith("sweetalert.min.js"));
        // The script tag must appear earlier in the HTML than the call does. If the call text is
        // missing, IndexOf returns -1 and this check fails too.
        Assert.True(page.Html.IndexOf(src) < page.Html.IndexOf(call), "the swal call comes before the script loads");
        // The src is resolved against the page URL, so a relative path like
        // "../js/sweetalert.min.js" is fetched from the right folder.
        var script = admin.Raw(new Uri(page.Url, src).AbsolutePath);
        Assert.Equal(HttpStatusCode.OK, script.StatusCode);
        Assert.Contains("swal", script.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void SessionIsStoredWithTheShownIdAndStatus()
    {
        // The page shows the id that the next session will get before anything is posted.
        var page = admin.Get("Admin/Session.aspx");
        var shownId = page.Value("lblsessionid");
        var name = Unique("S");
        // The add is posted from the same page whose id was read, so the two can be compared.
        page = AddSession(name, "RadioButton2", page);
        Assert.Contains(name, page.Doc.QuerySelector("table[id$='GridView1']").TextContent);
        Assert.Equal("Inactive", Query("select Status from tblSession where Session=@n", ("@n", name)));
        Assert.Equal(shownId, Query("select SessionID from tblSession where Session=@n", ("@n", name)).ToString());
        // The id shown next must be one higher than the last: a shown 7 is stored as 7, and the
        // page that follows shows 8.
        Assert.Equal((long.Parse(shownId) + 1).ToString(), admin.Get("Admin/Session.aspx").Value("lblsessionid"));
    }

    [Fact]
    public void SessionNameThatExistsIsRefused()
    {
        var name = Unique("S");
        AddSession(name);
        // This second add uses the same name with a different status, so the refusal depends on
        // the name alone.
        var page = AddSession(name, "RadioButton2");
        Assert.Contains("Record already exists", page.Value("lblmessage"));
        // The count stays at one, so the refused add wrote no row.
        Assert.Equal(1L, Query("select count(*) from tblSession where Session=@n", ("@n", name)));
    }

    [Fact]
    public void ClassIsAdded()
    {
        var name = Unique("C");
        var page = admin.Post(admin.Get("Admin/AddClass.aspx"), new() { ["txtClassName"] = name }, "btnAdd");
        Assert.Contains(name, page.Doc.QuerySelector("table[id$='GridView1']").TextContent);
        Assert.NotNull(Query("select ClassID from tblClass where ClassName=@n", ("@n", name)));
    }

    [Fact]
    public void ClassIsDeletedWithTheDeletedAlert()
    {
        var name = Unique("C");
        AddClass(name);
        // The Delete link is picked from the row that holds the new class name, so no other class
        // is touched.
        var page = Link(admin.Get("Admin/AddClass.aspx"), "Delete", null, name);
        Assert.DoesNotContain(name, page.Text);
        Assert.Equal(0L, Query("select count(*) from tblClass where ClassName=@n", ("@n", name)));
        AssertDeletedAlert(page);
    }

    [Fact]
    public void BusRouteIsSaved()
    {
        var name = Unique("R");
        var page = admin.Post(admin.Get("Admin/BusRoute.aspx"), new() { ["txtbusroute"] = name, ["txtbusfee"] = "450" }, "btnSave");
        Assert.Contains(name, page.Doc.QuerySelector("table[id$='gvDepartments']").TextContent);
        Assert.Equal(450.0, Convert.ToDouble(Query("select BusRouteFee from tblBusRoute where BusRouteName=@n", ("@n", name))));
    }

    [Fact]
    public void BusRouteIsEditedAndUpdated()
    {
        var name = Unique("R");
        var page = admin.Post(admin.Get("Admin/BusRoute.aspx"), new() { ["txtbusroute"] = name, ["txtbusfee"] = "300" }, "btnSave");
        // Edit is a submit button in the route's grid row. Clicking it loads that row into the
        // form and takes the Save button away.
        page = admin.Post(page, button: ButtonNear(page, name, "Edit"));
        Assert.Equal(name, page.Value("txtbusroute"));
        Assert.Null(page.Doc.QuerySelector("input[id$='btnSave']"));
        var renamed = Unique("R");
        // The update renames the route and changes its fee at the same time. The checks below then
        // look the row up by the new name only.
        page = admin.Post(page, new() { ["txtbusroute"] = renamed, ["txtbusfee"] = "350" }, "btnUpdate");
        Assert.Contains("Updated Successfully.", page.Value("lblMessage"));
        Assert.Contains(renamed, page.Text);
        Assert.DoesNotContain(name, page.Text);
        Assert.Equal(350.0, Convert.ToDouble(Query("select BusRouteFee from tblBusRoute where BusRouteName=@n", ("@n", renamed))));
    }

    [Fact]
    public void BusRouteFeeThatIsNotANumberShowsTheDatabaseError()
    {
        var name = Unique("R");
        var page = admin.Post(admin.Get("Admin/BusRoute.aspx"), new() { ["txtbusroute"] = name, ["txtbusfee"] = "free" }, "btnSave");
        // The page shows the database's conversion error, and no route row is written.
        Assert.Contains("Error converting data type nvarchar to numeric", page.Value("lblMessage"));
        Assert.Equal(0L, Query("select count(*) from tblBusRoute where BusRouteName=@n", ("@n", name)));

        // Only the fee is given here. The route name still passes the lookups below, because it
        // posts with whatever value the page left in the form.
        page = admin.Post(page, new() { ["txtbusfee"] = "300" }, "btnSave");
        page = admin.Post(page, button: ButtonNear(page, name, "Edit"));
        // A second bad fee, this time in edit mode, must leave the stored 300 unchanged.
        page = admin.Post(page, new() { ["txtbusfee"] = "more" }, "btnUpdate");
        Assert.Contains("Error converting data type nvarchar to numeric", page.Value("lblMessage"));
        Assert.Equal(300.0, Convert.ToDouble(Query("select BusRouteFee from tblBusRoute where BusRouteName=@n", ("@n", name))));
    }

    [Fact]
    public void BusRouteIsDeletedByMarkingItInactive()
    {
        var name = Unique("R");
        var page = admin.Post(admin.Get("Admin/BusRoute.aspx"), new() { ["txtbusroute"] = name, ["txtbusfee"] = "200" }, "btnSave");
        page = admin.Post(page, button: ButtonNear(page, name, "Delete"));
        Assert.Contains("Deleted Successfully.", page.Value("lblMessage"));
        Assert.DoesNotContain(name, page.Text);
        // Deletion is soft: the row stays in the table with IsActive set to 0, and it drops out of
        // the page's grid.
        Assert.Equal(0L, Convert.ToInt64(Query("select IsActive from tblBusRoute where BusRouteName=@n", ("@n", name))));
    }

    /// <summary>A fresh class and an active session, then the fee plan page.</summary>
    (Page, string) FeePlanPage()
    {
        // The session and class are added before the page is fetched, so the page's class dropdown
        // already lists the new class.
        AddSession(Unique("S"));
        var classId = AddClass(Unique("C"));
        return (admin.Get("Admin/ClasswiseFeePlan.aspx"), classId);
    }

    /// <summary>
    /// The class id is posted as the dropdown's selected value, together with the fee name and
    /// amount.
    /// </summary>
    Page SubmitFee(Page page, string classId, string fee, string amount) =>
        admin.Post(page, new() { ["ddlclassname"] = classId, ["txtfeename"] = fee, ["txtfeeamount"] = amount }, "btnsubmit");

    [Fact]
    public void FeeIsAdded()
    {
        var (page, classId) = FeePlanPage();
        var fee = Unique("F");
        page = SubmitFee(page, classId, fee, "1200");
        Assert.Contains(fee, page.Doc.QuerySelector("table[id$='gvfeeplan']").TextContent);
        Assert.Equal(1200.0, Convert.ToDouble(Query("select feeamount from tblfeeplan where feename=@n and classid=@c", ("@n", fee), ("@c", classId))));
    }

    [Fact]
    public void SameFeeNameInTheSameClassIsRefused()
    {
        var (page, classId) = FeePlanPage();
        var fee = Unique("F");
        SubmitFee(page, classId, fee, "100");
        // The repeat is posted from a fresh page, and the count by fee name shows that only the
        // first submit was stored.
        page = SubmitFee(admin.Get("Admin/ClasswiseFeePlan.aspx"), classId, fee, "200");
        Assert.Contains("Fee Name already exists !!!", page.Value("lblmessage"));
        Assert.Equal(1L, Query("select count(*) from tblfeeplan where feename=@n", ("@n", fee)));
    }

    [Fact]
    public void FeeIsViewedAndUpdated()
    {
        var (_, classId) = FeePlanPage();
        var session = Unique("S");
        // A second session is added so the test can pick a known session and later check that View
        // selects it.
        AddSession(session);
        var sessionId = Query("select SessionID from tblSession where Session=@n", ("@n", session)).ToString();
        var fee = Unique("F");
        admin.Post(admin.Get("Admin/ClasswiseFeePlan.aspx"), new() { ["ddlsession"] = sessionId, ["ddlclassname"] = classId, ["txtfeename"] = fee, ["txtfeeamount"] = "500" }, "btnsubmit");
        var page = admin.Get("Admin/ClasswiseFeePlan.aspx");
        // View loads the fee's row into the form and hides Submit, which leaves Update as the way
        // to save.
        page = admin.Post(page, button: ButtonNear(page, fee, "View"));
        Assert.Equal(fee, page.Value("txtfeename"));
        Assert.Equal(classId, page.Doc.QuerySelector("select[id$='ddlclassname'] option[selected]").GetAttribute("value"));
        Assert.Equal(session, page.Doc.QuerySelector("select[id$='ddlsession'] option[selected]").TextContent);
        Assert.Null(page.Doc.QuerySelector("input[id$='btnsubmit']"));
        // The post with btnnew is checked on its own result; page is not reassigned, so the update
        // below still posts from the View page.
        Assert.NotNull(admin.Post(page, button: "btnnew").Doc.QuerySelector("input[id$='btnsubmit']"));
        // The fee's row id is kept in a form field, and the update is checked against that id.
        var id = page.Value("txtfeeplanid");
        page = admin.Post(page, new() { ["txtfeename"] = fee + "x", ["txtfeeamount"] = "650" }, "btnupdate");
        Assert.Contains(fee + "x", page.Text);
        Assert.Equal(650.0, Convert.ToDouble(Query("select feeamount from tblfeeplan where feeplanid=@i", ("@i", id))));
        Assert.Equal(fee + "x", Query("select feename from tblfeeplan where feeplanid=@i", ("@i", id)));
        // After the update, the form is back in add mode: Submit is shown and Update is gone.
        Assert.NotNull(page.Doc.QuerySelector("input[id$='btnsubmit']"));
        Assert.Null(page.Doc.QuerySelector("input[id$='btnupdate']"));
    }

    [Fact]
    public void FeeIsDeletedWithTheDeletedAlert()
    {
        var (page, classId) = FeePlanPage();
        var fee = Unique("F");
        page = SubmitFee(page, classId, fee, "75");
        // Delete here is a postback link in the fee's grid row, not a submit button.
        page = Link(page, "Delete", null, fee);
        Assert.DoesNotContain(fee, page.Text);
        Assert.Equal(0L, Query("select count(*) from tblfeeplan where feename=@n", ("@n", fee)));
        AssertDeletedAlert(page);
    }

    [Fact]
    public void GridIsFilteredByClassAndNewClearsTheForm()
    {
        var (_, classId) = FeePlanPage();
        // A class whose id starts with the digits of the chosen one (e.g. 3 and 30) must not show.
        var otherId = long.Parse(classId) * 10;
        while (otherId <= Convert.ToInt64(Query("select max(ClassID) from tblClass"))) otherId *= 10;
        // The row is inserted directly because the loop above has made otherId larger than every
        // existing ClassID. For example, with classId 4 and a highest id of 57, otherId becomes 40
        // and then 400.
        site.Sql("insert into tblClass (ClassID, ClassName) values (@i, @n)", ("@i", otherId), ("@n", Unique("C")));
        var (fee, otherFee) = (Unique("F"), Unique("F"));
        // This fee belongs to the other class, and it must not appear when the chosen class is
        // filtered.
        SubmitFee(admin.Get("Admin/ClasswiseFeePlan.aspx"), otherId.ToString(), otherFee, "10");
        var page = SubmitFee(admin.Get("Admin/ClasswiseFeePlan.aspx"), classId, fee, "20");
        // Eleven more fees of the class make a second page of two rows, which paging keeps filtered.
        for (var i = 0; i < 11; i++)
            site.Sql("insert into tblfeeplan (classid, sessionid, feename, feeamount) values (@c, 1, @n, 5)", ("@c", classId), ("@n", Unique("F")));
        // The class filter is applied by posting with ddlclass as the target, with no button.
        page = admin.Post(page, new() { ["ddlclass"] = classId }, target: "ddlclass");
        var grid = page.Doc.QuerySelector("table[id$='gvfeeplan']").TextContent;
        Assert.Contains(fee, grid);
        Assert.DoesNotContain(otherFee, grid);
        // Link "2" is the pager link. Rows with a View button are data rows, which leaves out the
        // header and the pager row.
        var rows = Link(page, "2", null).Doc.QuerySelectorAll("table[id$='gvfeeplan'] tr").Where(r => r.QuerySelector("input[value='View']") != null).ToList();
        Assert.Equal(2, rows.Count);
        // The second cell of each data row holds the class id, and each one must match the chosen
        // class.
        Assert.All(rows, r => Assert.Equal(classId, r.Children[1].TextContent));
        // Removes the eleven filler rows by their amount of 5; the fees submitted through the page
        // have other amounts.
        site.Sql("delete from tblfeeplan where classid = @c and feeamount = 5", ("@c", classId));

        // New discards the typed values. A missing value attribute reads as null, which the next
        // line treats as empty.
        page = admin.Post(page, new() { ["ddlclassname"] = classId, ["txtfeename"] = "typed", ["txtfeeamount"] = "1" }, "btnnew");
        Assert.Equal("", page.Value("txtfeename") ?? "");
        // After New, the class list is reset to the entry whose value is "0".
        Assert.Equal("0", page.Doc.QuerySelector("select[id$='ddlclassname'] option[selected]").GetAttribute("value"));
    }

    /// <summary>A class with one student and that student's discount row, as StudentRegistration makes them.</summary>
    (string ClassId, string Student) ClassWithDiscount()
    {
        var classId = AddClass(Unique("C"));
        var student = Unique("N");
        // The next student id is the largest numeric studentid plus one, or 1 when the table is
        // empty.
        var studentId = Convert.ToInt64(Query("select coalesce(max(cast(studentid as integer)), 0) + 1 from tblStudent"));
        site.Sql("insert into tblStudent (studentid, classid, studentname, fathername) values (@s, @c, @n, 'Father')",
            ("@s", studentId), ("@c", classId), ("@n", student));
        // Each discount row starts at 0 with empty particulars. The cancel and error tests check
        // that 0 is still there.
        site.Sql("insert into tbldiscount (classid, studentid, totaldiscount, particulars) values (@c, @s, 0, '')",
            ("@c", classId), ("@s", studentId));
        return (classId, student);
    }

    /// <summary>
    /// Posting with ddlclass as the target lists the discount rows for that class only.
    /// </summary>
    Page DiscountsOf(string classId) =>
        admin.Post(admin.Get("Admin/Discount.aspx"), new() { ["ddlclass"] = classId }, target: "ddlclass");

    [Fact]
    public void DiscountIsEditedInPlace()
    {
        var (classId, student) = ClassWithDiscount();
        var page = DiscountsOf(classId);
        Assert.Contains(student, page.Doc.QuerySelector("table[id$='gvPhoneBook']").TextContent);
        // Edit turns the student's row into text boxes, and the Update link that follows posts the
        // typed values with it.
        page = Link(page, "Edit", null, student);
        page = Link(page, "Update", new() { ["txtamount"] = "250", ["txtparticulars"] = "sibling" }, student);
        Assert.Contains("Selected Record Successfully Updated", page.Value("lblSuccessMessage"));
        // Once the update is done, the amount box is gone, so the row is no longer in edit mode.
        Assert.Null(page.Doc.QuerySelector("input[id$='txtamount']"));
        Assert.Contains("sibling", page.Text);
        Assert.Equal(250.0, Convert.ToDouble(Query("select totaldiscount from tbldiscount where classid=@c", ("@c", classId))));
    }

    [Fact]
    public void DiscountEditIsCancelledAndAClassWithoutDiscountsSaysSo()
    {
        var (classId, student) = ClassWithDiscount();
        var page = Link(DiscountsOf(classId), "Edit", null, student);
        // The 999 typed before Cancel must not reach the database.
        page = Link(page, "Cancel", new() { ["txtamount"] = "999" }, student);
        Assert.Null(page.Doc.QuerySelector("input[id$='txtamount']"));
        Assert.Equal(0.0, Convert.ToDouble(Query("select totaldiscount from tbldiscount where classid=@c", ("@c", classId))));

        // A freshly added class has no discount rows, so its grid shows the empty-data text.
        Assert.Contains("No Data Found ..!", DiscountsOf(AddClass(Unique("C"))).Text);
    }

    [Fact]
    public void DiscountAmountThatIsNotANumberShowsTheDatabaseError()
    {
        var (classId, student) = ClassWithDiscount();
        var page = Link(DiscountsOf(classId), "Edit", null, student);
        page = Link(page, "Update", new() { ["txtamount"] = "ten", ["txtparticulars"] = "x" }, student);
        // The conversion error goes to the error label, the success label stays empty, and the
        // stored amount is still 0.
        Assert.Contains("Error converting data type nvarchar to numeric", page.Value("lblErrorMessage"));
        Assert.Equal("", page.Value("lblSuccessMessage") ?? "");
        Assert.Equal(0.0, Convert.ToDouble(Query("select totaldiscount from tbldiscount where classid=@c", ("@c", classId))));
    }
}
