<%@ Page language="c#" Codebehind="UC3-1.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.UC3_1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>毒化物申報系統</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<table width="600" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td colspan="2" align="center" bgcolor="#ccffcc"><asp:Label id="labTitle" runat="server" Font-Bold="True"></asp:Label></td></tr>
				<tr><td width="150">帳號管理</td><td><a href="../ToxicUC2/UC2-1.aspx">帳號密碼管理</a></td></tr>
				<tr><td>運作紀錄申報</td><td><a href="ToxicUC31/UC31-1.aspx">運作紀錄申報</a> | <a href="ToxicUC31/UC31-2.aspx">運作紀錄查詢</a> | <a href="ToxicUC31/AgentSet.aspx">代理許可證設定</a></td></tr>
				<tr><td>廢棄物申報</td><td><a href="ToxicUC33/Junk_App.aspx">廢棄物申報</a> | <a href="ToxicUC33/Q_Junk_State.aspx">廢棄物申報查詢</a></td></tr>
				<tr><td>運送聯單申報</td><td>
					<asp:LinkButton id="lbtnDeliveOne" runat="server" PostBackUrl="ToxicUC35/Delive.aspx?L=One">單次運送聯單申報</asp:LinkButton> |
					<asp:LinkButton id="lbtnDeliveMore" runat="server" PostBackUrl="ToxicUC35/Delive.aspx?L=More">多次運送聯單申報</asp:LinkButton> |
					<asp:LinkButton id="lbtnDeliveIE" runat="server" PostBackUrl="ToxicUC35/Delive.aspx?L=Import">進出口運送聯單申報</asp:LinkButton> |
					<asp:LinkButton id="lbtnListMod" runat="server" PostBackUrl="ToxicUC35/DeliveFList.aspx">副本異動申請</asp:LinkButton></td></tr>
				<tr><td>運送聯單查詢列印</td><td>
					<asp:LinkButton id="lbtnListSeePrint" runat="server" PostBackUrl="ToxicUC35/DeliveQuery.aspx?Tms=S">單次聯單</asp:LinkButton> |
					<asp:LinkButton id="LinkButton1" runat="server" PostBackUrl="ToxicUC35/DeliveQuery.aspx?Tms=N">多次聯單</asp:LinkButton> |
					<asp:LinkButton id="LinkButton2" runat="server" PostBackUrl="ToxicUC35/DeliveQuery.aspx?Tms=V">進出口聯單</asp:LinkButton> |
					<asp:LinkButton id="LinkButton3" runat="server" PostBackUrl="ToxicUC35/DeliveQuery.aspx?Tms=F">副本異動</asp:LinkButton> |
					<asp:LinkButton id="LinkButton4" runat="server" PostBackUrl="ToxicUC35/DeliveQuery.aspx?Tms=A">全部</asp:LinkButton></td></tr>
				<tr><td>最愛連結</td><td>
					<asp:HyperLink id="HL21" runat="server">運作紀錄</asp:HyperLink> |
					<asp:HyperLink id="HL22" runat="server">運作紀錄(月)</asp:HyperLink> |
					<asp:HyperLink id="HL41" runat="server">許可證連結</asp:HyperLink> |
					<asp:HyperLink id="HL42" runat="server">許可證查詢</asp:HyperLink></td></tr>
				<tr><td>其他</td><td>
					<asp:HyperLink id="HLinkQus" runat="server">問卷調查</asp:HyperLink> |
					<asp:HyperLink id="HyperLink2" runat="server" NavigateUrl="../ToxicUC1/UC1-1.aspx">廠家註冊</asp:HyperLink> |
					<asp:HyperLink id="HyperLink1" runat="server" NavigateUrl="../Vote/admin/default.aspx">系統管理維護</asp:HyperLink></td></tr>
			</table>
		</form>
	</body>
</HTML>
