<%@ Page Title="Staff" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="AddStaff.aspx.cs" Inherits="MiriTra.Admin.AddStaff" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Staff</h2>
    <asp:HiddenField ID="hddautostaffid" runat="server" />
    <asp:HiddenField ID="hddstaffregdid" runat="server" />
    <input type="hidden" id="hidstaffid" runat="server" />
    <p>Staff name <asp:TextBox ID="txtstaff" runat="server" /></p>
    <p>Address <asp:TextBox ID="txtaddress" runat="server" TextMode="MultiLine" /></p>
    <p>Mobile no. <asp:TextBox ID="txtmobile" runat="server" /></p>
    <p>Gender
        <asp:DropDownList ID="ddlgender" runat="server">
            <asp:ListItem>Male</asp:ListItem>
            <asp:ListItem>Female</asp:ListItem>
        </asp:DropDownList></p>
    <p>Join date <asp:TextBox ID="txtjoindate" runat="server" /></p>
    <p>Status
        <asp:DropDownList ID="ddlstatus" runat="server">
            <asp:ListItem>Permanent</asp:ListItem>
            <asp:ListItem>Temporary</asp:ListItem>
        </asp:DropDownList></p>
    <p>Qualification <asp:TextBox ID="txtquli" runat="server" /></p>
    <p>Basic salary <asp:TextBox ID="txtbasicsalary" runat="server" /></p>
    <p><asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
        <asp:Button ID="btnupdate" runat="server" Text="Update" OnClick="btnupdate_Click" Visible="false" /></p>
    <p><asp:Label ID="lblmessage" runat="server" /></p>
    <asp:GridView ID="gvStaff" runat="server" AutoGenerateColumns="false"
        OnRowCommand="gvStaff_RowCommand" OnRowDeleting="gvStaff_RowDeleting" OnPageIndexChanging="OnPaging">
        <Columns>
            <asp:TemplateField HeaderText="Staff ID">
                <ItemTemplate><asp:Label ID="lblstaffid" runat="server" Text='<%# Eval("staffid") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Name">
                <ItemTemplate><asp:Label ID="lblstaffname" runat="server" Text='<%# Eval("staffname") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Address">
                <ItemTemplate><asp:Label ID="lbladdress" runat="server" Text='<%# Eval("address") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Mobile">
                <ItemTemplate><asp:Label ID="lblmobile" runat="server" Text='<%# Eval("mobileno") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Gender">
                <ItemTemplate><asp:Label ID="lblgender" runat="server" Text='<%# Eval("gender") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Join date">
                <ItemTemplate><asp:Label ID="lbljoindate" runat="server" Text='<%# Eval("joindate") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Status">
                <ItemTemplate><asp:Label ID="lblstatus" runat="server" Text='<%# Eval("status") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Qualification">
                <ItemTemplate><asp:Label ID="lblqualification" runat="server" Text='<%# Eval("qualification") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Salary">
                <ItemTemplate><asp:Label ID="lblsalary" runat="server" Text='<%# Eval("salary") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:Button ID="btnEdit" runat="server" Text="Edit" OnClick="btnEdit_Click" />
                    <asp:Button ID="btnDelete" runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Eval("staffid") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
