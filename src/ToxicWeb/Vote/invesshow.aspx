<%@ Page language="c#" Codebehind="invesshow.aspx.cs" AutoEventWireup="false" Inherits="vote.invesshow" %>
<HTML>
	<HEAD>
		<title>問卷調查</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<h3 align="center"><asp:Label id="Ltitle" runat="server"></asp:Label></h3>
			<p><asp:Label id="Ldes" runat="server"></asp:Label></p>
			<asp:Repeater id="Repeater1" runat="server">
				<HeaderTemplate><table width="90%" border="1" cellspacing="0" cellpadding="4"></HeaderTemplate>
				<ItemTemplate>
					<tr><td><asp:Label id="Label3" runat="server" Visible="False" Text='<%# DataBinder.Eval(Container.DataItem, "questionid") %>'></asp:Label>
						<%# DataBinder.Eval(Container.DataItem, "qnum") %>. <%# DataBinder.Eval(Container.DataItem, "question") %>
						<asp:RadioButtonList id="RadioButtonList1" runat="server"></asp:RadioButtonList>
						<asp:CheckBoxList id="CheckBoxList1" runat="server"></asp:CheckBoxList>
						<asp:TextBox id="TextBox1" runat="server"></asp:TextBox></td></tr>
				</ItemTemplate>
				<FooterTemplate></table></FooterTemplate>
			</asp:Repeater>
			<p align="center"><input type="submit" id="submit" runat="server" value="送出"></p>
		</form>
	</body>
</HTML>
