<%@ Page Title="Discounts" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="Discount.aspx.cs" Inherits="MiriTra.Admin.Discount" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Discounts</h2>
    <p><asp:Label ID="Label1" runat="server" Text="Class" AssociatedControlID="ddlclass" />
        <asp:DropDownList ID="ddlclass" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlclass_SelectedIndexChanged" /></p>
    <asp:GridView ID="gvPhoneBook" runat="server" AutoGenerateColumns="false" DataKeyNames="discountid"
        OnRowCommand="gvPhoneBook_RowCommand" OnRowEditing="gvPhoneBook_RowEditing"
        OnRowUpdating="gvPhoneBook_RowUpdating" OnRowCancelingEdit="gvPhoneBook_RowCancelingEdit">
        <Columns>
            <asp:TemplateField HeaderText="Class">
                <ItemTemplate><asp:Label ID="lblclassname" runat="server" Text='<%# Eval("classname") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Student">
                <ItemTemplate><asp:Label ID="lblstudentname" runat="server" Text='<%# Eval("studentname") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Father">
                <ItemTemplate><asp:Label ID="lblfathername" runat="server" Text='<%# Eval("fathername") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Discount">
                <ItemTemplate><asp:Label ID="lblamount" runat="server" Text='<%# Eval("totaldiscount") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtamount" runat="server" Text='<%# Eval("totaldiscount") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Particulars">
                <ItemTemplate><asp:Label ID="lblparticulars" runat="server" Text='<%# Eval("particulars") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtparticulars" runat="server" Text='<%# Eval("particulars") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowEditButton="true" />
        </Columns>
    </asp:GridView>
    <p><asp:Label ID="lblSuccessMessage" runat="server" ForeColor="Green" />
        <asp:Label ID="lblErrorMessage" runat="server" ForeColor="Red" /></p>
</asp:Content>
