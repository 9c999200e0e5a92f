<%@ Page Title="Feedback" Language="C#" MasterPageFile="~/VALMEMEXMaster.Master" AutoEventWireup="true" CodeBehind="Feedback.aspx.cs" Inherits="MiriTra.Feedback" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="Label1" runat="server" Text="Feedback" /></h2>
    <p>Full name: <asp:TextBox ID="txtfullname" runat="server" /></p>
    <p>Email: <asp:TextBox ID="txtemail" runat="server" /></p>
    <p>Mobile: <asp:TextBox ID="txtmobile" runat="server" /></p>
    <p>Message:<br /><asp:TextBox ID="txtmessage" runat="server" TextMode="MultiLine" Rows="5" Columns="50" /></p>
    <p><asp:Button ID="btnsend" runat="server" Text="Send" OnClick="btnsend_Click" />
        <asp:Button ID="Button1" runat="server" Text="Clear" OnClick="Button1_Click" /></p>
    <p><asp:Label ID="lblMessage" runat="server" Visible="false" /></p>
</asp:Content>
