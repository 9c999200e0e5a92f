/*
 * Drives the admin pages for staff, staff advances, gallery images, feedback and comments, and the
 * school profile. Each test uses a logged-in Browser and checks both the page output and the rows
 * it reads through site.Scalar. Each test instance draws a short hex tag and puts it into names,
 * particulars and messages, so it can find its rows among those of other tests. Staff and advances
 * are mostly inserted straight into the tables with NewStaff and NewAdvance, and the pages are
 * then driven through grid buttons found by ButtonIn. The tests that save the profile put the
 * admin login columns back in a finally block, so later logins are unaffected.
 */
using System.Globalization;
using Xunit;

namespace SiteTests;

/// <summary>Staff, staff advances, gallery images, feedback and comment lists, school profile.</summary>
[Collection("site")]
public class AdminStaffTests(Site site)
{
    readonly Browser admin = LoginTests.Admin();
    /// <summary>
    /// Eight hex digits, new for each test instance. Hex digits only, so the tag can go inside
    /// single-quoted SQL literals.
    /// </summary>
    readonly string tag = Guid.NewGuid().ToString("N")[..8];

    /// <summary>The name of the button with the given caption in the grid row holding the text.</summary>
    static string ButtonIn(Page page, string rowText, string caption) =>
        page.Doc.QuerySelectorAll("tr").Last(tr => tr.TextContent.Contains(rowText))
            .QuerySelector($"input[value='{caption}']").GetAttribute("name");

    /// <summary>Puts a staff member straight into tblStaff and returns the id.</summary>
    long NewStaff(string name)
    {
        // Takes the largest numeric staffid plus one, or 1000 when the table is empty. The
        // registration id becomes "STF" plus the id, so id 1004 gets STF1004.
        var id = Convert.ToInt64(site.Scalar("select coalesce(max(cast(staffid as int)), 999) + 1 from tblStaff"));
        // The fixed values, such as the join date and the Permanent status, are what the Edit test
        // expects to see loaded into the form.
        site.Sql("insert into tblStaff (staffid, regdid, staffname, address, mobileno, gender, joindate, status, qualification, salary, IsActive) " +
            "values (@id, @regd, @name, 'Main Road', '9000000000', 'Male', '2024-06-01', 'Permanent', 'B.Ed', 20000, 1)",
            ("@id", id), ("@regd", "STF" + id), ("@name", name));
        return id;
    }

    /// <summary>
    /// Every advance gets the same date and the particulars "festival", which the View test reads
    /// back.
    /// </summary>
    void NewAdvance(long staffid, decimal amount) =>
        site.Sql("insert into tbladvance (staffid, advancedate, amount, particulars, IsActive) values (@s, '2025-01-10', @a, 'festival', 1)",
            ("@s", staffid), ("@a", amount));

    /// <summary>
    /// Formats with thousands separators and two decimals in the invariant culture, so 12345.5
    /// becomes "12,345.50", the same form as the grid footer.
    /// </summary>
    static string Total(decimal sum) => sum.ToString("N2", CultureInfo.InvariantCulture);

    [Fact]
    public void SubmitStoresTheStaffMemberUnderTheNextId()
    {
        var page = admin.Get("Admin/AddStaff.aspx");
        // The next id is computed the same way as in NewStaff, and it must match the hidden fields
        // that the page filled before any submit.
        var expected = Convert.ToInt64(site.Scalar("select coalesce(max(cast(staffid as int)), 999) + 1 from tblStaff"));
        Assert.Equal(expected.ToString(), page.Value("hddautostaffid"));
        Assert.Equal("STF" + expected, page.Value("hddstaffregdid"));

        page = admin.Post(page, new()
        {
            ["txtstaff"] = "Asha " + tag, ["txtaddress"] = "Hill Road", ["txtmobile"] = "9800000001", ["ddlgender"] = "Female",
            ["txtjoindate"] = "2024-07-01", ["ddlstatus"] = "Temporary", ["txtquli"] = "M.Sc", ["txtbasicsalary"] = "31000",
        }, "btnSubmit");

        Assert.Contains("Asha " + tag, page.Text);
        // Scalar returns null when no row matches, so any difference in id, name, gender, status
        // or active flag fails this check.
        Assert.Equal("STF" + expected, site.Scalar($"select regdid from tblStaff where staffid = {expected} and staffname = 'Asha {tag}' and gender = 'Female' and status = 'Temporary' and IsActive = 1"));
    }

