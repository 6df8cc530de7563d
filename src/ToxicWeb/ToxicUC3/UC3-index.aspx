<%@ Page language="c#" Codebehind="UC3-index.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.UC3_index" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>毒化物申報系統</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="600" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td colspan="2" align="center" bgcolor="#ccffcc"><asp:Label id="labTitle" runat="server" Font-Bold="True"></asp:Label></td></tr>
				<tr><td width="150">帳號管理</td><td><a href="../ToxicUC2/UC2-1.aspx">帳號密碼管理</a></td></tr>
				<tr><td>許可證</td><td>
					<asp:HyperLink id="HL41" runat="server">許可證連結</asp:HyperLink> |
					<asp:HyperLink id="HL42" runat="server">未編號許可證清單</asp:HyperLink></td></tr>
				<tr><td>其他</td><td><asp:HyperLink id="HyperLink1" runat="server" NavigateUrl="../ToxicUC1/UC1-1.aspx">廠家註冊</asp:HyperLink></td></tr>
			</table>
		</form>
	</body>
</HTML>
