<%@ Page Title="Sessions" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="Session.aspx.cs" Inherits="MiriTra.Admin.Session" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Sessions</h2>
    <asp:HiddenField ID="HiddenField1" runat="server" />
    <p>Session ID: <asp:Label ID="lblsessionid" runat="server" /></p>
    <p><asp:Label ID="Label1" runat="server" Text="Session" AssociatedControlID="txtsession" />
        <asp:TextBox ID="txtsession" runat="server" /></p>
    <p><asp:Label ID="Label2" runat="server" Text="Date from" AssociatedControlID="txtdatefrom" />
        <asp:TextBox ID="txtdatefrom" runat="server" /></p>
    <p><asp:Label ID="Label3" runat="server" Text="Date to" AssociatedControlID="txtdateto" />
        <asp:TextBox ID="txtdateto" runat="server" /></p>
    <p>Status:
        <asp:RadioButton ID="RadioButton1" runat="server" GroupName="Status" Text="Active" Checked="true" />
        <asp:RadioButton ID="RadioButton2" runat="server" GroupName="Status" Text="Inactive" /></p>
    <p><asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
        <asp:Label ID="lblmessage" runat="server" /></p>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true"
        OnRowCommand="GridView1_RowCommand" OnRowDeleting="GridView1_RowDeleting">
    </asp:GridView>
</asp:Content>
