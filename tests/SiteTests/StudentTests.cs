/*
 * Exercises the admin student pages and the student self-service pages against the shared running
 * site. Rows that other pages would normally create (classes, bus routes, sessions, students,
 * logins and fee payments) are written straight into the database with Site.Sql. A Browser then
 * logs in, loads a page and posts its form, and the test checks the returned HTML and the stored
 * rows through Site.Scalar. All tests share one database, so they use distinct names, tags and
 * session ids and look up their own rows by them.
 */
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace SiteTests;

[Collection("site")]
public class StudentTests(Site site)
{
    /// <summary>
    /// Stored as each student's photo; tests only compare these bytes back, in hex and base64, so
    /// their content matters only for equality.
    /// </summary>
    static readonly byte[] Photo = [0x89, 0x50, 0x4E, 0x47, 1, 2, 3, 4];

    /// <summary>A class and a bus route (made by other admin pages), returning their ids.</summary>
    (long classId, long routeId) ClassAndRoute(string tag)
    {
        site.Sql("INSERT INTO tblClass(ClassName) VALUES (@n)", ("@n", "Class " + tag));
        site.Sql("INSERT INTO tblBusRoute(BusRouteName) VALUES (@n)", ("@n", "Route " + tag));
        return ((long)site.Scalar($"SELECT MAX(ClassID) FROM tblClass"), (long)site.Scalar($"SELECT MAX(BusRouteID) FROM tblBusRoute"));
    }

    /// <summary>Puts a student straight into tblStudent, returning the student id.</summary>
    int AddStudent(string name, long classId = 1, long routeId = 1, string regdid = null, bool withPhoto = true)
    {
        // Convert.ToInt32 is needed because Scalar returns the SQLite integer as long.
        var id = Convert.ToInt32(site.Scalar("SELECT IFNULL(MAX(studentid), 0) + 1 FROM tblStudent"));
        // Father and mother names are concatenated in SQL, so "Stella Student" gets "Father Stella
        // Student". The other fixed values here are asserted by the profile and edit tests.
        site.Sql("INSERT INTO tblStudent(studentid,sessionid,classid,busrouteid,studentname,regdid,fathername,mothername,dob,gender,category,religion,admissiondate,address,mobileno,photo,studenttype) " +
                 "VALUES (@id,1,@c,@r,@n,@regd,'Father ' || @n,'Mother ' || @n,'2065-01-02','Female','SC','Buddhist','2075-03-04','Kathmandu','9800000000',@p,'Hosteller')",
            ("@id", id), ("@c", classId), ("@r", routeId), ("@n", name), ("@regd", regdid ?? "STD00" + id), ("@p", withPhoto ? Photo : DBNull.Value));
        return id;
    }

    /// <summary>
    /// Option texts in document order, taken from the select whose id ends with id.
    /// </summary>
    static string[] Options(Page page, string id) =>
        page.Doc.QuerySelectorAll($"select[id$='{id}'] option").Select(o => o.TextContent).ToArray();

    /// <summary>
    /// Text of the option carrying the selected attribute, or null when none has it.
    /// </summary>
    static string Selected(Page page, string id) =>
        page.Doc.QuerySelector($"select[id$='{id}'] option[selected]")?.TextContent;

    /// <summary>
    /// Checks that only Active sessions are offered, that the ids shown before submit are the ones
    /// stored, and that submitting advances both labels and writes a discount row.
    /// </summary>
    [Fact]
    public void RegistrationStoresTheStudentWithPhotoAndDiscountAndShowsTheNextIds()
    {
        var (classId, routeId) = ClassAndRoute("Reg");
        // Explicit ids keep these sessions apart from the one another test inserts (6903).
        site.Sql("INSERT INTO tblSession(SessionID,Session,Status) VALUES (6901,'2090-2091','Active'), (6902,'1990-1991','Inactive')");
        var browser = LoginTests.Admin();
        var page = browser.Get("Admin/StudentRegistration.aspx");
        // The label shows the id that the next registration will take.
        var id = int.Parse(page.Value("lblstudentid"));
        Assert.Equal("STD00" + id, page.Value("lblregdid"));
        Assert.Contains("2090-2091", Options(page, "ddlsession"));
        Assert.DoesNotContain("1990-1991", Options(page, "ddlsession"));
        Assert.Contains("Class Reg", Options(page, "ddlclass"));
        Assert.Contains("Route Reg", Options(page, "ddlbusroute"));

        page = browser.Post(page, new()
        {
            ["txtstudentname"] = "Regina Registered", ["txtfather"] = "Ram", ["txtmother"] = "Sita",
            ["txtdob"] = "2066-05-06", ["ddlgender"] = "Female", ["ddlcategory"] = "General", ["ddlreligion"] = "Hindu",
            ["txtadmdate"] = "2080-01-01", ["ddlclass"] = classId.ToString(), ["txtaddress"] = "Pokhara",
            ["txtmobileno"] = "9811111111", ["studenttype"] = "Day Scholar", ["ddlbusroute"] = routeId.ToString(),
        }, "btnSubmit", files: new() { ["fuphoto"] = ("me.png", Photo) });

        // After a submit, the page shows the following pair, e.g. 12 and STD0012 after storing 11.
        Assert.Equal((id + 1).ToString(), page.Value("lblstudentid"));
        Assert.Equal("STD00" + (id + 1), page.Value("lblregdid"));
        Assert.Equal("Regina Registered|STD00" + id + "|" + classId + "|" + routeId + "|Female|Day Scholar",
            site.Scalar($"SELECT studentname||'|'||regdid||'|'||classid||'|'||busrouteid||'|'||gender||'|'||studenttype FROM tblStudent WHERE studentid={id}"));
        // SQLite's hex() and Convert.ToHexString both give uppercase, so identical bytes compare
        // equal.
        Assert.Equal(Convert.ToHexString(Photo), site.Scalar($"SELECT hex(photo) FROM tblStudent WHERE studentid={id}"));
        // Registration also writes a discount row for the student's class, with a total discount
        // of 0.
        Assert.Equal(classId + "|0", site.Scalar($"SELECT classid||'|'||totaldiscount FROM tbldiscount WHERE studentid={id}"));
    }

