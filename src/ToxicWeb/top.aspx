<%@ Page language="c#" Codebehind="top.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.top" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>毒化物申報系統</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="100%" border="0" cellspacing="0" cellpadding="4">
				<tr><td><b>行政院環境保護署 毒性化學物質申報系統</b></td>
					<td align="right"><asp:Image id="imgEMS" runat="server" ImageUrl="images/blank.gif"></asp:Image>
						<asp:LinkButton id="lbEMS" runat="server">環境管理系統(EMS)</asp:LinkButton></td></tr>
			</table>
		</form>
	</body>
</HTML>
