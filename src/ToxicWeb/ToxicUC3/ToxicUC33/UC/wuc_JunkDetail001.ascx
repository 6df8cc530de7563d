<%@ Control language="c#" Codebehind="wuc_JunkDetail001.ascx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkDetail001" %>
<asp:Panel id="panDetail001" runat="server">
<table width="100%" border="1" cellspacing="0" cellpadding="2">
	<tr><td>項次</td><td>刪除</td><td>編號</td><td>物品名稱</td><td>製造廠家</td><td>製造號碼</td><td>型式（規格）</td><td>製造年月</td><td>停止使用</td><td>貯存位置</td><td>備註</td></tr>
	<asp:Panel id="panDetail001Supplier" runat="server"></asp:Panel>
</table>
</asp:Panel>