    [Fact]
    public void EditLoadsTheRowAndUpdateSavesIt()
    {
        var id = NewStaff("Bina " + tag);
        var page = admin.Get("Admin/AddStaff.aspx");
        // Edit loads the row into the form; the update below then posts only the changed fields
        // over the loaded ones.
        page = admin.Post(page, button: ButtonIn(page, "Bina " + tag, "Edit"));
        Assert.Equal("Bina " + tag, page.Value("txtstaff"));
        Assert.Equal("2024-06-01", page.Value("txtjoindate"));
        Assert.NotNull(page.Doc.QuerySelector("select[id$='ddlstatus'] option[selected][value='Permanent']"));

        page = admin.Post(page, new() { ["txtstaff"] = "Bina R " + tag, ["ddlgender"] = "Female", ["txtbasicsalary"] = "25000" }, "btnupdate");

        Assert.Contains("Staff Records Updated Successfully.", page.Text);
        Assert.Contains("Bina R " + tag, page.Text);
        Assert.Equal(1L, site.Scalar($"select count(*) from tblStaff where staffid = {id} and staffname = 'Bina R {tag}' and gender = 'Female' and salary = 25000"));
    }

    [Fact]
    public void DeleteIsRefusedWhileTheStaffMemberHasAdvancesAndOtherwiseDeactivates()
    {
        var busy = NewStaff("Chandra " + tag);
        NewAdvance(busy, 500);
        var free = NewStaff("Deepa " + tag);

        var page = admin.Get("Admin/AddStaff.aspx");
        // The first member has an advance, so the delete is refused and IsActive stays 1.
        page = admin.Post(page, button: ButtonIn(page, "Chandra " + tag, "Delete"));
        Assert.Contains("Unable to delete..Already in use in staff advance entry", page.Text);
        Assert.Equal(1L, site.Scalar($"select IsActive from tblStaff where staffid = {busy}"));

        // The second member has no advances, so the delete only sets IsActive to 0 and takes the
        // name off the list.
        page = admin.Post(page, button: ButtonIn(page, "Deepa " + tag, "Delete"));
        Assert.Contains("Deleted Successfully.", page.Text);
        Assert.DoesNotContain("Deepa " + tag, page.Text);
        Assert.Equal(0L, site.Scalar($"select IsActive from tblStaff where staffid = {free}"));
    }

    [Fact]
    public void SubmittedAdvanceIsStoredAndTotalled()
    {
        var id = NewStaff("Esha " + tag);
        var page = admin.Get("Admin/StaffAdvance.aspx");
        page = admin.Post(page, new() { ["ddlstaffname"] = id.ToString(), ["txtdate"] = "2025-02-03", ["txtamount"] = "1250.50", ["txtparticulars"] = "books " + tag }, "btnsubmit");

        Assert.Contains("Saved Successfully.", page.Text);
        Assert.Equal(1250.5, Convert.ToDouble(site.Scalar($"select amount from tbladvance where staffid = {id} and particulars = 'books {tag}' and IsActive = 1")));
        // Footer cells 3 and 4 hold the "Total" caption and the sum.
        var footer = page.Doc.QuerySelectorAll("table[id$='gvadvance'] tr").Last(tr => tr.TextContent.Contains("Total")).Children;
        Assert.Equal("Total", footer[3].TextContent);
        // The expected total covers every active advance of existing staff, not just this test's
        // advance, because the unfiltered grid lists them all.
        Assert.Equal(Total(Convert.ToDecimal(site.Scalar("select sum(amount) from tbladvance where IsActive = 1 and staffid in (select staffid from tblStaff)"))), footer[4].TextContent);
    }

