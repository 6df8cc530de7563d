<%@ Page language="c#" Codebehind="LookFData.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.LookFData" %>
<%@ Register TagPrefix="uc1" TagName="PrintFList" Src="../ToxicUC35_F.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>副聯變更申請書</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:Panel id="Panel1" runat="server">
				<uc1:PrintFList id="PrintFList1" runat="server"></uc1:PrintFList>
				<p align="center"><asp:Button id="btnPrint" runat="server" Text="列印" OnClientClick="window.print();return false;"></asp:Button></p>
			</asp:Panel>
			<asp:Label id="Label1" runat="server" Visible="False"></asp:Label>
		</form>
	</body>
</HTML>
