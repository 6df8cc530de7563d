<%@ Page language="c#" Codebehind="ResponseInfo.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.ResponseInfo" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>網路申報結果</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:Panel id="pnlSuccess" runat="server">
				<h3>運送聯單網路申報完成</h3>
				聯單號碼：<asp:Label id="lblListNo" runat="server" />
				<asp:Panel id="pnlVListNo" runat="server" Visible="False">簽審編號：<asp:Label id="lblListIENo" runat="server" /> <asp:Button id="btPrintVListNo" runat="server" Text="列印簽審文件" /></asp:Panel>
				<asp:Panel id="pnlListNoList" runat="server" Visible="False" />
				<asp:Label id="lbListNoNum" runat="server" Visible="False" />請點選聯單號碼檢視或列印。
				<asp:Label id="Label1" runat="server" ForeColor="Red">本聯單須經主管機關審核，核准後方可列印核章聯單。</asp:Label>
				<asp:Panel id="Panel1" runat="server"><asp:Button id="btPrintListNo" runat="server" Text="列印聯單" /> <asp:Button id="btPrintFListNo" runat="server" Text="列印副聯申請書" /></asp:Panel>
			</asp:Panel>
			<asp:Panel id="pnlFail" runat="server" Visible="False"><h3>運送聯單網路申報失敗，請重新申報。</h3></asp:Panel>
			<asp:Panel id="Panel2" runat="server"><asp:Button id="btnBack" runat="server" Text="回主選單" /></asp:Panel>
		</form>
	</body>
</HTML>
