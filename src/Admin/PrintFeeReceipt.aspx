<%@ Page Title="Print Fee Receipt" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="Feereciept.cs" Inherits="MiriTra.Admin.PrintFeeReceipt" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Print Fee Receipt</h2>
    <p><asp:Label ID="Label1" runat="server" Text="Class" AssociatedControlID="DropDownList1" />
        <asp:DropDownList ID="DropDownList1" runat="server" /></p>
    <p><asp:Label ID="Label3" runat="server" Text="Student" AssociatedControlID="DropDownList3" />
        <asp:DropDownList ID="DropDownList3" runat="server" /></p>
    <p><asp:Image ID="img_binary" runat="server" AlternateText="Student photo" /></p>
</asp:Content>
