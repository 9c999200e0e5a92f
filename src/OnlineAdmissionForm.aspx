<%@ Page Title="Online Admission" Language="C#" MasterPageFile="~/VALMEMEXMaster.Master" AutoEventWireup="true" CodeBehind="OnlineAdmissionForm.aspx.cs" Inherits="MiriTra.OnlineAdmissionForm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Online Admission Form</h2>
    <p>Student name: <asp:TextBox ID="txtstudentname" runat="server" /></p>
    <p>Date of birth: <asp:TextBox ID="txtdob" runat="server" /></p>
    <p>Gender:
        <asp:DropDownList ID="ddlgender" runat="server">
            <asp:ListItem>Male</asp:ListItem>
            <asp:ListItem>Female</asp:ListItem>
        </asp:DropDownList></p>
    <p>Enrollment type:
        <asp:DropDownList ID="ddlenrolltype" runat="server">
            <asp:ListItem>New</asp:ListItem>
            <asp:ListItem>Transfer</asp:ListItem>
        </asp:DropDownList></p>
    <p>Category:
        <asp:DropDownList ID="ddlcategory" runat="server">
            <asp:ListItem>General</asp:ListItem>
            <asp:ListItem>OBC</asp:ListItem>
            <asp:ListItem>SC</asp:ListItem>
            <asp:ListItem>ST</asp:ListItem>
        </asp:DropDownList></p>
    <p>Religion:
        <asp:DropDownList ID="ddlreligion" runat="server">
            <asp:ListItem>Hindu</asp:ListItem>
            <asp:ListItem>Muslim</asp:ListItem>
            <asp:ListItem>Christian</asp:ListItem>
            <asp:ListItem>Sikh</asp:ListItem>
            <asp:ListItem>Other</asp:ListItem>
        </asp:DropDownList></p>
    <p>Nationality:
        <asp:DropDownList ID="ddlnationality" runat="server">
            <asp:ListItem>Indian</asp:ListItem>
            <asp:ListItem>Other</asp:ListItem>
        </asp:DropDownList></p>
    <p>Previous school: <asp:TextBox ID="txtpreviousschool" runat="server" /></p>
    <p>Previous class: <asp:TextBox ID="txtpreviousclass" runat="server" /></p>
    <p>Class to be admitted to: <asp:TextBox ID="txtclassadmitted" runat="server" /></p>
    <p>Father's name: <asp:TextBox ID="txtfather" runat="server" /></p>
    <p>Mother's name: <asp:TextBox ID="txtmother" runat="server" /></p>
    <p>Address: <asp:TextBox ID="txtaddress" runat="server" TextMode="MultiLine" /></p>
    <p>Mobile number: <asp:TextBox ID="txtmobileno" runat="server" /></p>
    <p>Student's photo (image): <asp:FileUpload ID="FileUpload1" runat="server" /></p>
    <p>Birth certificate (image): <asp:FileUpload ID="FileUpload2" runat="server" /></p>
    <p><asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" /></p>
</asp:Content>
