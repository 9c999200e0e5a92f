<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PrincipalMessage.aspx.cs" Inherits="MiriTra.PrincipalMessage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Principal's Message</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="VALMEMEXHomepage.aspx">Home</a></p>
        <h2>Principal's Message</h2>
        <p>Dear parents and students, welcome to VALMEMEX School. We want every child to learn with joy,
            to grow in character and to find their own strengths. Our doors are open to you.</p>
        <p>The Principal</p>
    </form>
</body>
</html>
