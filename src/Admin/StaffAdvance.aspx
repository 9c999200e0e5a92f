<%@ Page Title="Staff Advance" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="StaffAdvance.aspx.cs" Inherits="MiriTra.Admin.StaffAdvance" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Staff Advance</h2>
    <input type="hidden" id="hidadvanceid" runat="server" />
    <p>Advance ID <asp:TextBox ID="txtadvanceid" runat="server" /></p>
    <p>Staff ID <asp:TextBox ID="txtstaffid" runat="server" /></p>
    <p>Staff name <asp:DropDownList ID="ddlstaffname" runat="server" /></p>
    <p>Date <asp:TextBox ID="txtdate" runat="server" /></p>
    <p>Amount <asp:TextBox ID="txtamount" runat="server" /></p>
    <p>Particulars <asp:TextBox ID="txtparticulars" runat="server" /></p>
    <p><asp:Button ID="btnsubmit" runat="server" Text="Submit" OnClick="btnsubmit_Click" />
        <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" Visible="false" />
        <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" /></p>
    <p><asp:Label ID="lblMessage" runat="server" /></p>
    <p>Staff name <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnsearch" runat="server" Text="Search" OnClick="btnsearch_Click" /></p>
    <asp:GridView ID="gvadvance" runat="server" AutoGenerateColumns="false" ShowFooter="true"
        AllowPaging="true" OnPageIndexChanging="OnPaging"
        OnRowCommand="gvadvance_RowCommand" OnRowDeleting="gvadvance_RowDeleting">
        <Columns>
            <asp:BoundField DataField="advanceid" HeaderText="Advance ID" />
            <asp:BoundField DataField="staffid" HeaderText="Staff ID" />
            <asp:BoundField DataField="staffname" HeaderText="Staff name" />
            <asp:BoundField DataField="advancedate" HeaderText="Date" />
            <asp:BoundField DataField="amount" HeaderText="Amount" />
            <asp:BoundField DataField="particulars" HeaderText="Particulars" />
            <asp:TemplateField>
                <ItemTemplate><asp:Button ID="btnView" runat="server" Text="View" OnClick="View" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate><asp:Button ID="btnDelete" runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Eval("advanceid") %>' /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
