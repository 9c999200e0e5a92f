<%@ Page Title="Student Record" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="StudentRecord.aspx.cs" Inherits="MiriTra.Admin.studentRecord" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Student Record</h2>
    <p>Student name:
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnsearch" runat="server" Text="Search" OnClick="Search" /></p>
    <asp:GridView ID="gvStudents" runat="server" AutoGenerateColumns="false" AllowPaging="true"
        OnPageIndexChanging="OnPaging" OnRowDataBound="OnRowDataBound"
        OnRowCommand="gvStudents_RowCommand" OnRowDeleting="gvStudents_RowDeleting"
        EmptyDataText="No students found.">
        <Columns>
            <asp:TemplateField HeaderText="Photo">
                <ItemTemplate>
                    <asp:Image ID="img_binary" runat="server" Width="60" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="studentid" HeaderText="Student ID" />
            <asp:BoundField DataField="regdid" HeaderText="Regd. ID" />
            <asp:BoundField DataField="studentname" HeaderText="Name" />
            <asp:BoundField DataField="fathername" HeaderText="Father's Name" />
            <asp:BoundField DataField="mothername" HeaderText="Mother's Name" />
            <asp:BoundField DataField="gender" HeaderText="Gender" />
            <asp:BoundField DataField="dob" HeaderText="Date of Birth" />
            <asp:BoundField DataField="admissiondate" HeaderText="Admission Date" />
            <asp:BoundField DataField="address" HeaderText="Address" />
            <asp:BoundField DataField="mobileno" HeaderText="Mobile No" />
            <asp:BoundField DataField="studenttype" HeaderText="Student Type" />
            <asp:HyperLinkField Text="Edit" DataNavigateUrlFields="studentid" DataNavigateUrlFormatString="EditStudent.aspx?studentid={0}" />
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Delete"
                        CommandArgument='<%# Eval("studentid") %>' OnClientClick="return confirm('Delete this record?');" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
