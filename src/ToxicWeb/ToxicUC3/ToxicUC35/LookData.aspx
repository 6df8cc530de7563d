<%@ Page language="c#" Codebehind="LookData.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.LookData" %>
<%@ Register TagPrefix="uc1" TagName="PrintList" Src="../ToxicUC35_U.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>運送聯單</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:Panel id="Panel1" runat="server">
				<uc1:PrintList id="PrintList1" runat="server"></uc1:PrintList>
				<p align="center"><asp:Button id="btnPrint" runat="server" Text="列印" OnClientClick="window.print();return false;"></asp:Button></p>
			</asp:Panel>
		</form>
	</body>
</HTML>
