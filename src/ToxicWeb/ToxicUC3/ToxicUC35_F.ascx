<%@ Control Language="c#" AutoEventWireup="false" Codebehind="ToxicUC35_F.ascx.cs" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.PrintFList" %>
<asp:Repeater id="rptTable" runat="server">
	<ItemTemplate>
		<table width="700" border="1" cellspacing="0" cellpadding="3">
			<tr><td colspan="4" align="center"><b>毒性化學物質運送聯單副聯申請書及明細表</b></td></tr>
			<tr><td>自行編號</td><td><%# DataBinder.Eval(Container.DataItem, "BCSetNo") %></td><td>申請日期</td><td><%# DataBinder.Eval(Container.DataItem, "BAppDate") %></td></tr>
			<tr><td>原聯單號碼</td><td><%# DataBinder.Eval(Container.DataItem, "BOldAppNo") %></td><td>申請事項</td><td><%# DataBinder.Eval(Container.DataItem, "BAppType") %></td></tr>
			<tr><td>所有人</td><td><%# DataBinder.Eval(Container.DataItem, "BOCName") %></td><td>緊急聯絡人</td><td><%# DataBinder.Eval(Container.DataItem, "BOEmConP") %></td></tr>
			<tr><td>電話</td><td colspan="3">(<%# DataBinder.Eval(Container.DataItem, "BOTelLNo") %>)<%# DataBinder.Eval(Container.DataItem, "BOTLNo") %> #<%# DataBinder.Eval(Container.DataItem, "BOTLExit") %></td></tr>
			<tr><td>原運送日期/數量</td><td colspan="3"><%# DataBinder.Eval(Container.DataItem, "BMDate") %> <%# DataBinder.Eval(Container.DataItem, "BMoveW") %><%# DataBinder.Eval(Container.DataItem, "BMUnit") %></td></tr>
			<tr><td>變更後運送日期/數量</td><td colspan="3"><%# DataBinder.Eval(Container.DataItem, "BMDateC") %> <%# DataBinder.Eval(Container.DataItem, "BMoveWC") %><%# DataBinder.Eval(Container.DataItem, "BMUnitC") %></td></tr>
			<tr><td>填表人</td><td colspan="3"><%# DataBinder.Eval(Container.DataItem, "BKeyinName") %></td></tr>
			<tr><td>核發機關</td><td><asp:Label id="lbGoV" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "BGoV") %>' /></td><td>核章號碼</td><td><asp:Label id="lbGrantNo" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "BGrantNo") %>' /></td></tr>
			<tr><td>核章日期</td><td colspan="3"><asp:Label id="lbGrantDate" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "BGrantDate") %>' /></td></tr>
			<tr><td colspan="4"><asp:Image id="Image1" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image2" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image3" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image4" runat="server" ImageUrl="~/images/blank.gif" /></td></tr>
		</table>
		<br>
	</ItemTemplate>
	<FooterTemplate></FooterTemplate>
</asp:Repeater>
