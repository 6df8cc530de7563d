<%@ Page language="c#" Codebehind="AppItem.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUc35.AppItem" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>表單填報選項</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="500" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td width="150">運送聯單申報</td><td><asp:LinkButton id="lbtnDeliveOne" runat="server">單次運送聯單申報</asp:LinkButton> |
					<asp:LinkButton id="lbtnDeliveMore" runat="server">多次運送聯單申報</asp:LinkButton> |
					<asp:LinkButton id="lbtnListMod" runat="server">副聯變更申請</asp:LinkButton></td></tr>
				<tr><td>運送聯單查詢列印</td><td><asp:LinkButton id="lbtnListSeePrint" runat="server">全部</asp:LinkButton> |
					<asp:LinkButton id="LinkButton1" runat="server">單次聯單</asp:LinkButton> |
					<asp:LinkButton id="LinkButton2" runat="server">多次聯單</asp:LinkButton> |
					<asp:LinkButton id="LinkButton3" runat="server">副聯</asp:LinkButton></td></tr>
			</table>
		</form>
	</body>
</HTML>
