<%@ Page Title="Bus Routes" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="BusRoute.aspx.cs" Inherits="MiriTra.Admin.BusRoute" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Bus Routes</h2>
    <input type="hidden" id="hidBusRouteID" runat="server" />
    <p><asp:Label ID="Label1" runat="server" Text="Bus route" AssociatedControlID="txtbusroute" />
        <asp:TextBox ID="txtbusroute" runat="server" /></p>
    <p><asp:Label ID="Label2" runat="server" Text="Bus fee" AssociatedControlID="txtbusfee" />
        <asp:TextBox ID="txtbusfee" runat="server" /></p>
    <p><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" Visible="false" />
        <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" /></p>
    <p><asp:Label ID="lblMessage" runat="server" /></p>
    <asp:GridView ID="gvDepartments" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:TemplateField HeaderText="ID">
                <ItemTemplate><asp:Label ID="lblBusRouteID" runat="server" Text='<%# Eval("BusRouteID") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Bus route">
                <ItemTemplate><asp:Label ID="lblBusroute" runat="server" Text='<%# Eval("BusRouteName") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Bus fee">
                <ItemTemplate><asp:Label ID="lblBusFee" runat="server" Text='<%# Eval("BusRouteFee") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:Button ID="btnEdit" runat="server" Text="Edit" OnClick="btnEdit_Click" />
                    <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
