<%@ Page Title="Staff Home" Language="C#" MasterPageFile="~/VALMEMEXMaster.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Staff Home</h2>
    <p>Welcome, <%: Session["Staffname"] %>.</p>
</asp:Content>
