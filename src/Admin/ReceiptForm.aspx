<%@ Page Title="Fee Receipt" Language="C#" AutoEventWireup="true" CodeBehind="Feereciept.cs" Inherits="MiriTra.Admin.ReceiptForm" %>
<%@ Register Assembly="CrystalDecisions" Namespace="CrystalDecisions.Web" TagPrefix="CR" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Fee Receipt</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Fee Receipt</h2>
        <CR:CrystalReportViewer ID="CrystalReportViewer1" runat="server" OnInit="CrystalReportViewer1_Init" />
    </form>
</body>
</html>
