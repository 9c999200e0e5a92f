<%@ Page Title="Edit Fee Payment" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="EditFeePayment.aspx.cs" Inherits="MiriTra.Admin.EditFeePayment" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        function Showalert(name) {
            swal("Updated", "The fee payment of " + name + " has been saved.", "success");
        }
    </script>
    <h2>Edit Fee Payment</h2>
    <p><asp:Image ID="img_binary" runat="server" Visible="false" Width="120" AlternateText="Student photo" /></p>
    <p><asp:Label ID="lblstudentid" runat="server" Text="Student ID" AssociatedControlID="txtstudentid" />
        <asp:TextBox ID="txtstudentid" runat="server" ReadOnly="true" /></p>
    <p><asp:Label ID="lblname" runat="server" Text="Name" AssociatedControlID="txtname" />
        <asp:TextBox ID="txtname" runat="server" ReadOnly="true" /></p>
    <p><asp:Label ID="lblclass" runat="server" Text="Class" AssociatedControlID="txtclass" />
        <asp:TextBox ID="txtclass" runat="server" ReadOnly="true" /></p>
    <p><asp:Label ID="lblcoursefee" runat="server" Text="Course fee" AssociatedControlID="txtcoursefee" />
        <asp:TextBox ID="txtcoursefee" runat="server" ReadOnly="true" /></p>
    <p><asp:Label ID="lblbusroutefee" runat="server" Text="Bus route fee" AssociatedControlID="txtbusroutefee" />
        <asp:TextBox ID="txtbusroutefee" runat="server" ReadOnly="true" /></p>
    <p><asp:Label ID="lbldiscountfee" runat="server" Text="Discount" AssociatedControlID="txtdiscountfee" />
        <asp:TextBox ID="txtdiscountfee" runat="server" ReadOnly="true" /></p>
    <p><asp:Label ID="lbltotalfee" runat="server" Text="Total fee" AssociatedControlID="txttotalfee" />
        <asp:TextBox ID="txttotalfee" runat="server" ReadOnly="true" /></p>
    <p><asp:Label ID="lblinst1" runat="server" Text="1st installment" AssociatedControlID="inst1" />
        <asp:TextBox ID="inst1" runat="server" AutoPostBack="true" OnTextChanged="inst1_TextChanged" />
        <asp:Label ID="lbldate1" runat="server" Text="Date" AssociatedControlID="txtdate1" />
        <asp:TextBox ID="txtdate1" runat="server" /></p>
    <p><asp:Label ID="lblinst2" runat="server" Text="2nd installment" AssociatedControlID="inst2" />
        <asp:TextBox ID="inst2" runat="server" AutoPostBack="true" OnTextChanged="txtSecondinstallment_TextChanged" />
        <asp:Label ID="lbldate2" runat="server" Text="Date" AssociatedControlID="txtdate2" />
        <asp:TextBox ID="txtdate2" runat="server" /></p>
    <p><asp:Label ID="lblinst3" runat="server" Text="3rd installment" AssociatedControlID="inst3" />
        <asp:TextBox ID="inst3" runat="server" AutoPostBack="true" OnTextChanged="txtThirdinstallment_TextChanged" />
        <asp:Label ID="lbldate3" runat="server" Text="Date" AssociatedControlID="txtdate3" />
        <asp:TextBox ID="txtdate3" runat="server" /></p>
    <p><asp:Label ID="lblinst4" runat="server" Text="4th installment" AssociatedControlID="inst4" />
        <asp:TextBox ID="inst4" runat="server" AutoPostBack="true" OnTextChanged="txtFourthinstallment_TextChanged" />
        <asp:Label ID="lbldate4" runat="server" Text="Date" AssociatedControlID="txtdate4" />
        <asp:TextBox ID="txtdate4" runat="server" /></p>
    <p><asp:Label ID="lblReceivedfee" runat="server" Text="Total received" AssociatedControlID="txtReceivedfee" />
        <asp:TextBox ID="txtReceivedfee" runat="server" ReadOnly="true" /></p>
    <p><asp:Label ID="lblbalancefee" runat="server" Text="Balance" AssociatedControlID="txtbalancefee" />
        <asp:TextBox ID="txtbalancefee" runat="server" ReadOnly="true" /></p>
    <p>Fee status: <asp:Label ID="lblfeestatus" runat="server" /></p>
    <p><asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
        <asp:Button ID="btnClear" runat="server" Text="Clear" />
        <asp:Button ID="Button3" runat="server" Text="Print" />
        <asp:Button ID="btncancel" runat="server" Text="Cancel" OnClick="btncancel_Click" /></p>
</asp:Content>
