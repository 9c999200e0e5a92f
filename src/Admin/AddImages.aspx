<%@ Page Title="Images" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="AddImages.aspx.cs" Inherits="MiriTra.Admin.AddImages" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Images</h2>
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <Triggers>
            <asp:PostBackTrigger ControlID="btnUpload" />
        </Triggers>
        <ContentTemplate>
            <p>Content area
                <asp:DropDownList ID="ddlContentArea" runat="server">
                    <asp:ListItem>Image Gallery</asp:ListItem>
                    <asp:ListItem>Home Page</asp:ListItem>
                </asp:DropDownList></p>
            <p>Description <asp:TextBox ID="txtdescription" runat="server" /></p>
            <p>Image <asp:FileUpload ID="FileUpload1" runat="server" /></p>
            <p><asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="BtnSubmit_Click" />
                <asp:Label ID="Labelmsg" runat="server" /></p>
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true"
                OnRowCommand="GridView1_RowCommand" OnRowDeleting="GridView1_RowDeleting"
                OnRowEditing="GridView1_RowEditing" OnPageIndexChanging="GridView1_PageIndexChanging"
                OnSelectedIndexChanged="OnSelectedIndexChanged">
                <Columns>
                    <asp:BoundField DataField="imageid" HeaderText="Image ID" />
                    <asp:TemplateField HeaderText="Image">
                        <ItemTemplate><asp:Image ID="Image1" runat="server" ImageUrl='<%# Eval("ImgPath") %>' Height="80" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Name" HeaderText="Name" />
                    <asp:BoundField DataField="Description" HeaderText="Description" />
                    <asp:BoundField DataField="ContentArea" HeaderText="Content area" />
                    <asp:TemplateField>
                        <ItemTemplate><asp:Button ID="btnDelete" runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Eval("imageid") %>' /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
