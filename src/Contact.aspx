<%@ Page Title="Contact" Language="C#" MasterPageFile="~/VALMEMEXMaster.Master" AutoEventWireup="true" CodeBehind="Contact.aspx.cs" Inherits="MiriTra.Contact" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Contact Us</h2>
    <p>VALMEMEX School, School Road.</p>
    <p>Phone: 0000 000000</p>
    <p>Office hours: Monday to Saturday, 9:00 to 16:00. To write to us, use the <a href="Feedback.aspx">feedback form</a>.</p>
</asp:Content>