    /// <summary>
    /// Another student is inserted after the page shows its id and before the post. If the page
    /// showed 10, Otto takes 10, and Stepan must be stored as 11 with regdid STD0011, not with the
    /// stale 10.
    /// </summary>
    [Fact]
    public void RegistrationAfterAnotherStudentWasAddedKeepsBothIdsInStep()
    {
        var (classId, routeId) = ClassAndRoute("Step");
        site.Sql("INSERT INTO tblSession(SessionID,Session,Status) VALUES (6903,'2091-2092','Active')");
        var browser = LoginTests.Admin();
        var page = browser.Get("Admin/StudentRegistration.aspx");
        var other = AddStudent("Otto Meanwhile");
        // Fields not given keep the values the form was loaded with.
        browser.Post(page, new() { ["txtstudentname"] = "Stepan Step", ["ddlclass"] = classId.ToString(), ["ddlbusroute"] = routeId.ToString() },
            "btnSubmit", files: new() { ["fuphoto"] = ("me.png", Photo) });
        Assert.Equal("STD00" + (other + 1), site.Scalar($"SELECT regdid FROM tblStudent WHERE studentid={other + 1} AND studentname='Stepan Step'"));
    }

    /// <summary>
    /// Twelve names start with "Pagina" and one only contains it, so a prefix search finds twelve.
    /// Page one holds ten, and the pager link "2" must keep the search.
    /// </summary>
    [Fact]
    public void RecordSearchesByNamePrefixAndPagingKeepsTheSearch()
    {
        for (var i = 0; i < 12; i++) AddStudent($"Pagina {i:00}");
        AddStudent("Not Pagina");
        var browser = LoginTests.Admin();
        var page = browser.Get("Admin/StudentRecord.aspx");
        // The list shows each photo as an inline base64 data URI.
        Assert.NotNull(page.Doc.QuerySelector("img[src^='data:image/jpg;base64,']"));

        page = browser.Post(page, new() { ["txtSearch"] = "Pagina" }, "btnsearch");
        // Filtering rows by text drops the header and pager rows.
        var rows = page.Doc.QuerySelectorAll("table[id$='gvStudents'] tr").Where(r => r.TextContent.Contains("Pagina")).ToList();
        Assert.Equal(10, rows.Count);
        Assert.DoesNotContain(rows, r => r.TextContent.Contains("Not Pagina"));
        Assert.NotNull(rows[0].QuerySelector("a[href^='EditStudent.aspx?studentid=']"));

        // PostBack takes the first postback link whose text contains "2", which here is the pager
        // link.
        page = browser.PostBack(page, "2");
        Assert.Contains("Pagina 10", page.Text);
        Assert.Contains("Pagina 11", page.Text);
        Assert.DoesNotContain("Not Pagina", page.Text);
        // Pagina 00's absence shows that page one's rows are gone, and Not Pagina's shows the
        // search still applies.
        Assert.DoesNotContain("Pagina 00", page.Text);
    }

