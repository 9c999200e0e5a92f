<%@ Page Title="Class-wise Fee Plan" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="ClasswiseFeePlan.aspx.cs" Inherits="MiriTra.Admin.ClasswiseFeePlan" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Class-wise Fee Plan</h2>
    <p><asp:Label ID="Label1" runat="server" Text="Session" AssociatedControlID="ddlsession" />
        <asp:DropDownList ID="ddlsession" runat="server" /></p>
    <p><asp:Label ID="Label2" runat="server" Text="Fee plan ID" AssociatedControlID="txtfeeplanid" />
        <asp:TextBox ID="txtfeeplanid" runat="server" ReadOnly="true" /></p>
    <p><asp:Label ID="Label3" runat="server" Text="Class" AssociatedControlID="ddlclassname" />
        <asp:DropDownList ID="ddlclassname" runat="server" /></p>
    <p><asp:Label ID="Label4" runat="server" Text="Fee name" AssociatedControlID="txtfeename" />
        <asp:TextBox ID="txtfeename" runat="server" /></p>
    <p><asp:Label ID="Label5" runat="server" Text="Fee amount" AssociatedControlID="txtfeeamount" />
        <asp:TextBox ID="txtfeeamount" runat="server" /></p>
    <p><asp:Label ID="lblmessage" runat="server" /></p>
    <p><asp:Button ID="btnnew" runat="server" Text="New" OnClick="btnnew_Click" />
        <asp:Button ID="btnsubmit" runat="server" Text="Submit" OnClick="btnsubmit_Click" />
        <asp:Button ID="btnupdate" runat="server" Text="Update" OnClick="btnupdate_Click" Visible="false" /></p>
    <p><asp:Label ID="Label6" runat="server" Text="Show class" AssociatedControlID="ddlclass" />
        <asp:DropDownList ID="ddlclass" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlclass_SelectedIndexChanged" /></p>
    <asp:GridView ID="gvfeeplan" runat="server" AutoGenerateColumns="false" AllowPaging="true"
        OnPageIndexChanging="OnPaging" OnRowCommand="gvfeeplan_RowCommand" OnRowDeleting="gvfeeplan_RowDeleting">
        <Columns>
            <asp:BoundField DataField="feeplanid" HeaderText="Fee plan ID" />
            <asp:BoundField DataField="classid" HeaderText="Class ID" />
            <asp:BoundField DataField="classname" HeaderText="Class" />
            <asp:BoundField DataField="sessionid" HeaderText="Session ID" />
            <asp:BoundField DataField="feename" HeaderText="Fee name" />
            <asp:BoundField DataField="feeamount" HeaderText="Fee amount" />
            <asp:TemplateField>
                <ItemTemplate><asp:Button ID="btnView" runat="server" Text="View" OnClick="View" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Delete"
                        CommandArgument='<%# Eval("feeplanid") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
