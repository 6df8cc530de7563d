<%@ Page language="c#" Codebehind="DeliveQuery.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.DeliveQuery" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>運送聯單查詢列印</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<h3 align="center"><asp:Label id="lblReTitle" runat="server"></asp:Label>運送聯單查詢列印</h3>
			<asp:Panel id="Panel1" runat="server">
				<table width="700" align="center" border="1" cellspacing="0" cellpadding="3">
					<tr><td width="150">自設編號</td><td><asp:TextBox id="txtAppNo" runat="server"></asp:TextBox></td></tr>
					<tr><td>聯單號碼</td><td><asp:TextBox id="txtListNo" runat="server"></asp:TextBox>
						<asp:Label id="LabListNo" runat="server" Visible="False">(輸出入聯單可輸入簽審編號)</asp:Label></td></tr>
					<tr><td>運作人名稱</td><td><asp:TextBox id="txtOCName" runat="server"></asp:TextBox></td></tr>
					<tr><td>核發機關</td><td><asp:DropDownList id="ddlGov" runat="server">
						<asp:ListItem>-------無-------</asp:ListItem>
						<asp:ListItem>臺北市</asp:ListItem><asp:ListItem>新北市</asp:ListItem><asp:ListItem>桃園</asp:ListItem>
						<asp:ListItem>臺中市</asp:ListItem><asp:ListItem>臺南市</asp:ListItem><asp:ListItem>高雄市</asp:ListItem>
						<asp:ListItem>基隆市</asp:ListItem><asp:ListItem>新竹市</asp:ListItem><asp:ListItem>新竹縣</asp:ListItem>
						<asp:ListItem>苗栗縣</asp:ListItem><asp:ListItem>彰化縣</asp:ListItem><asp:ListItem>南投縣</asp:ListItem>
						<asp:ListItem>雲林縣</asp:ListItem><asp:ListItem>嘉義市</asp:ListItem><asp:ListItem>嘉義縣</asp:ListItem>
						<asp:ListItem>屏東縣</asp:ListItem><asp:ListItem>宜蘭縣</asp:ListItem><asp:ListItem>花蓮縣</asp:ListItem>
						<asp:ListItem>臺東縣</asp:ListItem><asp:ListItem>澎湖縣</asp:ListItem><asp:ListItem>金門縣</asp:ListItem>
						<asp:ListItem>連江縣</asp:ListItem></asp:DropDownList><asp:Label id="Label4" runat="server" Visible="False"></asp:Label></td></tr>
					<tr><td>申請日期</td><td>
						<asp:DropDownList id="ddlYearS" runat="server"></asp:DropDownList>年<asp:DropDownList id="ddlMonS" runat="server" AutoPostBack="True"></asp:DropDownList>月<asp:DropDownList id="ddlDayS" runat="server"></asp:DropDownList>日 至
						<asp:DropDownList id="ddlYearE" runat="server"></asp:DropDownList>年<asp:DropDownList id="ddlMonE" runat="server" AutoPostBack="True"></asp:DropDownList>月<asp:DropDownList id="ddlDayE" runat="server"></asp:DropDownList>日</td></tr>
					<tr><td>申報類別</td><td><asp:DropDownList id="ddlAppType" runat="server">
						<asp:ListItem>-----不分類-----</asp:ListItem><asp:ListItem>一般申報</asp:ListItem><asp:ListItem>輸出申報</asp:ListItem><asp:ListItem>輸入申報</asp:ListItem>
						</asp:DropDownList><asp:Label id="Label3" runat="server" Visible="False"></asp:Label></td></tr>
					<tr><td>狀態</td><td><asp:DropDownList id="ddlState" runat="server">
						<asp:ListItem>-----不分類-----</asp:ListItem><asp:ListItem Value="G">核准</asp:ListItem><asp:ListItem Value="W">審核中</asp:ListItem><asp:ListItem Value="D">退件</asp:ListItem>
						</asp:DropDownList></td></tr>
					<tr><td colspan="2" align="center"><asp:Button id="btnSearch" runat="server" Text="查詢"></asp:Button>
						<asp:Button id="btnRenew" runat="server" Text="重新設定"></asp:Button></td></tr>
				</table>
			</asp:Panel>
			<asp:Label id="Label1" runat="server" Visible="False">查詢結果</asp:Label>
			<asp:Panel id="Panel2" runat="server" Visible="False">
				<asp:DataGrid id="dtgListTable" runat="server" AutoGenerateColumns="False" BorderWidth="1" CellPadding="3">
					<Columns>
						<asp:TemplateColumn HeaderText="檢視"><ItemTemplate><asp:LinkButton runat="server" CommandArgument="SeeData"><%# GetFileUrl(DataBinder.Eval(Container.DataItem,"ListNo"),"2") %></asp:LinkButton></ItemTemplate></asp:TemplateColumn>
						<asp:TemplateColumn HeaderText="列印"><ItemTemplate><asp:LinkButton runat="server" CommandArgument="Print"><%# GetFileUrl(DataBinder.Eval(Container.DataItem,"ListNo"),"3") %></asp:LinkButton></ItemTemplate></asp:TemplateColumn>
						<asp:BoundColumn DataField="selfDesNo" HeaderText="自設編號"></asp:BoundColumn>
						<asp:BoundColumn DataField="MTime" HeaderText="運送方式"></asp:BoundColumn>
						<asp:TemplateColumn HeaderText="聯單號碼"><ItemTemplate><asp:LinkButton id="LinkButton2" runat="server" CommandArgument="SeeData" Text='<%# DataBinder.Eval(Container.DataItem,"ListNo") %>'></asp:LinkButton></ItemTemplate></asp:TemplateColumn>
						<asp:BoundColumn DataField="ListIENo" HeaderText="簽審編號"></asp:BoundColumn>
						<asp:BoundColumn DataField="GOName" HeaderText="運作人"></asp:BoundColumn>
						<asp:BoundColumn DataField="GOVABR" HeaderText="核發機關"></asp:BoundColumn>
						<asp:BoundColumn DataField="State" HeaderText="狀態"></asp:BoundColumn>
						<asp:BoundColumn DataField="SM" HeaderText="副聯" Visible="False"></asp:BoundColumn>
						<asp:BoundColumn DataField="AppType" HeaderText="申報類別"></asp:BoundColumn>
						<asp:BoundColumn DataField="AppDate" HeaderText="申請日期"></asp:BoundColumn>
						<asp:BoundColumn DataField="HandleDate" HeaderText="核准日期"></asp:BoundColumn>
						<asp:BoundColumn DataField="GoodsName" HeaderText="物品名稱"></asp:BoundColumn>
						<asp:BoundColumn DataField="ListNo" Visible="False"></asp:BoundColumn>
						<asp:TemplateColumn HeaderText="輸出入聯單"><ItemTemplate>
							<asp:LinkButton runat="server" CommandArgument="SeeDataV"><%# GetFileUrl(DataBinder.Eval(Container.DataItem,"ListIENo"),"2") %></asp:LinkButton>
							<asp:LinkButton runat="server" CommandArgument="PrintV"><%# GetFileUrl(DataBinder.Eval(Container.DataItem,"ListIENo"),"3") %></asp:LinkButton></ItemTemplate></asp:TemplateColumn>
						<asp:BoundColumn DataField="m" Visible="False"></asp:BoundColumn>
						<asp:TemplateColumn HeaderText="運送計畫" Visible="False"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# GetFileUrl(DataBinder.Eval(Container.DataItem,"TrPlan"),"1") %>' Text='<%# DataBinder.Eval(Container.DataItem,"TrPlan") %>'></asp:HyperLink></ItemTemplate></asp:TemplateColumn>
						<asp:TemplateColumn HeaderText="出口文件" Visible="False"><ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# GetFileUrl(DataBinder.Eval(Container.DataItem,"ExDoc"),"1") %>' Text='<%# DataBinder.Eval(Container.DataItem,"ExDoc") %>'></asp:HyperLink></ItemTemplate></asp:TemplateColumn>
					</Columns>
				</asp:DataGrid>
			</asp:Panel>
			<p align="center"><asp:Button id="btnReturn" runat="server" Text="回查詢條件" Visible="False"></asp:Button>
				<asp:Button id="btnGoMainweb" runat="server" Text="回主選單"></asp:Button></p>
		</form>
	</body>
</HTML>
