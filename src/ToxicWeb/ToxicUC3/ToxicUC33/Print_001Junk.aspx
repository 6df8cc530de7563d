<%@ Page language="c#" Codebehind="Print_001Junk.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC33.Print_001Junk" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>廢棄認定聲明書（舊貯存場所清理）</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="760" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td colspan="4" align="center" bgcolor="#ccffcc"><b>廢棄認定聲明書（舊貯存場所清理）</b><br><asp:Label id="labID" runat="server"></asp:Label>
					<asp:Panel id="panID" runat="server">網路申報流水號：<asp:Label id="L_ID" runat="server"></asp:Label></asp:Panel></td></tr>
				<tr><td width="120">管制編號</td><td><asp:Label id="L_CNO" runat="server"></asp:Label></td><td width="120">事業名稱</td><td><asp:Label id="L_CompName" runat="server"></asp:Label></td></tr>
				<tr><td>事業地址</td><td colspan="3"><asp:Label id="L_CAddr" runat="server"></asp:Label></td></tr>
				<tr><td>負責人</td><td><asp:Label id="L_CBoss" runat="server"></asp:Label></td><td>身分證字號</td><td><asp:Label id="L_CBossId" runat="server"></asp:Label></td></tr>
				<tr><td>運作場所</td><td><asp:Label id="L_PlaceNo" runat="server"></asp:Label> <asp:Label id="L_PCompN" runat="server"></asp:Label></td><td>縣市</td><td><asp:Label id="L_City" runat="server"></asp:Label></td></tr>
				<tr><td>場所地址</td><td colspan="3"><asp:Label id="L_PAddr" runat="server"></asp:Label></td></tr>
				<tr><td>運作行為</td><td><asp:Label id="L_Behavior" runat="server"></asp:Label></td><td>聲明日期</td><td><asp:Label id="L_Time" runat="server"></asp:Label></td></tr>
				<tr><td>聲明廢棄物品</td><td colspan="3"><asp:Label id="L_Toxic" runat="server"></asp:Label> 總量：<asp:Label id="L_Amount" runat="server"></asp:Label></td></tr>
				<tr><td>備註</td><td colspan="3"><asp:Label id="L_Note" runat="server"></asp:Label></td></tr>
				<tr><td>照片</td><td colspan="3"><asp:Image id="Image1" runat="server"></asp:Image></td></tr>
			</table>
			<table width="760" align="center" border="1" cellspacing="0" cellpadding="2">
				<tr><td>項次</td><td>編號</td><td>物品名稱</td><td>製造廠家</td><td>製造號碼</td><td>型式</td><td>製造年月</td><td>停止使用日期</td><td>貯存位置</td><td>備註</td></tr>
				<asp:Panel id="panSupplier1" runat="server"></asp:Panel>
			</table>
			<table width="760" align="center" border="0" cellpadding="4">
				<tr><td>聲明人：<asp:Label id="labCname" runat="server"></asp:Label>（簽章）</td><td>簽署人：<asp:Label id="labBoss" runat="server"></asp:Label>（簽章）</td><td>申請日期：<asp:Label id="labAppDate" runat="server"></asp:Label></td></tr>
			</table>
			<asp:Panel id="panNote1" runat="server"><p align="center">※本聲明書列印後請負責人簽章，並依規定送主管機關。</p></asp:Panel>
			<asp:Panel id="panNote2" runat="server"><p align="center">※資料如需更正，請按「修改」。</p></asp:Panel>
			<p align="center"><asp:Button id="buPrint" runat="server" Text="列印"></asp:Button> <asp:Button id="buMod" runat="server" Text="修改"></asp:Button> <asp:Button id="buBack" runat="server" Text="回首頁"></asp:Button></p>
		</form>
	</body>
</HTML>
