<%@ Page Title="Admin Home" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="AdminHome.aspx.cs" Inherits="MiriTra.Admin.AdminHome" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Admin Home</h2>
    <p>Choose a task from the menu above.</p>
</asp:Content>
