<%@ Page language="c#" Codebehind="WebForm1.aspx.cs" AutoEventWireup="false" Inherits="vote.WebForm1" %>
<HTML>
	<HEAD>
		<title>問卷調查</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<h3 align="center">問卷調查</h3>
			<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="False" Width="90%" HorizontalAlign="Center">
				<Columns>
					<asp:BoundColumn DataField="invesid" HeaderText="編號"></asp:BoundColumn>
					<asp:BoundColumn DataField="title" HeaderText="問卷名稱"></asp:BoundColumn>
					<asp:BoundColumn DataField="invesid" HeaderText="填寫"></asp:BoundColumn>
					<asp:BoundColumn DataField="invesid" HeaderText="看結果"></asp:BoundColumn>
					<asp:BoundColumn DataField="memberonly" HeaderText="限會員"></asp:BoundColumn>
				</Columns>
			</asp:DataGrid>
		</form>
	</body>
</HTML>
