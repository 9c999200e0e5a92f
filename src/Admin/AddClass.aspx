<%@ Page Title="Classes" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="AddClass.aspx.cs" Inherits="MiriTra.Admin.AddClass" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Classes</h2>
    <p><asp:Label ID="lblClassID" runat="server" /></p>
    <p><asp:Label ID="Label1" runat="server" Text="Class name" AssociatedControlID="txtClassName" />
        <asp:TextBox ID="txtClassName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorUsername" runat="server" ControlToValidate="txtClassName"
            ErrorMessage="Enter the class name" ForeColor="Red" /></p>
    <p><asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" /></p>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true"
        OnRowCommand="GridView1_RowCommand" OnRowDeleting="GridView1_RowDeleting">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Delete"
                        CommandArgument='<%# Eval("ClassID") %>' CausesValidation="false" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
