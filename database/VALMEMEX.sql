-- VALMEMEX school site database schema (T-SQL, SQL Server). Batches are separated by GO.
-- Column order matters: several pages read columns by position.

CREATE TABLE tbl_user_login (
    id INT NULL,
    user_name NVARCHAR(100) NULL,
    login_email NVARCHAR(200) NULL,
    login_name NVARCHAR(100) NULL,
    login_password NVARCHAR(200) NULL,
    role_id INT NULL,
    phone_no NVARCHAR(50) NULL,
    regdid NVARCHAR(50) NULL,
    createddate DATETIME NULL
)
GO

CREATE TABLE tblSession (
    SessionID INT NOT NULL PRIMARY KEY,
    Session NVARCHAR(50) NULL,
    StartDate NVARCHAR(50) NULL,
    EndDate NVARCHAR(50) NULL,
    Status NVARCHAR(50) NULL,
    CreatedDate DATETIME NULL
)
GO

CREATE TABLE tblClass (
    ClassID INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ClassName NVARCHAR(50) NULL,
    CreatedDate DATETIME NULL
)
GO

CREATE TABLE tblBusRoute (
    BusRouteID INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BusRouteName NVARCHAR(200) NULL,
    BusRouteFee DECIMAL NULL,
    IsActive BIT NULL
)
GO

CREATE TABLE tblfeeplan (
    feeplanid INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    classid INT NULL,
    sessionid INT NULL,
    feename NVARCHAR(200) NULL,
    feeamount DECIMAL NULL
)
GO

CREATE TABLE tbldiscount (
    discountid INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    classid INT NULL,
    studentid INT NULL,
    totaldiscount DECIMAL NULL,
    particulars NVARCHAR(200) NULL
)
GO

CREATE TABLE tblStudent (
    studentid INT NOT NULL PRIMARY KEY,
    sessionid INT NULL,
    classid INT NULL,
    busrouteid INT NULL,
    studentname NVARCHAR(100) NULL,
    regdid NVARCHAR(50) NULL,
    fathername NVARCHAR(100) NULL,
    mothername NVARCHAR(100) NULL,
    dob NVARCHAR(50) NULL,
    gender NVARCHAR(20) NULL,
    category NVARCHAR(50) NULL,
    religion NVARCHAR(50) NULL,
    admissiondate NVARCHAR(50) NULL,
    address NVARCHAR(MAX) NULL,
    mobileno NVARCHAR(50) NULL,
    photo VARBINARY(MAX) NULL,
    studenttype NVARCHAR(50) NULL
)
GO

CREATE TABLE tblfeepayment (
    FPId INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    studentid INT NULL,
    classid INT NULL,
    coursefee DECIMAL NULL,
    busfee DECIMAL NULL,
    discount DECIMAL NULL,
    totalfee DECIMAL NULL,
    firstinst DECIMAL NULL,
    date1 NVARCHAR(50) NULL,
    secondinst DECIMAL NULL,
    date2 NVARCHAR(50) NULL,
    thirdinst DECIMAL NULL,
    date3 NVARCHAR(50) NULL,
    fourthinst DECIMAL NULL,
    date4 NVARCHAR(50) NULL,
    totalreceived DECIMAL NULL,
    totalbalance DECIMAL NULL,
    feestatus NVARCHAR(50) NULL
)
GO

CREATE TABLE tblstaff (
    staffid INT NOT NULL PRIMARY KEY,
    regdid NVARCHAR(50) NULL,
    staffname NVARCHAR(100) NULL,
    address NVARCHAR(MAX) NULL,
    mobileno NVARCHAR(50) NULL,
    gender NVARCHAR(20) NULL,
    joindate NVARCHAR(50) NULL,
    status NVARCHAR(50) NULL,
    qualification NVARCHAR(200) NULL,
    salary DECIMAL NULL,
    IsActive BIT NULL
)
GO

CREATE TABLE tbladvance (
    advanceid INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    staffid INT NULL,
    advancedate NVARCHAR(50) NULL,
    amount DECIMAL(18,2) NULL,
    particulars NVARCHAR(200) NULL,
    IsActive BIT NULL
)
GO

