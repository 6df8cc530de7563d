<%@ Page language="c#" Codebehind="UC31-12.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC31.UC31_12" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>運作紀錄申報 月份資料</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="100%" border="1" cellspacing="0" cellpadding="3">
				<tr><td colspan="6" align="center" bgcolor="#ccffcc"><b>運作紀錄申報 月份資料</b>
					<asp:HyperLink id="HyperLink1" runat="server" NavigateUrl="../../IncFile/OPHelp.htm" Target="_blank">運作行為說明</asp:HyperLink>
					<asp:HyperLink id="Hyperlink2" runat="server" NavigateUrl="../../IncFile/OPHelpFlow.htm" Target="_blank">來源去向說明</asp:HyperLink></td></tr>
				<tr><td>管制編號</td><td><asp:Label id="labCNO" runat="server"></asp:Label></td>
					<td>運作人名稱</td><td><asp:Label id="labCName" runat="server"></asp:Label></td>
					<td>電話</td><td><asp:Label id="labTel" runat="server"></asp:Label></td></tr>
				<tr><td>地址</td><td><asp:Label id="labAddr" runat="server"></asp:Label></td>
					<td>負責人</td><td><asp:TextBox id="labBoss" runat="server"></asp:TextBox></td>
					<td>申報人</td><td><asp:TextBox id="labAppName" runat="server"></asp:TextBox></td></tr>
				<tr><td>運作場所</td><td><asp:Label id="labPlace" runat="server"></asp:Label></td>
					<td>證件號碼</td><td><asp:Label id="labPerNo" runat="server"></asp:Label></td>
					<td>毒性化學物質</td><td><asp:Label id="labToxicNO" runat="server"></asp:Label></td></tr>
				<tr><td>年度/季別/月份</td><td><asp:Label id="labYear" runat="server"></asp:Label>年 第<asp:Label id="labSeason" runat="server"></asp:Label>季
					<asp:Label id="labMonth" runat="server"></asp:Label>月<asp:Label id="labPkid" runat="server" Visible="False"></asp:Label></td>
					<td>濃度/狀態</td><td><asp:Label id="labC" runat="server"></asp:Label> <asp:Label id="labStatus" runat="server"></asp:Label></td>
					<td>單位/上期結餘量</td><td><asp:Label id="labUnit" runat="server"></asp:Label> <asp:Label id="labLastQty" runat="server"></asp:Label></td></tr>
				<tr><td>列數</td><td colspan="5"><asp:TextBox id="txtNum" runat="server" Columns="3" AutoPostBack="True">1</asp:TextBox>
					<asp:TextBox id="txtNUMTemp" runat="server" Columns="3" style="display:none"></asp:TextBox></td></tr>
			</table>
			<asp:Panel id="PanApply" runat="server">
			<table width="100%" border="1" cellspacing="0" cellpadding="1">
				<tr align="center" bgcolor="#c0e0e0"><td>列號</td><td>運作(量)無變動</td><td>製造</td><td>輸入</td><td>輸出</td><td>其他(購買)</td>
					<td>販賣(賣出)</td><td>使用</td><td>貯存(寄倉)</td><td>其他(提貨)</td><td>廢棄</td><td>撥入</td><td>撥出</td><td>轉入</td><td>轉出</td>
					<td>其他</td><td>數量</td><td>結餘量</td><td>流向公司名稱</td><td>許可證字號/地址</td><td>備註</td><td>&nbsp;</td></tr>
			</asp:Panel>
			</table>
			<p align="center"><asp:Button id="buOK" runat="server" Text="儲存"></asp:Button></p>
		</form>
	</body>
</HTML>
