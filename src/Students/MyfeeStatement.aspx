<%@ Page Title="My Fee Statement" Language="C#" MasterPageFile="~/Students/studentMaster.Master" AutoEventWireup="true" CodeBehind="MyfeeStatement.aspx.cs" Inherits="MiriTra.Students.MyfeeStatement" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="Label27" runat="server" Text="My Fee Statement" /></h2>
    <asp:HiddenField ID="hddloginname" runat="server" />
    <table>
        <tr><td><asp:Label ID="Label29" runat="server" Text="Name" /></td><td><asp:Label ID="lblname" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label31" runat="server" Text="Class" /></td><td><asp:Label ID="lblclass" runat="server" /></td></tr>
    </table>
    <h3><asp:Label ID="Label28" runat="server" Text="Instalments" /></h3>
    <table>
        <tr><td><asp:Label ID="Label3" runat="server" Text="First Instalment" /></td><td><asp:Label ID="lblfirstinst" runat="server" /></td>
            <td><asp:Label ID="Label1" runat="server" Text="Date" /></td><td><asp:Label ID="lbldate1" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label2" runat="server" Text="Second Instalment" /></td><td><asp:Label ID="lblsecondinst" runat="server" /></td>
            <td><asp:Label ID="Label7" runat="server" Text="Date" /></td><td><asp:Label ID="lbldate2" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label4" runat="server" Text="Third Instalment" /></td><td><asp:Label ID="lblthirdinst" runat="server" /></td>
            <td><asp:Label ID="lbl" runat="server" Text="Date" /></td><td><asp:Label ID="lbldate3" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label6" runat="server" Text="Fourth Instalment" /></td><td><asp:Label ID="lblfourthinst" runat="server" /></td>
            <td><asp:Label ID="Label11" runat="server" Text="Date" /></td><td><asp:Label ID="lbldate4" runat="server" /></td></tr>
    </table>
    <table>
        <tr><td><asp:Label ID="Label13" runat="server" Text="Course Fee" /></td><td><asp:Label ID="lblcoursefee" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label15" runat="server" Text="Bus Fee" /></td><td><asp:Label ID="lblbusfee" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label17" runat="server" Text="Discount" /></td><td><asp:Label ID="lbldiscount" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label19" runat="server" Text="Total Fee" /></td><td><asp:Label ID="lbltotalfee" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label21" runat="server" Text="Total Received" /></td><td><asp:Label ID="lbltotalreceived" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label23" runat="server" Text="Balance" /></td><td><asp:Label ID="lbltotalbalance" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label25" runat="server" Text="Status" /></td><td><asp:Label ID="lblfeestatus" runat="server" /></td></tr>
    </table>
</asp:Content>
