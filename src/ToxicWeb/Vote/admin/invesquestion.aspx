<%@ Page language="c#" Codebehind="invesquestion.aspx.cs" AutoEventWireup="false" Inherits="Manager.admin.invesoption" %>
<HTML>
	<HEAD>
		<title>題目管理</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table border="1" cellspacing="0" cellpadding="4">
				<tr><td><asp:Label id="Label1" runat="server">題號</asp:Label></td><td><asp:TextBox id="qnum" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">題目</asp:Label></td><td><asp:TextBox id="question1" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">題型</asp:Label></td><td>
					<asp:RadioButtonList id="qtype" runat="server" RepeatDirection="Horizontal">
						<asp:ListItem Value="s" Selected="True">單選</asp:ListItem>
						<asp:ListItem Value="m">複選</asp:ListItem>
						<asp:ListItem Value="t">文字</asp:ListItem>
					</asp:RadioButtonList></td></tr>
				<tr><td colspan="2"><input type="submit" name="add" value="新增">
					<asp:HyperLink id="HyperLink1" runat="server" NavigateUrl="default.aspx">回問卷管理</asp:HyperLink></td></tr>
			</table>
			<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" DataKeyField="questionid">
				<Columns>
					<asp:EditCommandColumn EditText="編輯" UpdateText="更新" CancelText="取消"></asp:EditCommandColumn>
					<asp:BoundColumn DataField="qnum" HeaderText="題號"></asp:BoundColumn>
					<asp:BoundColumn DataField="question" HeaderText="題目"></asp:BoundColumn>
					<asp:BoundColumn DataField="qtype" HeaderText="題型" ReadOnly="True"></asp:BoundColumn>
					<asp:BoundColumn DataField="num" HeaderText="選項數" ReadOnly="True"></asp:BoundColumn>
					<asp:BoundColumn DataField="questionid" HeaderText="編輯選項" ReadOnly="True"></asp:BoundColumn>
					<asp:ButtonColumn Text="刪除" CommandName="Delete"></asp:ButtonColumn>
				</Columns>
			</asp:DataGrid>
		</form>
	</body>
</HTML>