    [Fact]
    public void SearchListsAndTotalsTheStaffWhoseNameStartsWithTheText_ClearListsAll()
    {
        NewAdvance(NewStaff("Fx" + tag + " One"), 100);
        NewAdvance(NewStaff("Fx" + tag + " Two"), 250.25m);
        NewAdvance(NewStaff("Gy" + tag), 999);

        // The search matches names that start with the text, so the third member's advance is left
        // out.
        var page = admin.Post(admin.Get("Admin/StaffAdvance.aspx"), new() { ["txtSearch"] = "Fx" + tag }, "btnsearch");

        var rows = page.Doc.QuerySelectorAll("table[id$='gvadvance'] tr");
        // Four rows are expected: a header, the two matching advances and the footer.
        Assert.Equal(4, rows.Length);
        Assert.All(rows.Skip(1).Take(2), row => Assert.StartsWith("Fx" + tag, row.Children[2].TextContent));
        // The footer total here is 100 + 250.25 = 350.25.
        Assert.Equal(["Total", "350.25"], rows[3].Children.Skip(3).Take(2).Select(c => c.TextContent));
        // When nothing matches, the grid renders no rows at all, not even a header.
        Assert.Empty(admin.Post(page, new() { ["txtSearch"] = "Nobody" + tag }, "btnsearch").Doc.QuerySelectorAll("table[id$='gvadvance'] tr"));

        // Clear drops the search, so the footer again totals every active advance.
        page = admin.Post(page, button: "btnClear");
        Assert.Equal(Total(Convert.ToDecimal(site.Scalar("select sum(amount) from tbladvance where IsActive = 1 and staffid in (select staffid from tblStaff)"))),
            page.Doc.QuerySelectorAll("table[id$='gvadvance'] tr").Last(tr => tr.TextContent.Contains("Total")).Children[4].TextContent);
    }

    [Fact]
    public void AdvanceAmountThatIsNotANumberShowsTheDatabaseError()
    {
        var id = NewStaff("Isha " + tag);
        var page = admin.Post(admin.Get("Admin/StaffAdvance.aspx"), new() { ["ddlstaffname"] = id.ToString(), ["txtdate"] = "2025-02-03", ["txtamount"] = "lots" }, "btnsubmit");
        Assert.Contains("Error converting data type nvarchar to numeric", page.Value("lblMessage"));
        // The refused amount writes no advance for this staff member.
        Assert.Equal(0L, site.Scalar($"select count(*) from tbladvance where staffid = {id}"));
    }

    [Fact]
    public void ViewThenUpdateChangesTheAdvance_DeleteRemovesIt()
    {
        var id = NewStaff("Hari" + tag);
        NewAdvance(id, 700);
        var page = admin.Post(admin.Get("Admin/StaffAdvance.aspx"), new() { ["txtSearch"] = "Hari" + tag }, "btnsearch");

        // View fills the form from the stored advance and keeps the row so that Update changes it.
        page = admin.Post(page, button: ButtonIn(page, "Hari" + tag, "View"));
        Assert.Equal("2025-01-10", page.Value("txtdate"));
        Assert.Equal("festival", page.Value("txtparticulars"));
        Assert.NotNull(page.Doc.QuerySelector($"select[id$='ddlstaffname'] option[selected][value='{id}']"));
        page = admin.Post(page, new() { ["txtamount"] = "800", ["txtparticulars"] = "rent & fuel " + tag }, "btnUpdate");
        Assert.Equal(800.0, Convert.ToDouble(site.Scalar($"select amount from tbladvance where staffid = {id} and particulars = 'rent & fuel {tag}'")));
        // The form is back to a new entry: Submit adds a second advance and leaves the first as it is.
        Assert.Null(page.Doc.QuerySelector("input[id$='btnUpdate']"));
        admin.Post(page, new() { ["ddlstaffname"] = id.ToString(), ["txtdate"] = "2025-03-01", ["txtamount"] = "50", ["txtparticulars"] = "bus" }, "btnsubmit");
        Assert.Equal(2L, site.Scalar($"select count(*) from tbladvance where staffid = {id}"));
        // Removes the extra advance again, so that the loop below matches exactly one row.
        site.Sql("delete from tbladvance where staffid = @s and particulars = 'bus'", ("@s", id));

        // View then Update keeps the particulars as stored, encoded characters and empty ones alike.
        foreach (var particulars in new[] { "rent & fuel " + tag, "" })
        {
            site.Sql("update tbladvance set particulars = @p where staffid = @s", ("@p", particulars), ("@s", id));
            page = admin.Post(admin.Get("Admin/StaffAdvance.aspx"), new() { ["txtSearch"] = "Hari" + tag }, "btnsearch");
            page = admin.Post(page, button: ButtonIn(page, "Hari" + tag, "View"));
            Assert.Equal(particulars, page.Value("txtparticulars"));
            // Only the amount is posted, so the particulars go back as View loaded them. On the
            // second pass the amount is already 900 from the first.
            admin.Post(page, new() { ["txtamount"] = "900" }, "btnUpdate");
            Assert.Equal(particulars, site.Scalar($"select particulars from tbladvance where staffid = {id} and amount = 900"));
        }

        page = admin.Post(admin.Get("Admin/StaffAdvance.aspx"), new() { ["txtSearch"] = "Hari" + tag }, "btnsearch");
        page = admin.Post(page, button: ButtonIn(page, "Hari" + tag, "Delete"));
        // The page must contain the sweetalert deleted call, and the advance must be gone from the
        // table.
        Assert.Contains("swal('Deleted!', 'Record is deleted', 'success')", page.Html);
        Assert.Equal(0L, site.Scalar($"select count(*) from tbladvance where staffid = {id}"));
    }

