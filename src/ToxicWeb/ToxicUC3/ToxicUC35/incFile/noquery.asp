<%@ Page language="c#" Codebehind="noquery.asp.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.incFile.noquery" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>運作場所資料帶入</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<input id="HidNo" type="hidden" runat="server"><input id="HidNa" type="hidden" runat="server"><input id="HidAddr" type="hidden" runat="server">
			<h3>選擇運作場所</h3>
			<asp:DataGrid id="dtgPlace" runat="server" AutoGenerateColumns="False">
				<Columns>
					<asp:TemplateColumn><ItemTemplate><asp:Button id="btnCho" runat="server" Text="選擇" CommandArgument="CHO" /></ItemTemplate></asp:TemplateColumn>
					<asp:BoundColumn DataField="place_no" HeaderText="管制編號" />
					<asp:BoundColumn DataField="comp_name" HeaderText="場所名稱" />
				</Columns>
			</asp:DataGrid>
		</form>
	</body>
</HTML>
