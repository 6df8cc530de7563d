<%@ Page language="c#" Codebehind="UC31-1.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC31.UC31_1" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="ToxicWeb" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>運作紀錄申報</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="700" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td colspan="2" align="center" bgcolor="#ccffcc"><b>運作紀錄申報</b>
					<a href="../../IncFile/OPHelpFlow.htm" target="_blank">申報流程說明</a></td></tr>
				<tr><td width="150">管制編號</td><td><asp:Label id="labCNO" runat="server"></asp:Label></td></tr>
				<tr><td>運作人名稱</td><td><asp:Label id="labCName" runat="server"></asp:Label></td></tr>
				<tr><td>地址</td><td><asp:Label id="labAddr" runat="server"></asp:Label></td></tr>
				<tr><td>電話</td><td><asp:Label id="labTel" runat="server"></asp:Label></td></tr>
				<tr><td>負責人</td><td><asp:TextBox id="txtBoss" runat="server"></asp:TextBox></td></tr>
				<tr><td>申報人</td><td><asp:TextBox id="txtAppName" runat="server"></asp:TextBox></td></tr>
				<tr><td>運作場所</td><td><asp:DropDownList id="dlPlaceSel" runat="server" AutoPostBack="True">
					<asp:ListItem Value="-請選擇運作場所-">-請選擇運作場所-</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td>毒性化學物質</td><td><asp:DropDownList id="dlToxicNo" runat="server" AutoPostBack="True">
					<asp:ListItem Value="-請選擇毒性化學物質-">-請選擇毒性化學物質-</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td>許可證/登記備查/核可文件</td><td><ajax:AjaxPanel id="PanPermit" runat="server"></ajax:AjaxPanel></td></tr>
				<tr><td colspan="2" align="center"><asp:Button id="buOK" runat="server" Text="下一步"></asp:Button></td></tr>
			</table>
		</form>
	</body>
</HTML>