    [Fact]
    public void StaffPaymentPageRenders()
    {
        var page = admin.Get("Admin/StaffPayment.aspx");
        // The page must render exactly four text boxes with these id endings.
        Assert.Equal(4, page.Doc.QuerySelectorAll("input[id$='txtclass'], input[id$='TextBox1'], input[id$='TextBox2'], input[id$='TextBox3']").Length);
    }

    [Fact]
    public void UploadedImageIsSavedAndStoredForTheGallery_DeleteRemovesRowAndFile()
    {
        var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
        var file = "pic" + tag + ".png";
        var page = admin.Get("Admin/AddImages.aspx");
        // The upload is posted together with the fields for the content area and the description.
        page = admin.Post(page, new() { ["ddlContentArea"] = "Image Gallery", ["txtdescription"] = "Sports day " + tag },
            "btnUpload", files: new() { ["FileUpload1"] = (file, png) });

        var name = (string)site.Scalar($"select Name from tblImages where Description = 'Sports day {tag}' and ContentArea = 'Image Gallery'");
        // The stored name can carry something before the uploaded file name, but it must end with
        // that name.
        Assert.EndsWith(file, name);
        Assert.Equal("~/images/" + name, site.Scalar($"select ImgPath from tblImages where Name = '{name}'"));
        // The file is looked for under the site's src/images folder, and the bytes served from
        // images/ must match it.
        var saved = Path.Combine(Site.Root, "src", "images", name);
        Assert.Equal(png, File.ReadAllBytes(saved));
        Assert.Equal(png, admin.Raw("images/" + name).Content.ReadAsByteArrayAsync().Result);
        Assert.Contains(name, page.Text);

        // Delete must remove both the database row and the saved file.
        page = admin.Post(page, button: ButtonIn(page, name, "Delete"));
        Assert.DoesNotContain(name, page.Text);
        Assert.Equal(0L, site.Scalar($"select count(*) from tblImages where Name = '{name}'"));
        Assert.False(File.Exists(saved));

        // A refused file type stores no row, so the gallery shows no missing picture.
        page = admin.Post(page, new() { ["ddlContentArea"] = "Image Gallery", ["txtdescription"] = "Notes " + tag },
            "btnUpload", files: new() { ["FileUpload1"] = ("notes" + tag + ".txt", "notes"u8.ToArray()) });
        Assert.Contains("You can upload only jpg, gif, swf, bmp files", page.Text);
        Assert.Equal(0L, site.Scalar($"select count(*) from tblImages where Description = 'Notes {tag}'"));
        // A fresh browser that is not logged in fetches the public gallery, and the refused file's
        // name must not appear there.
        Assert.DoesNotContain("notes" + tag, new Browser().Get("ImageGallery.aspx").Html);
    }

    [Theory]
    [InlineData("Admin/DisplayFeedback.aspx", "insert into Feedback (fullname, email, mobileno, message, createdate) values ('Visitor', 'v@x.org', '9000000002', @m, '2025-03-01')", "select count(*) from Feedback where message = @m")]
    [InlineData("Admin/StudentComment.aspx", "insert into tblcommentbox (sendto, subject, message, createdate) values ('Principal', 'Library', @m, '2025-03-01')", "select count(*) from tblcommentbox where message = @m")]
    public void ListShowsTheEntryAndDeleteRemovesIt(string path, string insert, string count)
    {
        var message = "Message " + tag;
        site.Sql(insert, ("@m", message));
        var page = admin.Get(path);
        Assert.Contains(message, page.Text);

        page = admin.Post(page, button: ButtonIn(page, message, "Delete"));
        Assert.DoesNotContain(message, page.Text);
        Assert.Contains("swal('Deleted!', 'Record is deleted', 'success')", page.Html);
        // Scalar gets no parameters here, so the @m placeholder is replaced with the quoted
        // message before the count runs.
        Assert.Equal(0L, site.Scalar(count.Replace("@m", $"'{message}'")));
    }

