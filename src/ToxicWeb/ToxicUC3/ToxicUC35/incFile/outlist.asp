<%@ Page language="c#" Codebehind="outlist.asp.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.incFile.outlist" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>岸邊提貨</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<input id="HidNa" type="hidden" runat="server"><input id="HidAddr" type="hidden" runat="server"><input id="HidCounty" type="hidden" runat="server">
			<h3>選擇國際商港</h3>
			<asp:DataGrid id="dtgPort" runat="server" AutoGenerateColumns="False">
				<Columns>
					<asp:TemplateColumn><ItemTemplate><asp:Button id="btnCho" runat="server" Text="選擇" CommandArgument="CHO" /></ItemTemplate></asp:TemplateColumn>
					<asp:BoundColumn DataField="Name" HeaderText="港口" />
					<asp:BoundColumn DataField="Addr" HeaderText="地址" />
				</Columns>
			</asp:DataGrid>
		</form>
	</body>
</HTML>
