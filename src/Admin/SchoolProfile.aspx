<%@ Page Title="School Profile" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="SchoolProfile.aspx.cs" Inherits="MiriTra.Admin.SchoolProfile" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>School Profile</h2>
    <p>Admin user name <asp:TextBox ID="txtusername" runat="server" /></p>
    <p>Password <asp:TextBox ID="txtpassword" runat="server" TextMode="Password" /></p>
    <p>Confirm password <asp:TextBox ID="txtconfirmpassword" runat="server" TextMode="Password" /></p>
    <p>Title <asp:TextBox ID="txtTitle" runat="server" /></p>
    <p>School name <asp:TextBox ID="txtCompany" runat="server" /></p>
    <p>Phone <asp:TextBox ID="txtPhone" runat="server" /></p>
    <p>Address <asp:TextBox ID="txtAddress" runat="server" TextMode="MultiLine" /></p>
    <p>City <asp:TextBox ID="txtCity" runat="server" /></p>
    <p>State <asp:TextBox ID="txtState" runat="server" /></p>
    <p>Zip code <asp:TextBox ID="txtZipcode" runat="server" /></p>
    <p>Email <asp:TextBox ID="txtEmail" runat="server" /></p>
    <p>Email password <asp:TextBox ID="txtEmailPassword" runat="server" TextMode="Password" /></p>
    <p><asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" /></p>
    <p><asp:Label ID="Label1" runat="server" /></p>
</asp:Content>
