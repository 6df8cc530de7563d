<%@ Page language="c#" Codebehind="SearFac.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.SearFac" %>
<%@ Register TagPrefix="uc1" TagName="UCSearFac" Src="UCSearFac.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>選擇運作人</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<input id="HidNa" type="hidden" runat="server"><input id="HidAddr" type="hidden" runat="server"><input id="HidPerm" type="hidden" runat="server">
			<input id="HidContN" type="hidden" runat="server"><input id="HidContTelLNo" type="hidden" runat="server"><input id="HidContTelTNo" type="hidden" runat="server">
			<asp:Panel id="Panel1" runat="server">
				<h3>選擇運作人</h3>
				<asp:RadioButtonList id="rbSelect" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
					<asp:ListItem Selected="True">國內運作人</asp:ListItem><asp:ListItem>國外廠商</asp:ListItem></asp:RadioButtonList>
				<asp:Panel id="pnlIn" runat="server"><uc1:UCSearFac id="UCSearFac1" runat="server" /></asp:Panel>
				<asp:Panel id="pnlAlien" runat="server" Visible="False">
					廠商名稱<asp:TextBox id="tbCNoNa" runat="server" /><asp:Button id="btnSear" runat="server" Text="查詢" /><asp:Button id="btnAll" runat="server" Text="全部" />
					<asp:DataGrid id="dtgNo" runat="server" AutoGenerateColumns="False">
						<Columns>
							<asp:TemplateColumn><ItemTemplate><asp:Button id="btnCho" runat="server" Text="選擇" CommandArgument="CHO" /></ItemTemplate></asp:TemplateColumn>
							<asp:BoundColumn DataField="FCName" HeaderText="廠商名稱" />
							<asp:BoundColumn DataField="addr" HeaderText="地址" />
						</Columns>
					</asp:DataGrid>
				</asp:Panel>
			</asp:Panel>
		</form>
	</body>
</HTML>