    [Fact]
    public void DifferingPasswordsAreRefused()
    {
        var before = site.Scalar("select login_password from tbl_user_login where role_id = 1");
        var page = admin.Get("Admin/SchoolProfile.aspx");
        page = admin.Post(page, new() { ["txtpassword"] = "one" + tag, ["txtconfirmpassword"] = "two" + tag }, "btnSubmit");

        Assert.Contains("Sorry, You didnt typed your password correctly.  Please type again.", page.Text);
        // The stored password must match the value read before the post.
        Assert.Equal(before, site.Scalar("select login_password from tbl_user_login where role_id = 1"));
    }

    [Fact]
    public void SavedProfileChangesTheAdminNameAndPassword()
    {
        var user = site.Scalar("select user_name from tbl_user_login where role_id = 1");
        var password = site.Scalar("select login_password from tbl_user_login where role_id = 1");
        try
        {
            var page = admin.Get("Admin/SchoolProfile.aspx");
            Assert.Equal(site.Scalar("select COMPANY from SchoolProfile where ID = 1"), page.Value("txtCompany"));
            // The user name, both password boxes and the phone number are posted; all other fields
            // go back as the page loaded them.
            page = admin.Post(page, new() { ["txtusername"] = "head" + tag, ["txtpassword"] = "new" + tag, ["txtconfirmpassword"] = "new" + tag, ["txtPhone"] = "0612" + tag }, "btnSubmit");

            Assert.Equal("0612" + tag, page.Value("txtPhone"));
            // Landing on Login.aspx means the login was refused. Both the old password and the old
            // name with the new password must fail, and only the new name with the new password
            // reaches AdminHome.
            Assert.EndsWith("/Login.aspx", LoginTests.LogIn(new Browser(), "admin", "admin123").Url.AbsolutePath);
            Assert.EndsWith("/Login.aspx", LoginTests.LogIn(new Browser(), "admin", "new" + tag).Url.AbsolutePath);
            Assert.EndsWith("/Admin/AdminHome.aspx", LoginTests.LogIn(new Browser(), "head" + tag, "new" + tag).Url.AbsolutePath);
        }
        finally
        {
            // Restores the user name, login name and password read at the start, even when an
            // assertion above has failed.
            site.Sql("update tbl_user_login set user_name = @u, login_name = @u, login_password = @p where role_id = 1", ("@u", user), ("@p", password));
        }
    }

    [Fact]
    public void ProfileSavedWithoutRetypingThePasswordsKeepsThem()
    {
        var user = site.Scalar("select user_name from tbl_user_login where role_id = 1");
        try
        {
            // Nothing is typed into the password boxes, and the save must still store the email
            // password.
            var page = admin.Post(admin.Get("Admin/SchoolProfile.aspx"), new() { ["txtEmailPassword"] = "mail " + tag }, "btnSubmit");
            Assert.Equal("mail " + tag, site.Scalar("select EMAILPASSWORD from SchoolProfile where ID = 1"));
            page = admin.Post(admin.Get("Admin/SchoolProfile.aspx"), new() { ["txtPhone"] = "0700" + tag }, "btnSubmit");

            Assert.Equal("0700" + tag, page.Value("txtPhone"));
            Assert.Equal("mail " + tag, site.Scalar("select EMAILPASSWORD from SchoolProfile where ID = 1"));
            // The original admin password still works with the user name the page shows, so the
            // blank password boxes changed nothing.
            Assert.EndsWith("/Admin/AdminHome.aspx", LoginTests.LogIn(new Browser(), page.Value("txtusername"), "admin123").Url.AbsolutePath);
        }
        finally
        {
            // Only the name columns are put back, because this test never changes the password.
            site.Sql("update tbl_user_login set user_name = @u, login_name = @u where role_id = 1", ("@u", user));
        }
    }
}
