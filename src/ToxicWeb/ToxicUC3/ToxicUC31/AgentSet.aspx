<%@ Page language="c#" Codebehind="AgentSet.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC31.AgentSet" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>代理商設定</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:Panel id="Panel1" runat="server">
				<table width="700" align="center" border="1" cellspacing="0" cellpadding="4">
					<tr><td align="center" bgcolor="#ccffcc"><b>代理商設定</b> <asp:Label id="labFacName" runat="server"></asp:Label></td></tr>
					<tr><td>請勾選以代理商身分運作之輸入/販賣許可證件：</td></tr>
					<tr><td><asp:DataGrid id="dgAgentSet" runat="server" AutoGenerateColumns="False" Width="100%">
						<Columns>
							<asp:TemplateColumn HeaderText="項次"><ItemTemplate><%# Container.ItemIndex+1 %></ItemTemplate></asp:TemplateColumn>
							<asp:BoundColumn DataField="Per_NO" HeaderText="證件號碼"></asp:BoundColumn>
							<asp:BoundColumn DataField="CNO" HeaderText="運作人"></asp:BoundColumn>
							<asp:BoundColumn DataField="PNO" HeaderText="運作場所"></asp:BoundColumn>
							<asp:TemplateColumn HeaderText="代理商"><ItemTemplate><asp:CheckBox id="chkAgent" runat="server"></asp:CheckBox></ItemTemplate></asp:TemplateColumn>
							<asp:BoundColumn DataField="AState" Visible="False"></asp:BoundColumn>
						</Columns>
					</asp:DataGrid></td></tr>
					<tr><td align="center"><asp:Button id="buSave" runat="server" Text="儲存"></asp:Button></td></tr>
				</table>
			</asp:Panel>
			<asp:Panel id="Panel2" runat="server">
				<table width="700" align="center" border="1" cellspacing="0" cellpadding="4">
					<tr><td align="center" bgcolor="#ccffcc"><b>代理商設定</b> <asp:Label id="labFacNameNoData" runat="server"></asp:Label></td></tr>
					<tr><td align="center">查無輸入/販賣許可證件資料</td></tr>
				</table>
			</asp:Panel>
		</form>
	</body>
</HTML>
