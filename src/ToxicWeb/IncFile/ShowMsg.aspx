<%@ Page language="c#" Codebehind="ShowMsg.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.IncFile.ShowMsg" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>訊息</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="500" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td align="center" bgcolor="#ccffcc"><asp:Label id="labTitle" runat="server" Font-Bold="True"></asp:Label></td></tr>
				<tr><td><asp:Label id="labMsg" runat="server"></asp:Label></td></tr>
				<tr><td align="center"><asp:HyperLink id="hlLink" runat="server"></asp:HyperLink></td></tr>
			</table>
		</form>
	</body>
</HTML>
