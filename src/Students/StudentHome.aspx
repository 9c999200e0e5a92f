<%@ Page Title="My Profile" Language="C#" MasterPageFile="~/Students/studentMaster.Master" AutoEventWireup="true" CodeBehind="studentHome.aspx.cs" Inherits="MiriTra.Students.studentHome" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>My Profile</h2>
    <asp:HiddenField ID="hddloginname" runat="server" />
    <table>
        <tr><td><asp:Label ID="Label1" runat="server" Text="Student ID" /></td><td><asp:Label ID="lblstudentid" runat="server" /></td>
            <td rowspan="9"><asp:Image ID="img_binary" runat="server" Width="150" Visible="false" /></td></tr>
        <tr><td><asp:Label ID="Label3" runat="server" Text="Name" /></td><td><asp:Label ID="lblstudentname" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label5" runat="server" Text="Father's Name" /></td><td><asp:Label ID="lblfathername" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label7" runat="server" Text="Mother's Name" /></td><td><asp:Label ID="lblmother" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label9" runat="server" Text="Gender" /></td><td><asp:Label ID="lblgender" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label2" runat="server" Text="Date of Birth" /></td><td><asp:Label ID="lbldob" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label6" runat="server" Text="Admission Date" /></td><td><asp:Label ID="lbladmdate" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label4" runat="server" Text="Address" /></td><td><asp:Label ID="lbladdress" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label10" runat="server" Text="Mobile No" /></td><td><asp:Label ID="lblmobileno" runat="server" /></td></tr>
    </table>
</asp:Content>
