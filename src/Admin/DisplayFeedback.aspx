<%@ Page Title="Feedback" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="DisplayFeedback.aspx.cs" Inherits="MiriTra.Admin.DisplayFeedback" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Visitor Feedback</h2>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false"
        OnRowCommand="GridView1_RowCommand" OnRowDeleting="GridView1_RowDeleting">
        <Columns>
            <asp:BoundField DataField="fullname" HeaderText="Name" />
            <asp:BoundField DataField="email" HeaderText="Email" />
            <asp:BoundField DataField="mobileno" HeaderText="Mobile" />
            <asp:BoundField DataField="message" HeaderText="Message" />
            <asp:BoundField DataField="createdate" HeaderText="Date" />
            <asp:TemplateField>
                <ItemTemplate><asp:Button ID="btnDelete" runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Eval("feedbackid") %>' /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
