<%@ Page language="c#" Codebehind="dor.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.dor" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>測試入口</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<p>以測試企業社(A3800000)登入：<asp:Label id="Label1" runat="server"></asp:Label></p>
			<asp:Button id="Button1" runat="server" Text="全部聯單查詢(管理者)"></asp:Button>
			<asp:Button id="Button2" runat="server" Text="主選單"></asp:Button>
			<asp:Button id="Button10" runat="server" Text="單次運送聯單申報"></asp:Button>
			<asp:Button id="Button11" runat="server" Text="只登入"></asp:Button>
			<asp:Button id="Button12" runat="server" Text="多次運送聯單申報"></asp:Button>
			<asp:Button id="Button13" runat="server" Text="副聯變更申請"></asp:Button>
			<asp:Button id="Button14" runat="server" Text="副聯查詢"></asp:Button>
			<asp:Button id="Button15" runat="server" Text="多次聯單查詢"></asp:Button>
			<asp:Button id="Button16" runat="server" Text="單次聯單查詢"></asp:Button>
		</form>
	</body>
</HTML>
