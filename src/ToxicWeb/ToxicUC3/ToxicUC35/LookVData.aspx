<%@ Page language="c#" Codebehind="LookVData.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.LookVData" %>
<%@ Register TagPrefix="uc1" TagName="PrintVList" Src="../ToxicUC35_UU.ascx" %>
<%@ Register TagPrefix="uc1" TagName="PrintVSList" Src="../ToxicUC35_UF.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>輸出入運送聯單</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:Panel id="Panel1" runat="server">
				<uc1:PrintVList id="PrintVList1" runat="server"></uc1:PrintVList>
			</asp:Panel>
			<asp:Panel id="Panel2" runat="server">
				<uc1:PrintVSList id="PrintVSList1" runat="server"></uc1:PrintVSList>
			</asp:Panel>
			<p align="center"><asp:Button id="btnPrint" runat="server" Text="列印" OnClientClick="window.print();return false;"></asp:Button></p>
		</form>
	</body>
</HTML>
