<%@ Page language="c#" Codebehind="CCC_Code.asp.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.CCC_Code" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>C.C.C.CODE 查詢</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<input id="HidCode" type="hidden" runat="server">
			<h3>C.C.C.CODE 查詢</h3>
			號列或貨名<asp:TextBox id="tbQstr" runat="server" /><asp:Button id="btnSear" runat="server" Text="查詢" />
			<asp:DataGrid id="dtgCCC" runat="server" AutoGenerateColumns="False">
				<Columns>
					<asp:TemplateColumn><ItemTemplate><asp:Button id="btnCho" runat="server" Text="選擇" CommandArgument="CHO" /></ItemTemplate></asp:TemplateColumn>
					<asp:BoundColumn DataField="ccc_no" HeaderText="C.C.C.CODE" />
					<asp:BoundColumn DataField="ccc_name" HeaderText="貨名" />
				</Columns>
			</asp:DataGrid>
		</form>
	</body>
</HTML>
