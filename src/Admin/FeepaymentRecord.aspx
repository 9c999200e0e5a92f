<%@ Page Title="Fee Payment Record" Language="C#" MasterPageFile="~/Admin/AdminMaster.Master" AutoEventWireup="true" CodeBehind="FeepaymentRecord.cs" Inherits="MiriTra.Admin.FeepaymentRecord" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Fee Payment Record</h2>
    <p><asp:Label ID="lblnamesearch" runat="server" Text="Student name" AssociatedControlID="txtnamesearch" />
        <asp:TextBox ID="txtnamesearch" runat="server" />
        <asp:Button ID="btnsearchname" runat="server" Text="Search by name" OnClick="btnsearchname_Click" /></p>
    <p><asp:Label ID="lblclasssearch" runat="server" Text="Class" AssociatedControlID="txtclasssearch" />
        <asp:TextBox ID="txtclasssearch" runat="server" />
        <asp:Button ID="btnsearchclass" runat="server" Text="Search by class" OnClick="btnsearchclass_Click" /></p>
    <asp:GridView ID="gvFeepayments" runat="server" AutoGenerateColumns="false" ShowFooter="true" EmptyDataText="No fee payments found."
        OnRowDataBound="OnRowDataBound" OnPageIndexChanging="OnPaging"
        OnRowCommand="gvFeepayments_RowCommand" OnRowDeleting="gvFeepayments_RowDeleting">
        <Columns>
            <asp:HyperLinkField Text="Edit" DataNavigateUrlFields="FPId" DataNavigateUrlFormatString="EditFeePayment.aspx?FPId={0}" />
            <asp:HyperLinkField Text="Receipt" DataNavigateUrlFields="studentid" DataNavigateUrlFormatString="ReceiptForm.aspx?studentid={0}" />
            <asp:BoundField DataField="FPId" HeaderText="Payment ID" />
            <asp:BoundField DataField="studentid" HeaderText="Student ID" />
            <asp:BoundField DataField="studentname" HeaderText="Student Name" />
            <asp:BoundField DataField="classid" HeaderText="Class ID" />
            <asp:BoundField DataField="ClassName" HeaderText="Class" />
            <asp:BoundField DataField="totalfee" HeaderText="Total Fee" />
            <asp:BoundField DataField="firstinst" HeaderText="1st Installment" />
            <asp:BoundField DataField="date1" HeaderText="Date 1" />
            <asp:BoundField DataField="secondinst" HeaderText="2nd Installment" />
            <asp:BoundField DataField="date2" HeaderText="Date 2" />
            <asp:BoundField DataField="thirdinst" HeaderText="3rd Installment" />
            <asp:BoundField DataField="date3" HeaderText="Date 3" />
            <asp:BoundField DataField="fourthinst" HeaderText="4th Installment" />
            <asp:BoundField DataField="date4" HeaderText="Date 4" />
            <asp:BoundField DataField="totalreceived" HeaderText="Received" />
            <asp:BoundField DataField="totalbalance" HeaderText="Balance" />
            <asp:BoundField DataField="feestatus" HeaderText="Status" />
            <asp:HyperLinkField Text="PDF" DataNavigateUrlFields="studentid" DataNavigateUrlFormatString="FeePaymentReportForm.aspx?studentid={0}" />
        </Columns>
    </asp:GridView>
</asp:Content>
