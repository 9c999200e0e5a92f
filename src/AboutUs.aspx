<%@ Page Title="About Us" Language="C#" MasterPageFile="~/VALMEMEXMaster.Master" AutoEventWireup="true" CodeBehind="AboutUs.aspx.cs" Inherits="MiriTra.About_Us" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>About Us</h2>
    <p>VALMEMEX School teaches children from nursery to the higher classes. It offers sound teaching,
        a library, playgrounds and school buses on several routes.</p>
</asp:Content>
