<%@ Page Title="Comment Box" Language="C#" MasterPageFile="~/Students/studentMaster.Master" AutoEventWireup="true" CodeBehind="CommentBox.aspx.cs" Inherits="MiriTra.Students.CommentBox" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="lblMessage" runat="server" Text="Comment Box" /></h2>
    <table>
        <tr><td>To</td><td><asp:TextBox ID="txtto" runat="server" /></td></tr>
        <tr><td>Subject</td><td><asp:TextBox ID="txtsubject" runat="server" /></td></tr>
        <tr><td>Message</td><td><asp:TextBox ID="txtmessage" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /></td></tr>
        <tr><td></td><td>
            <asp:Button ID="btnsend" runat="server" Text="Send" OnClick="btnsend_Click" />
            <asp:Button ID="Button1" runat="server" Text="Cancel" /></td></tr>
    </table>
</asp:Content>
