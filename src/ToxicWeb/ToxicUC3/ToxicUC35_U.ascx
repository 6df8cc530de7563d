<%@ Control Language="c#" AutoEventWireup="false" Codebehind="ToxicUC35_U.ascx.cs" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.PrintList" %>
<asp:Panel id="Panel1" runat="server">
<table width="700" border="1" cellspacing="0" cellpadding="3">
	<tr><td colspan="4" align="center"><b><asp:Label id="lblList6title" runat="server">毒性化學物質運送聯單</asp:Label></b> <asp:Label id="Label28" runat="server">(附表聯)</asp:Label></td></tr>
	<tr><td>自行編號</td><td><asp:Label id="lbCSetNo" runat="server" /></td><td>申報日期</td><td><asp:Label id="lbAppDate" runat="server" /></td></tr>
	<tr><td>申報類別</td><td><asp:Label id="lbAppType" runat="server" /></td><td>運送方式</td><td><asp:Label id="lbCommu" runat="server" /></td></tr>
	<tr><td>貨源許可文件</td><td colspan="3"><asp:Label id="lbWdPerno" runat="server" /></td></tr>
	<tr><td>貨品名稱及成分</td><td colspan="3"><asp:Label id="lbTsCont" runat="server" /></td></tr>
	<tr><td colspan="4"><b>所有人</b></td></tr>
	<tr><td>管制編號</td><td><asp:Label id="lbOC_No" runat="server" /></td><td>許可文件</td><td><asp:Label id="lbOPerNo" runat="server" /></td></tr>
	<tr><td>名稱</td><td><asp:Label id="lbOCName" runat="server" /></td><td>地址</td><td><asp:Label id="lbOAddr" runat="server" /></td></tr>
	<tr><td>緊急聯絡人</td><td><asp:Label id="lbOEmConP" runat="server" /></td><td>電話</td><td><asp:Label id="lbOTel" runat="server" /></td></tr>
	<tr><td colspan="4"><b>運送人</b> <asp:Label id="lbMType" runat="server" /></td></tr>
	<tr><td>名稱</td><td><asp:Label id="lbMCName" runat="server" /></td><td>地址</td><td><asp:Label id="lbMAddr" runat="server" /></td></tr>
	<tr><td>緊急聯絡人</td><td><asp:Label id="lbMEmConP" runat="server" /></td><td>電話</td><td><asp:Label id="lbMTel" runat="server" /></td></tr>
	<tr><td colspan="4"><b>受貨人</b></td></tr>
	<tr><td>管制編號</td><td><asp:Label id="lbAC_No" runat="server" /></td><td>許可文件</td><td><asp:Label id="lbAPerNo" runat="server" /></td></tr>
	<tr><td>名稱</td><td><asp:Label id="lbACName" runat="server" /></td><td>地址</td><td><asp:Label id="lbAAddr" runat="server" /></td></tr>
	<tr><td>聯絡人</td><td><asp:Label id="lbAEmConP" runat="server" /></td><td>電話</td><td><asp:Label id="lbATel" runat="server" /></td></tr>
	<tr><td>起運地點</td><td colspan="3"><asp:Label id="lbStartC_No" runat="server" /> <asp:Label id="lbStartPCName" runat="server" /> <asp:Label id="lbStartPAddr" runat="server" /></td></tr>
	<tr><td>訖運地點</td><td colspan="3"><asp:Label id="lbEndC_No" runat="server" /> <asp:Label id="lbEndPCName" runat="server" /> <asp:Label id="lbEndPAddr" runat="server" /></td></tr>
</table>
<asp:Panel id="Panel3" runat="server">
<table width="700" border="1" cellspacing="0" cellpadding="3">
	<tr><td>運送日期</td><td><asp:Label id="lbMDate" runat="server" /> <asp:Label id="lbMTime" runat="server" /></td><td>運送數量</td><td><asp:Label id="lbMoveW" runat="server" /></td></tr>
	<tr><td>車號</td><td><asp:Label id="lbMCarNo" runat="server" /></td><td>專業技術管理人員</td><td><asp:Label id="lbMProfessedName" runat="server" /></td></tr>
	<tr><td>填表人</td><td colspan="3"><asp:Label id="lbKeyinName" runat="server" /></td></tr>
</table>
</asp:Panel>
<asp:Panel id="Panel5" runat="server">
<table id="Table5" runat="server" width="700" border="1" cellspacing="0" cellpadding="3">
	<tr><td>核發機關</td><td><asp:Label id="lbGoV" runat="server" /></td><td>核章號碼</td><td><asp:Label id="lbGrantNo" runat="server" /></td></tr>
	<tr><td>核章日期</td><td colspan="3"><asp:Label id="lbGrantDate" runat="server" /></td></tr>
	<tr><td colspan="4"><asp:Image id="Image1" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image2" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image3" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image4" runat="server" ImageUrl="~/images/blank.gif" /></td></tr>
</table>
</asp:Panel>
<asp:Panel id="Panel6" runat="server">受貨人簽收：＿＿＿＿＿＿＿＿</asp:Panel>
</asp:Panel>
