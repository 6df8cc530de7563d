<%@ Page language="c#" Codebehind="UC31-11.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC31.UC31_11" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>運作紀錄申報</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="100%" border="1" cellspacing="0" cellpadding="3">
				<tr><td colspan="4" align="center" bgcolor="#ccffcc"><b>運作紀錄申報</b>
					<a href="UC31-1.aspx">回申報選單</a> <a href="../../IncFile/OPHelpFlow.htm" target="_blank">申報流程說明</a></td></tr>
				<tr><td width="15%">管制編號</td><td width="35%"><asp:Label id="labCNO" runat="server"></asp:Label></td>
					<td width="15%">運作人名稱</td><td><asp:Label id="labCName" runat="server"></asp:Label></td></tr>
				<tr><td>地址</td><td><asp:Label id="labAddr" runat="server"></asp:Label></td>
					<td>電話</td><td><asp:Label id="labTel" runat="server"></asp:Label></td></tr>
				<tr><td>負責人</td><td><asp:Label id="labBoss" runat="server"></asp:Label></td>
					<td>申報人</td><td><asp:Label id="labAppName" runat="server"></asp:Label></td></tr>
				<tr><td>運作場所</td><td><asp:Label id="labPlace" runat="server"></asp:Label></td>
					<td>證件號碼</td><td><asp:Label id="labPerNo" runat="server"></asp:Label></td></tr>
				<tr><td>申報年度/季別</td><td>
					<asp:DropDownList id="dlYear" runat="server"><asp:ListItem Value="-請選擇年度-">-請選擇年度-</asp:ListItem></asp:DropDownList>
					<asp:Label id="labYear" runat="server" Visible="False"></asp:Label>年
					<asp:DropDownList id="dlMoth" runat="server"><asp:ListItem Value="-請選擇季別-">-請選擇季別-</asp:ListItem></asp:DropDownList>
					<asp:Label id="labSeason" runat="server" Visible="False"></asp:Label></td>
					<td>毒性化學物質</td><td><asp:Label id="labToxicNO" runat="server"></asp:Label></td></tr>
				<tr><td>濃度</td><td colspan="3">
					<asp:TextBox id="txtToxicN" runat="server" Columns="5"></asp:TextBox>　或
					<asp:TextBox id="txtToxicN1" runat="server" Columns="5"></asp:TextBox>以上　或
					<asp:TextBox id="txtToxicN2" runat="server" Columns="5"></asp:TextBox>以下　或
					<asp:TextBox id="txtToxicN3" runat="server" Columns="5"></asp:TextBox>至<asp:TextBox id="txtToxicN4" runat="server" Columns="5"></asp:TextBox>
					<asp:RadioButton id="rdoUnitW" runat="server" GroupName="Unit" Text="%W/W"></asp:RadioButton>
					<asp:RadioButton id="rdoUnitV" runat="server" GroupName="Unit" Text="%V/V"></asp:RadioButton></td></tr>
				<tr><td>狀態</td><td>
					<asp:RadioButton id="rdoS21" runat="server" GroupName="S2" Text="固態"></asp:RadioButton>
					<asp:RadioButton id="rdoS22" runat="server" GroupName="S2" Text="液態"></asp:RadioButton>
					<asp:RadioButton id="rdoS23" runat="server" GroupName="S2" Text="氣態"></asp:RadioButton></td>
					<td>數量單位</td><td>
					<asp:RadioButton id="rdoU21" runat="server" GroupName="U2" Text="公噸"></asp:RadioButton>
					<asp:RadioButton id="rdoU22" runat="server" GroupName="U2" Text="公斤"></asp:RadioButton>
					<asp:RadioButton id="rdoU23" runat="server" GroupName="U2" Text="公克"></asp:RadioButton></td></tr>
				<tr><td>上期結餘量</td><td colspan="3"><asp:TextBox id="labLastQty" runat="server" Columns="10"></asp:TextBox>
					<asp:Label id="labPkid" runat="server" Visible="False"></asp:Label></td></tr>
				<tr><td colspan="4" align="center">
					<asp:Button id="buQ" runat="server" Text="確認申報"></asp:Button>
					<asp:Button id="buNoOP" runat="server" Text="本期無運作" Visible="False"></asp:Button>
					<asp:Button id="buPrint" runat="server" Text="列印" Visible="False"></asp:Button></td></tr>
			</table>
			<asp:Panel id="panData" runat="server" Visible="False"></asp:Panel>
		</form>
	</body>
</HTML>
