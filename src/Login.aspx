<%@ Page Title="Login" Language="C#" MasterPageFile="~/VALMEMEXMaster.Master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="MiriTra.Login" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Login</h2>
    <p><asp:Label ID="Label2" runat="server" Text="Login name" AssociatedControlID="txtuserloginName" />
        <asp:TextBox ID="txtuserloginName" runat="server" /></p>
    <p><asp:Label ID="Label3" runat="server" Text="Password" AssociatedControlID="txtuserloginpass" />
        <asp:TextBox ID="txtuserloginpass" runat="server" TextMode="Password" /></p>
    <p><asp:CheckBox ID="CheckBox1" runat="server" Text="Remember me" /></p>
    <p><asp:Button ID="btnsignin" runat="server" Text="Sign in" OnClick="btnsignin_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
        <asp:LinkButton ID="lbForgotPass" runat="server" Text="Forgot password?" Visible="false" /></p>
</asp:Content>
