using Xunit;

namespace SiteTests;

[Collection("site")]
public class PublicTests(Site site)
{
    readonly Browser browser = new();

    static string Hash(string value) => Convert.ToBase64String(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(value)));

    static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];

    static Dictionary<string, string> Fields(params string[] pairs) =>
        Enumerable.Range(0, pairs.Length / 2).ToDictionary(i => pairs[2 * i], i => pairs[2 * i + 1]);

    long Count(string table, string where, params string[] values)
    {
        for (var i = 0; i < values.Length; i++) where = where.Replace("{" + i + "}", "'" + values[i].Replace("'", "''") + "'");
        return (long)site.Scalar($"select count(*) from {table} where {where}");
    }

    /// <summary>A class with one student (mobile 9000000001) that no public page makes; returns its ids.</summary>
    (int classId, int studentId, string regdid, string name) Student()
    {
        var className = Unique("Class ");
        site.Sql("insert into tblClass (ClassName, CreatedDate) values (@n, '2026-01-01')", ("@n", className));
        var classId = Convert.ToInt32(site.Scalar($"select ClassID from tblClass where ClassName = '{className}'"));
        var studentId = Convert.ToInt32(site.Scalar("select ifnull(max(studentid), 0) + 1 from tblStudent"));
        var regdid = "STD" + studentId;
        var name = Unique("Pupil ");
        site.Sql("insert into tblStudent (studentid, sessionid, classid, busrouteid, studentname, regdid, fathername, mothername, dob, gender, category, religion, admissiondate, address, mobileno, photo, studenttype) " +
            "values (@id, 1, @c, 1, @n, @r, 'Father', 'Mother', '2015-01-01', 'Male', 'General', 'Hindu', '2026-01-01', 'Road 1', '9000000001', @p, 'Day')",
            ("@id", studentId), ("@c", classId), ("@n", name), ("@r", regdid), ("@p", Png));
        return (classId, studentId, regdid, name);
    }

    /// <summary>Chooses the class and then the student on the sign-up page, as the user does.</summary>
    Page ChooseStudent(int classId, int studentId)
    {
        var page = browser.Get("SignUp.aspx");
        page = browser.Post(page, Fields("ddlclass", classId.ToString()), target: "ddlclass");
        return browser.Post(page, Fields("ddlstudentname", studentId.ToString()), target: "ddlstudentname");
    }

    [Fact]
    public void InformationPagesRender()
    {
        Assert.Equal("About Us", browser.Get("AboutUs.aspx").Doc.QuerySelector("h2").TextContent);
        Assert.Equal("Contact Us", browser.Get("Contact.aspx").Doc.QuerySelector("h2").TextContent);
        Assert.Equal("Principal's Message", browser.Get("PrincipalMessage.aspx").Doc.QuerySelector("h2").TextContent);
    }

    [Fact]
    public void GalleryShowsImagesOfItsContentAreaOnly()
    {
        var shown = Unique("Sports day ");
        var other = Unique("Slide ");
        site.Sql("insert into tblImages (Name, ImgPath, Description, ContentArea) values ('g.jpg', @p, @d, 'Image Gallery')", ("@p", "~/images/" + shown + ".jpg"), ("@d", shown));
        site.Sql("insert into tblImages (Name, ImgPath, Description, ContentArea) values ('s.jpg', @p, @d, 'Slider')", ("@p", "~/images/" + other + ".jpg"), ("@d", other));
        var page = browser.Get("ImageGallery.aspx");
        Assert.Contains(shown, page.Text);
        Assert.Contains(page.Doc.QuerySelectorAll("img"), img => img.GetAttribute("src").EndsWith("images/" + shown + ".jpg"));
        Assert.DoesNotContain(other, page.Html);
    }

    [Fact]
    public void FeedbackIsStored()
    {
        var name = Unique("Parent ");
        var page = browser.Get("Feedback.aspx");
        page = browser.Post(page, Fields("txtfullname", name, "txtemail", "p@example.com", "txtmobile", "9876543210", "txtmessage", "More sports, please."), "btnsend");
        Assert.Equal(1, Count("Feedback", "fullname = {0} and email = 'p@example.com' and mobileno = '9876543210' and message = 'More sports, please.'", name));
        Assert.Equal("", page.Value("txtfullname"));
    }

    [Fact]
    public void FeedbackThatCannotBeStoredSaysSoAndKeepsTheText()
    {
        var name = Unique("Parent ").PadRight(101, 'x');
        var page = browser.Post(browser.Get("Feedback.aspx"), Fields("txtfullname", name, "txtmessage", "Kept"), "btnsend");
        Assert.Contains("String or binary data would be truncated.", page.Value("lblMessage"));
        Assert.Equal("Kept", page.Value("txtmessage").Trim());
        Assert.Equal(0, Count("Feedback", "fullname = {0}", name));
    }

    [Fact]
    public void FeedbackClearEmptiesTheBoxes()
    {
        var page = browser.Post(browser.Get("Feedback.aspx"), Fields("txtfullname", "Someone", "txtmessage", "Hello"), "Button1");
        Assert.Equal("", page.Value("txtfullname"));
        Assert.Equal("", page.Value("txtmessage").Trim());
    }

    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

    Page Admission(string name, string photo, string certificate)
    {
        var page = browser.Get("OnlineAdmissionForm.aspx");
        return browser.Post(page, Fields("txtstudentname", name, "txtdob", "2018-05-04", "ddlgender", "Female", "ddlreligion", "Christian",
                "txtclassadmitted", "II", "txtfather", "F", "txtmother", "M", "txtaddress", "Road 2", "txtmobileno", "9123456789"),
            "btnSubmit", files: new() { ["FileUpload1"] = (photo, Png), ["FileUpload2"] = (certificate, Png) });
    }

    [Fact]
    public void AdmissionWithTwoImagesIsStoredWithBothFiles()
    {
        var name = Unique("Applicant ");
        Admission(name, "photo.png", "birth.jpg");
        Assert.Equal(1, Count("tblOnlineAdm", "fullname = {0} and gender = 'Female' and religion = 'Christian' and mobile = '9123456789'", name));
        var photo = (string)site.Scalar($"select studentphoto from tblOnlineAdm where fullname = '{name}'");
        var bc = (string)site.Scalar($"select bc from tblOnlineAdm where fullname = '{name}'");
        Assert.Matches(@"^~/images/\w+\.png$", photo);
        Assert.Matches(@"^~/images/\w+\.jpg$", bc);
        foreach (var path in new[] { photo, bc })
        {
            var file = Path.Combine(Site.Root, "src", path[2..]);
            Assert.Equal(Png, File.ReadAllBytes(file));
            File.Delete(file);
        }
    }

    [Fact]
    public void AdmissionWithANonImageFileStoresNothing()
    {
        var name = Unique("Applicant ");
        Admission(name, "photo.png", "birth.txt");
        Assert.Equal(0, Count("tblOnlineAdm", "fullname = {0}", name));
    }

    Page Register(string user, string email, string password, string confirm) =>
        browser.Post(browser.Get("Register.aspx"), Fields("txtUserName", user, "txtPassword", password, "confirmPassword", confirm,
            "txtEmail", email, "txtPhone", "9988776655"), "btnSubmit");

    [Fact]
    public void RegisterStoresAUserLogin()
    {
        var user = Unique("user");
        Register(user, user + "@example.com", "secret1", "secret1");
        Assert.Equal(1, Count("tbl_user_login", "user_name = {0} and login_email = {1} and login_password = {2} and role_id = 2 and phone_no = '9988776655'",
            user, user + "@example.com", Hash("secret1")));
        Assert.EndsWith("/Students/StudentHome.aspx", LoginTests.LogIn(new Browser(), user, "secret1").Url.AbsolutePath);
    }

    [Fact]
    public void RegisterRefusesADuplicateAndAPasswordMismatch()
    {
        var user = Unique("user");
        Register(user, user + "@example.com", "secret1", "secret1");
        var page = Register(user, user + "@example.com", "other", "other");
        Assert.Contains("User name and password already exists", page.Text);
        page = Register(user, "other" + user + "@example.com", "other", "other");
        Assert.Contains("User name and password already exists", page.Text);
        Assert.Equal(1, Count("tbl_user_login", "user_name = {0}", user));

        var other = Unique("user");
        page = Register(other, other + "@example.com", "secret1", "secret2");
        Assert.Contains("Passwords do not matched", page.Text);
        Assert.Equal(0, Count("tbl_user_login", "user_name = {0}", other));
    }

    [Fact]
    public void StudentSignsUpThenLogsIn()
    {
        var (classId, studentId, regdid, name) = Student();
        var page = ChooseStudent(classId, studentId);
        Assert.Equal(regdid, page.Value("txtloginname"));
        page = browser.Post(page, Fields("txtmobileno", "9000000001", "txtloginpassword", "pupil1"), "btnSubmit");
        Assert.Contains("Records have been saved successfully. Please Login.", page.Html);
        Assert.Equal(1, Count("tbl_user_login", $"id = {studentId} and login_name = {{0}} and login_password = {{1}} and role_id = 2", regdid, Hash("pupil1")));

        page = browser.Post(ChooseStudent(classId, studentId), Fields("txtmobileno", "9000000001", "txtloginpassword", "again"), "btnSubmit");
        Assert.Contains("You are already registered user.", page.Text);
        page = browser.PostBack(page, "Login");
        Assert.EndsWith("/Login.aspx", page.Url.AbsolutePath);

        page = LoginTests.LogIn(new Browser(), regdid, "pupil1");
        Assert.EndsWith("/Students/StudentHome.aspx", page.Url.AbsolutePath);
        Assert.Contains(name, page.Text);
    }

    [Fact]
    public void StudentSignUpWithAnotherMobileIsRefused()
    {
        var (classId, studentId, regdid, _) = Student();
        var page = browser.Post(ChooseStudent(classId, studentId), Fields("txtmobileno", "9000000002", "txtloginpassword", "pupil1"), "btnSubmit");
        Assert.Contains("Mobile Number is not found", page.Text);
        Assert.Equal(0, Count("tbl_user_login", "login_name = {0}", regdid));
    }

    [Fact]
    public void StaffSignsUpThenLogsInToTheStaffHome()
    {
        int Staff()
        {
            var id = Convert.ToInt32(site.Scalar("select ifnull(max(staffid), 0) + 1 from tblstaff"));
            site.Sql("insert into tblStaff (staffid, regdid, staffname, address, mobileno, gender, joindate, status, qualification, salary, IsActive) " +
                "values (@id, @r, @n, 'Road 3', '9111111111', 'Female', '2026-01-01', 'Permanent', 'MA', 20000, 1)",
                ("@id", id), ("@r", "STF" + id), ("@n", Unique("Teacher ")));
            return id;
        }
        var staffId = Staff();
        var regdid = "STF" + staffId;
        var login = Unique("teacher");
        Page SignUp(string mobile, string loginName = null, int? staff = null)
        {
            var page = browser.Post(browser.Get("SignupStaff.aspx"), Fields("ddlstaff", (staff ?? staffId).ToString()), target: "ddlstaff");
            return browser.Post(page, Fields("txtmobileno", mobile, "txtloginname", loginName ?? login, "txtloginpassword", "staff1"), "btnSubmit");
        }

        Assert.Contains("Mobile Number is not found", SignUp("9111111112").Text);
        Assert.Equal(0, Count("tbl_user_login", "login_name = {0}", login));

        Assert.Contains("Records have been saved successfully. Please Login.", SignUp("9111111111").Html);
        Assert.Equal(1, Count("tbl_user_login", "regdid = {0} and login_name = {1} and login_password = {2} and role_id = 3", regdid, login, Hash("staff1")));
        Assert.Contains("You are already registered user.", SignUp("9111111111").Text);
        Assert.Contains("You are already registered user.", SignUp("9111111111", login + "b").Text);
        Assert.Equal(1, Count("tbl_user_login", "regdid = {0}", regdid));

        // Another staff member can't take the same login name.
        var other = Staff();
        Assert.Contains("You are already registered user.", SignUp("9111111111", staff: other).Text);
        Assert.Equal(0, Count("tbl_user_login", "regdid = {0}", "STF" + other));

        var home = LoginTests.LogIn(new Browser(), login, "staff1");
        Assert.EndsWith("/Staffs/StaffHome.aspx", home.Url.AbsolutePath);
        Assert.Contains("Welcome, " + login, home.Text);
    }
}