CREATE TABLE tblImages (
    imageid INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name NVARCHAR(200) NULL,
    ImgPath NVARCHAR(500) NULL,
    Description NVARCHAR(MAX) NULL,
    ContentArea NVARCHAR(100) NULL
)
GO

CREATE TABLE Feedback (
    feedbackid INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    fullname NVARCHAR(100) NULL,
    email NVARCHAR(200) NULL,
    mobileno NVARCHAR(50) NULL,
    message NVARCHAR(MAX) NULL,
    createdate DATETIME NULL
)
GO

CREATE TABLE tblcommentbox (
    commentid INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    sendto NVARCHAR(100) NULL,
    subject NVARCHAR(200) NULL,
    message NVARCHAR(MAX) NULL,
    createdate DATETIME NULL
)
GO

CREATE TABLE tblOnlineAdm (
    id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    fullname NVARCHAR(100) NULL,
    dob NVARCHAR(50) NULL,
    gender NVARCHAR(20) NULL,
    enrolltype NVARCHAR(50) NULL,
    category NVARCHAR(50) NULL,
    religion NVARCHAR(50) NULL,
    nationality NVARCHAR(50) NULL,
    preschool NVARCHAR(200) NULL,
    preclass NVARCHAR(50) NULL,
    classtoadmitted NVARCHAR(50) NULL,
    fathername NVARCHAR(100) NULL,
    mothername NVARCHAR(100) NULL,
    address NVARCHAR(MAX) NULL,
    mobile NVARCHAR(50) NULL,
    studentphoto NVARCHAR(500) NULL,
    bc NVARCHAR(500) NULL
)
GO

CREATE TABLE SchoolProfile (
    ID INT NOT NULL PRIMARY KEY,
    USERNAME NVARCHAR(100) NULL,
    PASSWORD NVARCHAR(200) NULL,
    CONFIRMPASSWORD NVARCHAR(200) NULL,
    ADDRESS NVARCHAR(MAX) NULL,
    TITLE NVARCHAR(200) NULL,
    COMPANY NVARCHAR(200) NULL,
    PHONENO NVARCHAR(50) NULL,
    EMAIL NVARCHAR(200) NULL,
    EMAILPASSWORD NVARCHAR(200) NULL
)
GO

-- Fee receipt: one student's fee payment with the student's and class's names.
CREATE PROCEDURE sp_Feepayment @studentid INT
AS
BEGIN
    SELECT tblfeepayment.FPId, tblfeepayment.studentid, tblfeepayment.classid,
           tblfeepayment.coursefee, tblfeepayment.busfee, tblfeepayment.discount, tblfeepayment.totalfee,
           tblfeepayment.firstinst, tblfeepayment.date1, tblfeepayment.secondinst, tblfeepayment.date2,
           tblfeepayment.thirdinst, tblfeepayment.date3, tblfeepayment.fourthinst, tblfeepayment.date4,
           tblfeepayment.totalreceived, tblfeepayment.totalbalance, tblfeepayment.feestatus,
           tblStudent.studentname, tblClass.ClassName
    FROM tblfeepayment
    INNER JOIN tblStudent ON tblStudent.studentid = tblfeepayment.studentid
    LEFT JOIN tblClass ON tblClass.ClassID = tblfeepayment.classid
    WHERE tblfeepayment.studentid = @studentid
END
GO

-- Seed data: the administrator login (password admin123, stored as Base64(SHA256(UTF8))) and the school profile.
INSERT INTO tbl_user_login (user_name, login_email, login_name, login_password, role_id, phone_no, regdid, createddate)
VALUES ('admin', 'admin@example.com', 'admin', 'JAvlGPq9JyTdtvBO6x2llnRI1+gxwIyPqCKAn3THIKk=', 1, '', '', GETDATE())
GO

INSERT INTO SchoolProfile (ID, USERNAME, PASSWORD, CONFIRMPASSWORD, ADDRESS, TITLE, COMPANY, PHONENO, EMAIL, EMAILPASSWORD)
VALUES (1, 'admin', 'JAvlGPq9JyTdtvBO6x2llnRI1+gxwIyPqCKAn3THIKk=', 'JAvlGPq9JyTdtvBO6x2llnRI1+gxwIyPqCKAn3THIKk=',
        '1 School Road', 'VALMEMEX School', 'VALMEMEX', '0000000000', 'info@example.com', '')
GO
