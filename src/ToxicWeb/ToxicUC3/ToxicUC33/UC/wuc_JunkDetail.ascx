<%@ Control language="c#" Codebehind="wuc_JunkDetail.ascx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkDetail" %>
<asp:Panel id="panDetail" runat="server">
<asp:Panel id="panDetailSupplier" runat="server">
<table width="100%" border="1" cellspacing="0" cellpadding="2">
	<tr><td>項次</td><td>刪除</td><td>物品名稱</td><td>毒化物列管編號</td><td>含量</td><td>物品數量</td><td>貯存位置</td><td>備註</td></tr>
	<asp:Panel id="panSupplier1" runat="server"></asp:Panel>
</table>
</asp:Panel>
</asp:Panel>
