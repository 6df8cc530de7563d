<%@ Control Language="c#" AutoEventWireup="false" Codebehind="UCSearFac.ascx.cs" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.UCSearFac" %>
<input id="HidNo" type="hidden" runat="server"><input id="HidNa" type="hidden" runat="server"><input id="HidPerm" type="hidden" runat="server">
<input id="HidAddr" type="hidden" runat="server"><input id="HidContN" type="hidden" runat="server"><input id="HidContEmail" type="hidden" runat="server">
<input id="HidContTelLNo" type="hidden" runat="server"><input id="HidContTelTNo" type="hidden" runat="server"><input id="HidContTelExit" type="hidden" runat="server">
<asp:Panel id="pnlChoice" runat="server">
	管制編號或運作人名稱<asp:TextBox id="tbCNoNa" runat="server" /><asp:Button id="btnSear" runat="server" Text="查詢" /><asp:Button id="btnAll" runat="server" Text="全部" /><asp:Button id="btnKeyinNew" runat="server" Text="自行輸入" />
	<asp:DataGrid id="dtgNo" runat="server" AutoGenerateColumns="False" AllowPaging="True" PageSize="10" Visible="False">
		<Columns>
			<asp:TemplateColumn><ItemTemplate><asp:Button id="btnCho" runat="server" Text="選擇" CommandArgument="CHO" /></ItemTemplate></asp:TemplateColumn>
			<asp:BoundColumn DataField="PerType" HeaderText="文件種類" />
			<asp:BoundColumn DataField="Per_No" HeaderText="文件字號" />
			<asp:BoundColumn DataField="C_No" HeaderText="管制編號" />
			<asp:BoundColumn DataField="Comp_Name" HeaderText="運作人名稱" />
		</Columns>
	</asp:DataGrid>
	<asp:DataGrid id="dtgNo2" runat="server" AutoGenerateColumns="False" AllowPaging="True" PageSize="10" Visible="False">
		<Columns>
			<asp:BoundColumn DataField="PerType" HeaderText="文件種類" />
			<asp:BoundColumn DataField="Per_No" HeaderText="文件字號" />
			<asp:TemplateColumn><ItemTemplate><asp:Button id="btnCho2" runat="server" Text="選擇運作人" CommandArgument="CHO2" /></ItemTemplate></asp:TemplateColumn>
			<asp:BoundColumn DataField="C_No" HeaderText="管制編號" />
			<asp:BoundColumn DataField="Comp_Name" HeaderText="運作人名稱" />
			<asp:TemplateColumn><ItemTemplate><asp:Button id="Button3" runat="server" Text="選擇場所" CommandArgument="CHO3" /></ItemTemplate></asp:TemplateColumn>
			<asp:BoundColumn DataField="Place_No" HeaderText="場所編號" />
			<asp:BoundColumn DataField="Place_Name" HeaderText="場所名稱" />
			<asp:BoundColumn DataField="PerKind" HeaderText="運作行為" />
		</Columns>
	</asp:DataGrid>
</asp:Panel>
<asp:Panel id="pnlNewEdit" runat="server" Visible="False">
	<table border="1" cellspacing="0" cellpadding="3">
		<tr><td>運作人管制編號</td><td><asp:TextBox id="txtFacNo" runat="server" MaxLength="8" /></td></tr>
		<tr><td>許可文件</td><td><asp:RadioButtonList id="rbltGrant" runat="server" RepeatDirection="Horizontal"><asp:ListItem>許可證</asp:ListItem><asp:ListItem>登記備查</asp:ListItem><asp:ListItem>核可文件</asp:ListItem></asp:RadioButtonList>
			字號<asp:TextBox id="tbGrantNo" runat="server" /></td></tr>
		<tr><td>名稱</td><td><asp:TextBox id="tbCname" runat="server" /></td></tr>
		<tr><td>地址</td><td><asp:DropDownList id="ddltMCity" runat="server" AutoPostBack="True" /><asp:DropDownList id="ddltMTown" runat="server" />
			<asp:TextBox id="tbMVill" runat="server" Width="60" />村里<asp:TextBox id="tbMNh" runat="server" Width="30" />鄰<asp:TextBox id="tbRoad" runat="server" Width="100" />路(街)
			<asp:TextBox id="tbMLane" runat="server" Width="30" />巷<asp:TextBox id="tbMNo" runat="server" Width="30" />號<asp:TextBox id="tbMFloor" runat="server" Width="30" />樓<asp:TextBox id="tbMRoom" runat="server" Width="30" />室</td></tr>
		<tr><td>聯絡人</td><td><asp:TextBox id="tbConp" runat="server" /> E-Mail<asp:TextBox id="tbEmail" runat="server" /></td></tr>
		<tr><td>電話</td><td>(<asp:TextBox id="tbMTelLNo" runat="server" Width="40" />)<asp:TextBox id="tbMTNo" runat="server" Width="100" />#<asp:TextBox id="tbMTLExit" runat="server" Width="50" /></td></tr>
	</table>
	<asp:Button id="btnSave" runat="server" Text="確定" /><asp:Button id="btnGiveUp" runat="server" Text="取消" />
</asp:Panel>