    [Fact]
    public void RecordDeletesTheStudent()
    {
        var id = AddStudent("Deleta Gone");
        var browser = LoginTests.Admin();
        var page = browser.Post(browser.Get("Admin/StudentRecord.aspx"), new() { ["txtSearch"] = "Deleta" }, "btnsearch");
        // near limits the choice to the Delete link in Deleta Gone's row.
        page = browser.PostBack(page, "Delete", near: "Deleta Gone");
        Assert.Equal(0L, site.Scalar($"SELECT COUNT(*) FROM tblStudent WHERE studentid={id}"));
        Assert.DoesNotContain("Deleta Gone", page.Text);
        Assert.Contains("swal('Deleted!', 'Record is deleted', 'success')", page.Html);
    }

    /// <summary>
    /// The edit page must preselect the stored lists and show the photo. Saving a name with an
    /// apostrophe has to reach the alert script escaped and the row intact, and fields left
    /// untouched keep their values.
    /// </summary>
    [Fact]
    public void EditOpensWithTheStudentsValuesAndSavesThem()
    {
        var (classId, routeId) = ClassAndRoute("Edit");
        var id = AddStudent("Edwina Edit", classId, routeId);
        var browser = LoginTests.Admin();
        var page = browser.Get($"Admin/EditStudent.aspx?studentid={id}");
        Assert.Equal("STD00" + id, page.Value("regdid"));
        Assert.Equal("Edwina Edit", page.Value("txtstudentname"));
        Assert.Equal("Class Edit", Selected(page, "ddlclass"));
        Assert.Equal("Route Edit", Selected(page, "ddlbusroute"));
        Assert.Equal(["Female", "SC", "Buddhist", "Hosteller"],
            new[] { "ddlgender", "ddlcategory", "ddlreligion", "ddlstudenttype" }.Select(d => Selected(page, d)));
        Assert.Equal("data:image/png;base64," + Convert.ToBase64String(Photo), page.Doc.QuerySelector("img[id$='img_binary']").GetAttribute("src"));

        page = browser.Post(page, new() { ["txtstudentname"] = "Edwina O'Saved", ["ddlgender"] = "Male", ["txtaddress"] = "Lalitpur" }, "btnUpdate");
        Assert.Contains("Showalert('Edwina O\\u0027Saved')", page.Html);
        Assert.Contains("function Showalert(name)", page.Html);
        // Class and student type were posted back with their loaded values, so they stay
        // unchanged.
        Assert.Equal("Edwina O'Saved|Male|Lalitpur|" + classId + "|Hosteller",
            site.Scalar($"SELECT studentname||'|'||gender||'|'||address||'|'||classid||'|'||studenttype FROM tblStudent WHERE studentid={id}"));

        // Cancel redirects, and the redirect is followed, so the returned Url is the record list.
        Assert.EndsWith("/Admin/StudentRecord.aspx", browser.Post(page, button: "btnCancel").Url.AbsolutePath);
    }

    [Fact]
    public void RegistrationAndEditOfferTheSameLists()
    {
        var browser = LoginTests.Admin();
        var registration = browser.Get("Admin/StudentRegistration.aspx");
        var edit = browser.Get($"Admin/EditStudent.aspx?studentid={AddStudent("Lista Same")}");
        // Registration names the student-type list "studenttype" and edit names it
        // "ddlstudenttype"; options are compared in order.
        foreach (var (reg, ed) in new[] { ("ddlgender", "ddlgender"), ("ddlcategory", "ddlcategory"), ("ddlreligion", "ddlreligion"), ("studenttype", "ddlstudenttype") })
            Assert.Equal(Options(registration, reg), Options(edit, ed));
    }

    [Fact]
    public void UpdateListShowsEveryStudent()
    {
        AddStudent("Listed Ulla");
        AddStudent("Listed Uwe");
        var page = LoginTests.Admin().Get("Admin/UpdateStudent.aspx");
        Assert.Contains("Listed Ulla", page.Text);
        Assert.Contains("Listed Uwe", page.Text);
    }

