<%@ Page language="c#" Codebehind="queryUP.asp.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC31.queryUP" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>選擇流向公司</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<input id="HidNa" type="hidden" runat="server"><input id="HidPerm" type="hidden" runat="server">
			<h3>選擇流向公司</h3>
			<asp:DataGrid id="dtgUP" runat="server" AutoGenerateColumns="False">
				<Columns>
					<asp:TemplateColumn><ItemTemplate><asp:Button id="btnCho" runat="server" Text="選擇" CommandArgument="CHO" /></ItemTemplate></asp:TemplateColumn>
					<asp:BoundColumn DataField="Place_Name" HeaderText="公司名稱" />
					<asp:BoundColumn DataField="Per_No" HeaderText="許可證字號" />
					<asp:BoundColumn DataField="PerType" HeaderText="證件種類" />
					<asp:BoundColumn DataField="Place_No" HeaderText="管制編號" />
				</Columns>
			</asp:DataGrid>
		</form>
	</body>
</HTML>
