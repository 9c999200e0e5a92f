<%@ Page Title="Student Comments" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="StudentComment.aspx.cs" Inherits="MiriTra.Admin.StudentComment" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Student Comments</h2>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false"
        OnRowCommand="GridView1_RowCommand" OnRowDeleting="GridView1_RowDeleting">
        <Columns>
            <asp:BoundField DataField="sendto" HeaderText="To" />
            <asp:BoundField DataField="subject" HeaderText="Subject" />
            <asp:BoundField DataField="message" HeaderText="Message" />
            <asp:BoundField DataField="createdate" HeaderText="Date" />
            <asp:TemplateField>
                <ItemTemplate><asp:Button ID="btnDelete" runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Eval("commentid") %>' /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
