<%@ Page Title="Students" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="UpdateStudent.aspx.cs" Inherits="MiriTra.Admin.UpdateStudent" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Students</h2>
    <table>
        <tr><th>Student ID</th><th>Regd. ID</th><th>Name</th><th>Father's Name</th><th>Address</th><th>Mobile No</th><th></th></tr>
        <asp:Repeater ID="rptItemDetails" runat="server">
            <ItemTemplate>
                <tr>
                    <td><%# Eval("studentid") %></td>
                    <td><%# Eval("regdid") %></td>
                    <td><%# Eval("studentname") %></td>
                    <td><%# Eval("fathername") %></td>
                    <td><%# Eval("address") %></td>
                    <td><%# Eval("mobileno") %></td>
                    <td><a href='EditStudent.aspx?studentid=<%# Eval("studentid") %>'>Edit</a></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <h3>Category</h3>
    <p><input type="text" id="txt_AddCategory" runat="server" />
        <button id="btn_AddCategory" runat="server" type="button">Add Category</button></p>
    <h3>Item</h3>
    <p>Category <asp:DropDownList ID="ddl_Category" runat="server" /></p>
    <p>Item name <input type="text" id="txtItemName" runat="server" /></p>
    <p>Description <input type="text" id="txt_Description" runat="server" /></p>
    <p>Price <input type="text" id="txt_Price" runat="server" /></p>
    <p><button id="btn_AddItem" runat="server" type="button">Add Item</button></p>
</asp:Content>
