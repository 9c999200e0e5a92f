<%@ Page Title="Staff Payment" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="StaffPayment.aspx.cs" Inherits="MiriTra.Admin.StaffPayment" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Staff Payment</h2>
    <p>Staff <asp:TextBox ID="txtclass" runat="server" /></p>
    <p>Month <asp:TextBox ID="TextBox1" runat="server" /></p>
    <p>Amount <asp:TextBox ID="TextBox2" runat="server" /></p>
    <p>Remarks <asp:TextBox ID="TextBox3" runat="server" /></p>
</asp:Content>
