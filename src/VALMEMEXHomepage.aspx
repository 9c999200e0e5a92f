<%@ Page Title="Home" Language="C#" MasterPageFile="~/VALMEMEXMaster.Master" AutoEventWireup="true" CodeBehind="VALMEMEXHomepage.aspx.cs" Inherits="MiriTra.VALMEMEXHomepage" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Welcome to VALMEMEX School</h2>
    <p>Admissions, fees, students and staff of the school, in one place.</p>
</asp:Content>
