<%@ Page language="c#" Codebehind="default.aspx.cs" AutoEventWireup="false" Inherits="investigate.admin._default" %>
<HTML>
	<HEAD>
		<title>問卷管理</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table border="1" cellspacing="0" cellpadding="4">
				<tr><td colspan="2"><asp:Label id="Label4" runat="server">新增問卷</asp:Label></td></tr>
				<tr><td><asp:Label id="Label1" runat="server">問卷名稱</asp:Label></td><td><asp:TextBox id="title" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">問卷說明</asp:Label></td><td><textarea id="description" runat="server" rows="3" cols="40"></textarea></td></tr>
				<tr><td colspan="2"><asp:CheckBox id="used" runat="server" Text="使用中"></asp:CheckBox>
					<asp:CheckBox id="memberonly" runat="server" Text="限會員填寫"></asp:CheckBox>
					<asp:CheckBox id="showresult" runat="server" Text="顯示結果"></asp:CheckBox>
					<input type="submit" name="add" value="新增"></td></tr>
			</table>
			<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" DataKeyField="invesid">
				<Columns>
					<asp:EditCommandColumn EditText="編輯" UpdateText="更新" CancelText="取消"></asp:EditCommandColumn>
					<asp:BoundColumn DataField="title" HeaderText="問卷名稱"></asp:BoundColumn>
					<asp:TemplateColumn HeaderText="說明">
						<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "description") %></ItemTemplate>
						<EditItemTemplate>
							<textarea id="desc" runat="server" rows="3" Value='<%# DataBinder.Eval(Container.DataItem, "description") %>'></textarea>
						</EditItemTemplate>
					</asp:TemplateColumn>
					<asp:BoundColumn DataField="used" HeaderText="使用中"></asp:BoundColumn>
					<asp:BoundColumn DataField="memberonly" HeaderText="限會員"></asp:BoundColumn>
					<asp:BoundColumn DataField="showresult" HeaderText="顯示結果"></asp:BoundColumn>
					<asp:BoundColumn DataField="invesid" HeaderText="題目增修" ReadOnly="True"></asp:BoundColumn>
					<asp:BoundColumn DataField="invesid" HeaderText="預覽" ReadOnly="True"></asp:BoundColumn>
					<asp:BoundColumn DataField="invesid" HeaderText="看結果" ReadOnly="True"></asp:BoundColumn>
					<asp:ButtonColumn Text="刪除" CommandName="Delete"></asp:ButtonColumn>
				</Columns>
			</asp:DataGrid>
		</form>
	</body>
</HTML>
