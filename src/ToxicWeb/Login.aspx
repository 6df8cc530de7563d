<%@ Page language="c#" Codebehind="Login.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.Login" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>毒化物申報系統登入</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="500" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td colspan="2" align="center" bgcolor="#ccffcc"><b>毒化物申報系統登入</b></td></tr>
				<tr><td width="160">管制編號</td><td><asp:TextBox id="txtCNo" runat="server" MaxLength="8"></asp:TextBox></td></tr>
				<tr><td>場所編號</td><td><asp:TextBox id="txtPlaceNo" runat="server" MaxLength="8"></asp:TextBox>(總帳號免填)</td></tr>
				<tr><td>密碼</td><td><asp:TextBox id="txtPwd" runat="server" TextMode="Password"></asp:TextBox></td></tr>
				<tr><td colspan="2" align="center"><asp:Button id="buLogin" runat="server" Text="登入"></asp:Button></td></tr>
				<tr><td colspan="2" align="center" bgcolor="#ccffcc"><b>無管制編號單位登入</b></td></tr>
				<tr><td>單位名稱</td><td><asp:TextBox id="txtCompName" runat="server"></asp:TextBox></td></tr>
				<tr><td>統一編號</td><td><asp:TextBox id="txtCompID" runat="server"></asp:TextBox></td></tr>
				<tr><td>負責人身分證字號</td><td><asp:TextBox id="txtBossID" runat="server"></asp:TextBox></td></tr>
				<tr><td colspan="2" align="center"><asp:Button id="buLogin0Z" runat="server" Text="登入"></asp:Button></td></tr>
				<tr><td colspan="2" align="center"><asp:Label id="labMsg" runat="server" ForeColor="Red"></asp:Label>
					<a href="ToxicUC1/UC1-1.aspx">廠家註冊</a> <a href="ToxicUC1/UC1-4.aspx">忘記密碼</a></td></tr>
			</table>
		</form>
	</body>
</HTML>
