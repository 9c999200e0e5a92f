<%@ Page Title="Register" Language="C#" MasterPageFile="~/VALMEMEXMaster.Master" AutoEventWireup="true" CodeBehind="Register.aspx.cs" Inherits="MiriTra.Register" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Register</h2>
    <p><asp:Label ID="lblMessage" runat="server" /></p>
    <p>User name: <asp:TextBox ID="txtUserName" runat="server" /></p>
    <p>Password: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
    <p>Confirm password: <asp:TextBox ID="confirmPassword" runat="server" TextMode="Password" /></p>
    <p>Email: <asp:TextBox ID="txtEmail" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtEmail"
            ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Enter a valid email" ForeColor="Red" Display="Dynamic" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtEmail"
            ErrorMessage="Email is required" ForeColor="Red" Display="Dynamic" /></p>
    <p>Phone: <asp:TextBox ID="txtPhone" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="txtPhone"
            ValidationExpression="\d{10}" ErrorMessage="Enter a 10 digit phone number" ForeColor="Red" Display="Dynamic" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtPhone"
            ErrorMessage="Phone is required" ForeColor="Red" Display="Dynamic" /></p>
    <p><asp:Button ID="btnSubmit" runat="server" Text="Register" OnClick="btnSubmit_Click" /></p>
</asp:Content>
