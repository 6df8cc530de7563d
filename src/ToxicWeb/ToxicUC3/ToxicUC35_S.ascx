<%@ Control Language="c#" AutoEventWireup="false" Codebehind="ToxicUC35_S.ascx.cs" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.MtimesS" %>
<asp:Panel id="Panel1" runat="server">
<table width="700" border="1" cellspacing="0" cellpadding="3">
	<tr><td colspan="2" align="center"><b>毒性化學物質多次運送聯單</b> <asp:Label id="Label28" runat="server">(副檔)</asp:Label></td></tr>
	<tr><td>填表人</td><td><asp:Label id="lbKeyinName" runat="server" /></td></tr>
</table>
<asp:DataGrid id="dtgMoveDatashow" runat="server" AutoGenerateColumns="False" Width="700">
	<Columns>
		<asp:BoundColumn DataField="TempItem" HeaderText="項次" />
		<asp:BoundColumn DataField="MoveDate" HeaderText="運送日期" />
		<asp:BoundColumn DataField="MoveWt" HeaderText="運送數量" />
		<asp:BoundColumn DataField="Moditem" HeaderText="變更事項" Visible="False" />
		<asp:BoundColumn DataField="MCarNo" HeaderText="車號" />
		<asp:BoundColumn DataField="Moditem" HeaderText="變更事項" Visible="False" />
		<asp:BoundColumn DataField="MProfessedName" HeaderText="專業技術管理人員" />
	</Columns>
</asp:DataGrid>
<asp:Panel id="Panel5" runat="server">
<table id="Table5" runat="server" width="700" border="1" cellspacing="0" cellpadding="3">
	<tr><td>核發機關</td><td><asp:Label id="lbGoV" runat="server" /></td><td>核章號碼</td><td><asp:Label id="lbGrantNo" runat="server" /></td></tr>
	<tr><td>核章日期</td><td colspan="3"><asp:Label id="lbGrantDate" runat="server" /></td></tr>
	<tr><td colspan="4"><asp:Image id="Image1" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image2" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image3" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image4" runat="server" ImageUrl="~/images/blank.gif" /></td></tr>
</table>
</asp:Panel>
<asp:Panel id="Panel6" runat="server">受貨人簽收：＿＿＿＿＿＿＿＿</asp:Panel>
</asp:Panel>