    /// <summary>A student with a login as sign-up makes it (login name = registration id), logged in.</summary>
    (Browser browser, Page home, int id) StudentLoggedIn(string name, long classId = 1, bool withPhoto = true)
    {
        var id = AddStudent(name, classId, withPhoto: withPhoto);
        // The stored password is base64 of SHA-256 over the UTF-8 text, so LogIn can submit the
        // plain text.
        var hash = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes("pw" + id)));
        site.Sql("INSERT INTO tbl_user_login(id,login_name,login_password,role_id) VALUES (@id,@n,@p,2)",
            ("@id", id), ("@n", "STD00" + id), ("@p", hash));
        var browser = new Browser();
        return (browser, LoginTests.LogIn(browser, "STD00" + id, "pw" + id), id);
    }

    [Fact]
    public void StudentSeesTheProfile()
    {
        var (_, home, id) = StudentLoggedIn("Stella Student");
        Assert.EndsWith("/Students/StudentHome.aspx", home.Url.AbsolutePath);
        Assert.Equal(id.ToString(), home.Value("lblstudentid"));
        Assert.Equal("Stella Student", home.Value("lblstudentname"));
        Assert.Equal("Father Stella Student", home.Value("lblfathername"));
        // The profile shows the stored date with "-BS" appended.
        Assert.Equal("2065-01-02-BS", home.Value("lbldob"));
        Assert.Equal("2075-03-04-BS", home.Value("lbladmdate"));
        Assert.Equal("data:image/png;base64," + Convert.ToBase64String(Photo), home.Doc.QuerySelector("img[id$='img_binary']").GetAttribute("src"));
    }

    /// <summary>
    /// A NULL photo must not break the profile, the search list, the edit page or the fee payment
    /// edit page.
    /// </summary>
    [Fact]
    public void StudentWithoutAPhotoSeesTheProfileAndIsListedAndEdited()
    {
        var (classId, _) = ClassAndRoute("Nophoto");
        var (_, home, id) = StudentLoggedIn("Nora Nophoto", classId, withPhoto: false);
        Assert.Equal("2065-01-02-BS", home.Value("lbldob"));
        Assert.Equal("9800000000", home.Value("lblmobileno"));

        var admin = LoginTests.Admin();
        Assert.Contains("Nora Nophoto", admin.Post(admin.Get("Admin/StudentRecord.aspx"), new() { ["txtSearch"] = "Nora" }, "btnsearch").Text);
        Assert.Equal("Nora Nophoto", admin.Get($"Admin/EditStudent.aspx?studentid={id}").Value("txtstudentname"));
        site.Sql("INSERT INTO tblfeepayment(studentid,classid,coursefee,busfee,discount,totalfee,firstinst,secondinst,thirdinst,fourthinst,totalreceived,totalbalance,feestatus) VALUES (@id,@c,100,0,0,100,0,0,0,0,0,100,'Pending')",
            ("@id", id), ("@c", classId));
        // FPId is generated by the database, so it is read back before the edit page is opened.
        var payment = site.Scalar($"SELECT FPId FROM tblfeepayment WHERE studentid={id}");
        Assert.Equal("Nora Nophoto", admin.Get($"Admin/EditFeePayment.aspx?FPId={payment}").Value("txtname"));
    }

    [Fact]
    public void StudentSeesTheFeeStatement()
    {
        var (classId, _) = ClassAndRoute("Fee");
        var (browser, _, id) = StudentLoggedIn("Felix Fee", classId);
        site.Sql("INSERT INTO tblfeepayment(studentid,classid,firstinst,secondinst,thirdinst,fourthinst,date1,date2,date3,date4,coursefee,busfee,discount,totalfee,totalreceived,totalbalance,feestatus) " +
                 "VALUES (@id,@c,1000,2000,0,0,'2081-01-01','2081-04-01','','',10000,2000,500,11500,3000,8500,'Due')", ("@id", id), ("@c", classId));
        // Each label must show the stored payment value as written, including the second
        // installment and its date.
        var page = browser.Get("Students/MyfeeStatement.aspx");
        Assert.Equal("Felix Fee", page.Value("lblname"));
        Assert.Equal("Class Fee", page.Value("lblclass"));
        Assert.Equal("2000", page.Value("lblsecondinst"));
        Assert.Equal("2081-04-01", page.Value("lbldate2"));
        Assert.Equal("11500", page.Value("lbltotalfee"));
        Assert.Equal("8500", page.Value("lbltotalbalance"));
        Assert.Equal("Due", page.Value("lblfeestatus"));
    }

    [Fact]
    public void StudentSendsAComment()
    {
        var (browser, _, _) = StudentLoggedIn("Carla Comment");
        var page = browser.Get("Students/CommentBox.aspx");
        // The subject is unique to this test, so the stored row can be found by it below.
        page = browser.Post(page, new() { ["txtto"] = "Principal", ["txtsubject"] = "Library hours 6", ["txtmessage"] = "Please open longer." }, "btnsend");
        Assert.Contains("Your message has been send successfully.", page.Html);
        // After a successful send, the subject field is cleared.
        Assert.Equal("", page.Value("txtsubject"));
        Assert.Equal("Principal|Please open longer.", site.Scalar("SELECT sendto||'|'||message FROM tblcommentbox WHERE subject='Library hours 6'"));
    }

    [Fact]
    public void StudentLogsOut()
    {
        var (browser, home, _) = StudentLoggedIn("Lotte Logout");
        Assert.EndsWith("/VALMEMEXHomepage.aspx", browser.Post(home, button: "btnLogout").Url.AbsolutePath);
        // Raw is used because, after logout, this page may answer with something other than a
        // success status; it only has to not show the student's name.
        Assert.DoesNotContain("Lotte Logout", browser.Raw("Students/StudentHome.aspx").Content.ReadAsStringAsync().Result);
    }
}
