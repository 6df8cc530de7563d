<%@ Page language="c#" Codebehind="UC1-4.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC1.UC1_4" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>廠家密碼查詢</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="500" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td colspan="2" align="center" bgcolor="#ccffcc"><b>廠家密碼查詢</b></td></tr>
				<tr><td width="120">廠家管制編號</td><td><asp:TextBox id="txtQuyCNo" runat="server" MaxLength="8"></asp:TextBox></td></tr>
			</table>
			<asp:Panel id="Panel1" runat="server">
				<table width="500" align="center" border="1" cellspacing="0" cellpadding="4">
					<tr><td align="center"><asp:Button id="buQuyCno" runat="server" Text="下一步"></asp:Button></td></tr>
				</table>
			</asp:Panel>
			<asp:Panel id="Panel2" runat="server">
				<table width="500" align="center" border="1" cellspacing="0" cellpadding="4">
					<tr><td width="120">密碼提示問題</td><td><asp:TextBox id="txtQ" runat="server" Width="300px"></asp:TextBox></td></tr>
					<tr><td>問題答案</td><td><asp:TextBox id="txtA" runat="server" Width="300px"></asp:TextBox></td></tr>
					<tr><td colspan="2" align="center"><asp:Button id="buQuy1" runat="server" Text="廠家密碼查詢"></asp:Button></td></tr>
					<tr><td colspan="2" align="center"><asp:Label id="labPwd" runat="server" ForeColor="Red"></asp:Label></td></tr>
				</table>
			</asp:Panel>
		</form>
	</body>
</HTML>
