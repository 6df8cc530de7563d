<%@ Page language="c#" Codebehind="UC31_MPrint.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC31.UC31_MPrint" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>毒性化學物質運作紀錄申報表</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<style type="text/css">TD { font-size: 10pt } @media print { .noprint { display: none } }</style>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<p align="center"><b>毒性化學物質運作紀錄申報表</b>（<asp:Label id="labYS" runat="server"></asp:Label>）<asp:Label id="labSeason" runat="server" Visible="False"></asp:Label></p>
			<table width="100%" border="1" cellspacing="0" cellpadding="2">
				<tr><td>申報日期</td><td><asp:Label id="labAppDate" runat="server"></asp:Label></td>
					<td>列印日期</td><td><asp:Label id="labPrintDate" runat="server"></asp:Label></td></tr>
				<tr><td>毒性化學物質</td><td><asp:Label id="labToxicNo2" runat="server"></asp:Label> <asp:Label id="labToxicNo1" runat="server"></asp:Label></td>
					<td>濃度/狀態</td><td><asp:Label id="labToxicNo3" runat="server"></asp:Label> <asp:Label id="labToxicNo4" runat="server"></asp:Label></td></tr>
				<tr><td>運作人</td><td><asp:Label id="labOPno" runat="server"></asp:Label> <asp:Label id="labOP" runat="server"></asp:Label><asp:Label id="labCompany" runat="server"></asp:Label></td>
					<td>負責人</td><td><asp:Label id="labBoss" runat="server"></asp:Label></td></tr>
				<tr><td>地址</td><td><asp:Label id="labAddr" runat="server"></asp:Label></td>
					<td>電話</td><td><asp:Label id="labTel" runat="server"></asp:Label></td></tr>
				<tr><td>運作場所</td><td><asp:Label id="labopPlaceno" runat="server"></asp:Label> <asp:Label id="labopPlace" runat="server"></asp:Label></td>
					<td>申報人</td><td><asp:Label id="labApplyer" runat="server"></asp:Label></td></tr>
				<tr><td>場所地址</td><td><asp:Label id="labopPlaceadd" runat="server"></asp:Label></td>
					<td>場所電話</td><td><asp:Label id="labopPlacetel" runat="server"></asp:Label></td></tr>
				<tr><td>證件號碼</td><td colspan="3"><asp:Label id="labPerNO1" runat="server"></asp:Label> <asp:Label id="labPerNO2" runat="server"></asp:Label>
					<asp:Label id="labPerNO3" runat="server"></asp:Label> <asp:Label id="labPerNO4" runat="server"></asp:Label>
					<asp:Label id="labPerNO5" runat="server"></asp:Label> <asp:Label id="labPerNO6" runat="server"></asp:Label></td></tr>
				<tr><td>單位</td><td><asp:Label id="labUnit" runat="server"></asp:Label></td>
					<td>上期月份/結餘量</td><td><asp:Label id="labLastMonth" runat="server"></asp:Label>月 <asp:Label id="labLastQty" runat="server"></asp:Label></td></tr>
			</table>
			<asp:Panel id="Panel1" runat="server">
			<table width="100%" border="1" cellspacing="0" cellpadding="2">
				<tr align="center"><td>月份</td><td>製造</td><td>輸入</td><td>輸出</td><td>販賣</td><td>使用</td><td>貯存</td><td>廢棄</td>
					<td>購買</td><td>撥入</td><td>撥出</td><td>轉入</td><td>轉出</td><td>其他</td>
					<td>數量</td><td>結餘量</td><td>流向</td><td>許可證號</td><td>說明</td></tr>
			</asp:Panel>
			</table>
			<p align="center" class="noprint"><input type="button" value="列印" onclick="window.print()"></p>
		</form>
	</body>
</HTML>
