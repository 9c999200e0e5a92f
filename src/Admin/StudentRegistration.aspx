<%@ Page Title="Student Registration" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="StudentRegistration.aspx.cs" Inherits="MiriTra.Admin.StudentRegistration" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Student Registration</h2>
    <table>
        <tr><td>Session</td><td><asp:DropDownList ID="ddlsession" runat="server" /></td></tr>
        <tr><td>Student ID</td><td><asp:Label ID="lblstudentid" runat="server" /></td></tr>
        <tr><td>Registration ID</td><td><asp:Label ID="lblregdid" runat="server" /></td></tr>
        <tr><td>Student Name</td><td><asp:TextBox ID="txtstudentname" runat="server" /></td></tr>
        <tr><td>Father's Name</td><td><asp:TextBox ID="txtfather" runat="server" /></td></tr>
        <tr><td>Mother's Name</td><td><asp:TextBox ID="txtmother" runat="server" /></td></tr>
        <tr><td>Date of Birth (BS)</td><td><asp:TextBox ID="txtdob" runat="server" /></td></tr>
        <tr><td>Gender</td><td>
            <asp:DropDownList ID="ddlgender" runat="server">
                <asp:ListItem>Male</asp:ListItem>
                <asp:ListItem>Female</asp:ListItem>
                <asp:ListItem>Other</asp:ListItem>
            </asp:DropDownList></td></tr>
        <tr><td>Category</td><td>
            <asp:DropDownList ID="ddlcategory" runat="server">
                <asp:ListItem>General</asp:ListItem>
                <asp:ListItem>OBC</asp:ListItem>
                <asp:ListItem>SC</asp:ListItem>
                <asp:ListItem>ST</asp:ListItem>
            </asp:DropDownList></td></tr>
        <tr><td>Religion</td><td>
            <asp:DropDownList ID="ddlreligion" runat="server">
                <asp:ListItem>Hindu</asp:ListItem>
                <asp:ListItem>Buddhist</asp:ListItem>
                <asp:ListItem>Muslim</asp:ListItem>
                <asp:ListItem>Christian</asp:ListItem>
                <asp:ListItem>Other</asp:ListItem>
            </asp:DropDownList></td></tr>
        <tr><td>Admission Date (BS)</td><td><asp:TextBox ID="txtadmdate" runat="server" /></td></tr>
        <tr><td>Class</td><td><asp:DropDownList ID="ddlclass" runat="server" /></td></tr>
        <tr><td>Address</td><td><asp:TextBox ID="txtaddress" runat="server" /></td></tr>
        <tr><td>Mobile No</td><td><asp:TextBox ID="txtmobileno" runat="server" /></td></tr>
        <tr><td>Photo</td><td><asp:FileUpload ID="fuphoto" runat="server" /></td></tr>
        <tr><td>Student Type</td><td>
            <asp:DropDownList ID="studenttype" runat="server">
                <asp:ListItem>Day Scholar</asp:ListItem>
                <asp:ListItem>Hosteller</asp:ListItem>
            </asp:DropDownList></td></tr>
        <tr><td>Bus Route</td><td><asp:DropDownList ID="ddlbusroute" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" /></td></tr>
    </table>
</asp:Content>
