<%@ Page language="c#" Codebehind="invesoption.aspx.cs" AutoEventWireup="false" Inherits="Manager.admin.invesoption1" %>
<HTML>
	<HEAD>
		<title>選項管理</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<p><asp:Label id="Label1" runat="server">選項</asp:Label>
				<asp:TextBox id="optiontext" runat="server"></asp:TextBox>
				<input type="submit" name="add" value="新增">
				<asp:HyperLink id="HyperLink2" runat="server">回題目管理</asp:HyperLink>
				<asp:HyperLink id="HyperLink1" runat="server" NavigateUrl="default.aspx">回問卷管理</asp:HyperLink></p>
			<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" DataKeyField="optionid">
				<Columns>
					<asp:BoundColumn DataField="optiontext" HeaderText="選項"></asp:BoundColumn>
					<asp:EditCommandColumn EditText="編輯" UpdateText="更新" CancelText="取消"></asp:EditCommandColumn>
					<asp:ButtonColumn Text="刪除" CommandName="Delete"></asp:ButtonColumn>
				</Columns>
			</asp:DataGrid>
		</form>
	</body>
</HTML>
