<%@ Page language="c#" Codebehind="UC31-2.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC31.UC31_2" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>運作紀錄查詢</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="100%" border="1" cellspacing="0" cellpadding="3">
				<tr><td colspan="2" align="center" bgcolor="#ccffcc"><b>運作紀錄查詢</b></td></tr>
				<tr><td width="150">運作人</td><td><asp:Label id="labCNO" runat="server"></asp:Label> <asp:Label id="labCName" runat="server"></asp:Label></td></tr>
			</table>
			<asp:Panel id="Panel1" runat="server">
			<table width="100%" border="1" cellspacing="0" cellpadding="3">
				<tr><td width="150">運作場所</td><td><asp:DropDownList id="dlPlace" runat="server"><asp:ListItem Value="-請選擇運作場所-">-請選擇運作場所-</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td>申報年度/季別</td><td><asp:DropDownList id="dlYear" runat="server"><asp:ListItem Value="-請選擇年度-">-請選擇年度-</asp:ListItem></asp:DropDownList>
					<asp:DropDownList id="dlSeason" runat="server"><asp:ListItem Value="-請選擇季別-">-請選擇季別-</asp:ListItem>
						<asp:ListItem Value="1">第一季</asp:ListItem><asp:ListItem Value="2">第二季</asp:ListItem><asp:ListItem Value="3">第三季</asp:ListItem>
						<asp:ListItem Value="4">第四季</asp:ListItem><asp:ListItem Value="5">年報</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td>申報日期</td><td>
					<asp:DropDownList id="dlSYear" runat="server"><asp:ListItem Value="-請選擇年度-">-請選擇年度-</asp:ListItem></asp:DropDownList>年
					<asp:DropDownList id="dlSMonth" runat="server"><asp:ListItem Value="-請選擇月份-">-請選擇月份-</asp:ListItem></asp:DropDownList>月
					<asp:DropDownList id="dlSDate" runat="server"><asp:ListItem Value="-請選擇日期-">-請選擇日期-</asp:ListItem></asp:DropDownList>日 至
					<asp:DropDownList id="dlEYear" runat="server"><asp:ListItem Value="-請選擇年度-">-請選擇年度-</asp:ListItem></asp:DropDownList>年
					<asp:DropDownList id="dlEMonth" runat="server"><asp:ListItem Value="-請選擇月份-">-請選擇月份-</asp:ListItem></asp:DropDownList>月
					<asp:DropDownList id="dlEDate" runat="server"><asp:ListItem Value="-請選擇日期-">-請選擇日期-</asp:ListItem></asp:DropDownList>日</td></tr>
				<tr><td>毒性化學物質</td><td><asp:DropDownList id="dlToxicNo" runat="server"><asp:ListItem Value="-請選擇毒性化學物質-">-請選擇毒性化學物質-</asp:ListItem></asp:DropDownList>
					名稱<asp:TextBox id="txtToxicName" runat="server"></asp:TextBox></td></tr>
				<tr><td>濃度</td><td><asp:TextBox id="txtNum" runat="server"></asp:TextBox></td></tr>
				<tr><td colspan="2" align="center"><asp:Button id="Button1" runat="server" Text="查詢"></asp:Button></td></tr>
			</table>
			</asp:Panel>
			<asp:Panel id="Panel2" runat="server">
				<asp:DataGrid id="dgQuery" runat="server" AutoGenerateColumns="False" AllowPaging="True" AllowSorting="True" Width="100%">
					<PagerStyle Mode="NumericPages"></PagerStyle>
					<Columns>
						<asp:BoundColumn DataField="Pkid" HeaderText="編號" SortExpression="Pkid"></asp:BoundColumn>
						<asp:TemplateColumn>
							<HeaderTemplate><asp:Button id="buDel" runat="server" Text="刪除" CommandArgument="Delete"></asp:Button></HeaderTemplate>
							<ItemTemplate><asp:CheckBox id="chkDel" runat="server"></asp:CheckBox></ItemTemplate>
						</asp:TemplateColumn>
						<asp:BoundColumn DataField="place_no" HeaderText="運作場所" SortExpression="place_no"></asp:BoundColumn>
						<asp:BoundColumn DataField="Year" HeaderText="年度" SortExpression="Year"></asp:BoundColumn>
						<asp:BoundColumn DataField="season" HeaderText="季別" SortExpression="season"></asp:BoundColumn>
						<asp:BoundColumn DataField="toxic_no" HeaderText="毒性化學物質" SortExpression="toxic_no"></asp:BoundColumn>
						<asp:BoundColumn DataField="app_date" HeaderText="申報日期" SortExpression="app_date"></asp:BoundColumn>
						<asp:BoundColumn DataField="per_no" HeaderText="證件號碼"></asp:BoundColumn>
						<asp:BoundColumn DataField="consistenc" HeaderText="濃度"></asp:BoundColumn>
						<asp:TemplateColumn>
							<ItemTemplate><asp:Button id="buMod" runat="server" Text="修改" CommandArgument="Edit"></asp:Button>
								<asp:Button id="buPrint" runat="server" Text="列印" CommandArgument="Print"></asp:Button></ItemTemplate>
						</asp:TemplateColumn>
						<asp:TemplateColumn Visible="False">
							<ItemTemplate><asp:Label id="labPkid" runat="server" Text='<%# DataBinder.Eval(Container.DataItem,"Pkid") %>'></asp:Label></ItemTemplate>
						</asp:TemplateColumn>
					</Columns>
				</asp:DataGrid>
				<p align="center"><a href="UC31-2.aspx">重新查詢</a></p>
			</asp:Panel>
		</form>
	</body>
</HTML>
