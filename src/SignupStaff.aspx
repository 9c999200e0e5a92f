<%@ Page Title="Staff Sign Up" Language="C#" MasterPageFile="~/VALMEMEXMaster.Master" AutoEventWireup="true" CodeBehind="SignupStaff.aspx.cs" Inherits="MiriTra.SignupStaff" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Staff Sign Up</h2>
    <asp:Panel ID="Panel1" runat="server">
        <p>Staff name:
            <asp:DropDownList ID="ddlstaff" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlstaff_SelectedIndexChanged" />
            <asp:HiddenField ID="hddregdid" runat="server" /></p>
        <p>Mobile number: <asp:TextBox ID="txtmobileno" runat="server" />
            <asp:Label ID="checkmobileno" runat="server" Visible="false" /></p>
        <p>Login name: <asp:TextBox ID="txtloginname" runat="server" /></p>
        <p>Password: <asp:TextBox ID="txtloginpassword" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="Sign Up" OnClick="btnSubmit_Click" /></p>
        <p><asp:Label ID="lblMessage" runat="server" /></p>
    </asp:Panel>
</asp:Content>
