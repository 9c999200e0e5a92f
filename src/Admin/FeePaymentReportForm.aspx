<%@ Page Title="Fee Payment Report" Language="C#" AutoEventWireup="true" CodeBehind="FeePaymentReportForm.cs" Inherits="MiriTra.Admin.FeePaymentReportForm" %>
<%@ Register Assembly="CrystalDecisions" Namespace="CrystalDecisions.Web" TagPrefix="CR" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Fee Payment Report</title>
</head>
<body>
    <form id="form1" runat="server">
        <CR:CrystalReportViewer ID="CrystalReportViewer1" runat="server" />
    </form>
</body>
</html>
