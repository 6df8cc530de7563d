<%@ Page language="c#" Codebehind="invesresult.aspx.cs" AutoEventWireup="false" Inherits="vote.invesresult" %>
<HTML>
	<HEAD>
		<title>問卷結果</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<h3 align="center"><asp:Label id="Ltitle" runat="server"></asp:Label></h3>
			<p><asp:Label id="Ldes" runat="server"></asp:Label></p>
			<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" DataKeyField="questionid" Width="90%">
				<Columns>
					<asp:ButtonColumn DataTextField="question" HeaderText="題目（點選看結果）" CommandName="Show"></asp:ButtonColumn>
					<asp:BoundColumn DataField="qtype" HeaderText="題型"></asp:BoundColumn>
				</Columns>
			</asp:DataGrid>
			<asp:Literal id="Literal1" runat="server"></asp:Literal>
			<p><asp:HyperLink id="HyperLink1" runat="server" NavigateUrl="WebForm1.aspx">回問卷列表</asp:HyperLink></p>
		</form>
	</body>
</HTML>
