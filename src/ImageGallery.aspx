<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImageGallery.aspx.cs" Inherits="MiriTra.ImageGallery" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Image Gallery</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="VALMEMEXHomepage.aspx">Home</a></p>
        <h2>Image Gallery</h2>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <div>
                    <asp:Image ID="Image1" runat="server" ImageUrl='<%# Eval("ImgPath") %>' AlternateText='<%# Eval("Description") %>' Width="300" />
                    <p><%# Eval("Description") %></p>
                </div>
            </ItemTemplate>
        </asp:Repeater>
    </form>
</body>
</html>
