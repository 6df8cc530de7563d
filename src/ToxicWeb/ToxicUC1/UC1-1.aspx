<%@ Page language="c#" Codebehind="UC1-1.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC1.UC1_1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>廠家註冊</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="500" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td align="center" bgcolor="#ccffcc"><b>毒性化學物質申報系統 廠家註冊</b></td></tr>
				<tr><td><a href="UC1-2.aspx?ActMod=add">無管制編號單位註冊</a></td></tr>
				<tr><td><a href="UC1-3.aspx">廠家基本資料維護</a></td></tr>
				<tr><td><a href="UC1-4.aspx">廠家密碼查詢</a></td></tr>
				<tr><td><a href="../Login.aspx">登入系統</a></td></tr>
			</table>
		</form>
	</body>
</HTML>
