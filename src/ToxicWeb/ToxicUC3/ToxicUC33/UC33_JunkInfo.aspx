<%@ Page language="c#" Codebehind="UC33_JunkInfo.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC33.frmTest" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>測試登入</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<p align="center"><asp:Label id="Label1" runat="server">以測試廠商 F0000001 登入</asp:Label> <asp:Button id="buTest" runat="server" Text="測試登入"></asp:Button></p>
		</form>
	</body>
</HTML>
