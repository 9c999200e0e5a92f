<%@ Page Title="Student Sign Up" Language="C#" MasterPageFile="~/VALMEMEXMaster.Master" AutoEventWireup="true" CodeBehind="SignUp.aspx.cs" Inherits="MiriTra.SignUp" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Student Sign Up</h2>
    <p>Class:
        <asp:DropDownList ID="ddlclass" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlclass_SelectedIndexChanged" /></p>
    <p>Student name:
        <asp:DropDownList ID="ddlstudentname" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlstudentname_SelectedIndexChanged" /></p>
    <p>Mobile number: <asp:TextBox ID="txtmobileno" runat="server" />
        <asp:Label ID="checkmobileno" runat="server" Visible="false" /></p>
    <p>Login name: <asp:TextBox ID="txtloginname" runat="server" ReadOnly="true" /></p>
    <p>Password: <asp:TextBox ID="txtloginpassword" runat="server" TextMode="Password" /></p>
    <p><asp:Button ID="btnSubmit" runat="server" Text="Sign Up" OnClick="btnSubmit_Click" /></p>
    <p><asp:Label ID="lblMessage" runat="server" />
        <asp:LinkButton ID="lnklogin" runat="server" Text="Login" Visible="false" OnClick="lnklogin_Click" /></p>
</asp:Content>
