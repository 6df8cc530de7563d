<%@ Page language="c#" Codebehind="Q_Junk_State.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC33.Q_Junk_State" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>廢棄物確認申請書資料查詢</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="700" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td colspan="2" align="center" bgcolor="#ccffcc"><b>廢棄物確認申請書資料查詢</b></td></tr>
				<tr><td width="150">管制編號</td><td><asp:Label id="labCNO" runat="server"></asp:Label> <asp:Label id="labCName" runat="server"></asp:Label></td></tr>
			</table>
			<asp:Panel id="Panel1" runat="server">
			<table width="700" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td width="150">運作場所</td><td><asp:DropDownList id="dlPlace" runat="server"><asp:ListItem Value="-請選擇運作場所-">-請選擇運作場所-</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td>聲明時間</td><td>
					<asp:DropDownList id="dlSYear" runat="server"><asp:ListItem>-請選擇年度-</asp:ListItem></asp:DropDownList>
					<asp:DropDownList id="dlSMonth" runat="server"><asp:ListItem>-請選擇月份-</asp:ListItem></asp:DropDownList>
					<asp:DropDownList id="dlSDate" runat="server"><asp:ListItem>-請選擇日期-</asp:ListItem></asp:DropDownList> 至
					<asp:DropDownList id="dlEYear" runat="server"><asp:ListItem>-請選擇年度-</asp:ListItem></asp:DropDownList>
					<asp:DropDownList id="dlEMonth" runat="server"><asp:ListItem>-請選擇月份-</asp:ListItem></asp:DropDownList>
					<asp:DropDownList id="dlEDate" runat="server"><asp:ListItem>-請選擇日期-</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td>聲明廢棄物品名稱</td><td><asp:TextBox id="txtTName" runat="server"></asp:TextBox></td></tr>
				<tr><td>聲明書流水號</td><td><asp:TextBox id="T_ID" runat="server"></asp:TextBox></td></tr>
				<tr><td>毒性化學物質</td><td><asp:DropDownList id="dlToxicNo" runat="server"><asp:ListItem>-請選擇毒性化學物質-</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td colspan="2" align="center"><asp:Button id="B_Query" runat="server" Text="查詢"></asp:Button></td></tr>
			</table>
			</asp:Panel>
			<asp:Panel id="Panel2" runat="server">
				<p align="center"><asp:Label id="L_QueryText" runat="server"></asp:Label></p>
				<asp:DataGrid id="DG_Junk" runat="server" AutoGenerateColumns="False" AllowPaging="True" AllowSorting="True" Width="100%">
					<PagerStyle Mode="NumericPages"></PagerStyle>
					<Columns>
						<asp:TemplateColumn HeaderText="聲明書流水號" SortExpression="id"><ItemTemplate><asp:LinkButton runat="server" CommandArgument="PDetail" Text='<%# DataBinder.Eval(Container.DataItem, "id") %>'></asp:LinkButton></ItemTemplate></asp:TemplateColumn>
						<asp:BoundColumn DataField="C_No" HeaderText="管制編號" SortExpression="C_No"></asp:BoundColumn>
						<asp:BoundColumn DataField="Comp_Name" HeaderText="事業名稱"></asp:BoundColumn>
						<asp:BoundColumn DataField="Place_No" HeaderText="場所編號" SortExpression="Place_No"></asp:BoundColumn>
						<asp:BoundColumn DataField="P_CompName" HeaderText="場所名稱"></asp:BoundColumn>
						<asp:BoundColumn DataField="Junk_Time" HeaderText="聲明日期" SortExpression="Junk_Time"></asp:BoundColumn>
						<asp:BoundColumn DataField="Junk_Toxic" HeaderText="列管編號" SortExpression="Junk_Toxic"></asp:BoundColumn>
						<asp:BoundColumn DataField="Toxic" HeaderText="毒性化學物質"></asp:BoundColumn>
						<asp:TemplateColumn HeaderText="修改"><ItemTemplate><asp:LinkButton runat="server" CommandArgument="Select" Text="修改"></asp:LinkButton></ItemTemplate></asp:TemplateColumn>
						<asp:TemplateColumn HeaderText="刪除"><ItemTemplate><asp:LinkButton runat="server" CommandArgument="Delete" Text="刪除"></asp:LinkButton></ItemTemplate></asp:TemplateColumn>
						<asp:TemplateColumn HeaderText="列印"><ItemTemplate><asp:LinkButton runat="server" CommandArgument="Print" Text="列印"></asp:LinkButton></ItemTemplate></asp:TemplateColumn>
						<asp:BoundColumn DataField="Edit_State" Visible="False"></asp:BoundColumn>
						<asp:BoundColumn DataField="Toxic001_Flag" Visible="False"></asp:BoundColumn>
						<asp:BoundColumn DataField="id" Visible="False"></asp:BoundColumn>
					</Columns>
				</asp:DataGrid>
				<p align="center"><a href="Q_Junk_State.aspx">重新查詢</a></p>
			</asp:Panel>
			<p align="center"><asp:Button id="B_GoHome" runat="server" Text="回首頁"></asp:Button></p>
		</form>
	</body>
</HTML>
