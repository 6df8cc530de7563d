<%@ Page language="c#" Codebehind="UC2-1.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC2.UC2_1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>廠家資料維護</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="500" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td align="center" bgcolor="#ccffcc"><asp:Label id="labTitle" runat="server" Font-Bold="True"></asp:Label></td></tr>
				<tr><td><asp:LinkButton id="lbUC211" runat="server">廠家基本資料維護</asp:LinkButton></td></tr>
				<tr><td><asp:LinkButton id="lbUC212" runat="server">登入者基本資料維護</asp:LinkButton></td></tr>
				<tr><td><asp:LinkButton id="lbUC213" runat="server">上游廠家資料指派</asp:LinkButton></td></tr>
				<tr><td><asp:Label id="labMsg" runat="server" ForeColor="Red"></asp:Label></td></tr>
				<tr><td align="center"><asp:HyperLink id="HyperLink1" runat="server" NavigateUrl="../ToxicUC3/UC3-1.aspx">回功能選項頁</asp:HyperLink></td></tr>
			</table>
		</form>
	</body>
</HTML>
