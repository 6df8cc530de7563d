<%@ Page language="c#" Codebehind="DeliveFList.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.DeliveFList" %>
<%@ Register TagPrefix="uc1" TagName="PrintFList" Src="../ToxicUC35_F.ascx" %>
<%@ Register TagPrefix="ajax" Namespace="MagicAjax.UI.Controls" Assembly="ToxicWeb" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>副聯變更申請</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:Label id="test" runat="server" Visible="False"></asp:Label>
			<asp:Panel id="pnlTitle" runat="server"><h3 align="center">運送聯單副聯變更申請</h3></asp:Panel>
			<asp:Panel id="pnlTable" runat="server">
				<table width="760" align="center" border="1" cellspacing="0" cellpadding="3">
					<tr><td width="160">聯單號碼或簽審編號</td><td><asp:TextBox id="tbOldAppNo" runat="server" Width="220"></asp:TextBox>
						<asp:Button id="btnChkIn" runat="server" Text="載入聯單"></asp:Button>
						<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="tbOldAppNo" EnableClientScript="False" ErrorMessage="請輸入聯單號碼"></asp:RequiredFieldValidator></td></tr>
					<tr><td>申請日期</td><td><asp:Label id="lbAppDate" runat="server"></asp:Label><asp:TextBox id="tbAppDate" runat="server" Visible="False"></asp:TextBox>
						<asp:Label id="lbAppType" runat="server" Visible="False"></asp:Label><asp:Label id="lbC_No" runat="server" Visible="False"></asp:Label></td></tr>
					<tr><td>自設編號</td><td><asp:TextBox id="tbCSetNo" runat="server"></asp:TextBox></td></tr>
					<tr><td>申請人</td><td><asp:TextBox id="tbKeyinName" runat="server"></asp:TextBox></td></tr>
					<tr><td>運作人名稱</td><td><asp:TextBox id="tbOCName" runat="server"></asp:TextBox></td></tr>
					<tr><td>緊急聯絡人</td><td><asp:TextBox id="tbOEmConP" runat="server"></asp:TextBox></td></tr>
					<tr><td>聯絡電話</td><td>(<asp:TextBox id="tbOTelLNo" runat="server" Width="40"></asp:TextBox>)<asp:TextBox id="tbOTLNo" runat="server" Width="100"></asp:TextBox>#<asp:TextBox id="tbOTLExit" runat="server" Width="50"></asp:TextBox></td></tr>
				</table>
				<ajax:AjaxPanel id="AjaxPanel1" runat="server">
					<asp:Label id="Label2" runat="server" Visible="False">運送明細(請選擇每筆的變更項目)</asp:Label>
					<asp:Repeater id="rptModData" runat="server">
						<HeaderTemplate><table width="760" align="center" border="1" cellspacing="0" cellpadding="3"></HeaderTemplate>
						<ItemTemplate><tr>
							<td><asp:Label id="lbListNoMemo" runat="server" Visible="False">聯單號碼：</asp:Label><asp:Label id="lbListNo" runat="server" Visible="False" Text='<%# DataBinder.Eval(Container.DataItem,"OldListNo") %>'></asp:Label><br>
								運送日期：<asp:Label id="lbMDate" runat="server" Text='<%# DataBinder.Eval(Container.DataItem,"MoveDate") %>'></asp:Label>
								數量：<asp:Label id="lbMoveW" runat="server" Text='<%# DataBinder.Eval(Container.DataItem,"MoveWt") %>'></asp:Label><asp:Label id="lbMUnit" runat="server" Text='<%# DataBinder.Eval(Container.DataItem,"WtUnit") %>'></asp:Label>
								<asp:Label id="ModItem" runat="server" Text='<%# DataBinder.Eval(Container.DataItem,"ModItem") %>'></asp:Label>
								<asp:Label id="lbONumber" runat="server" Visible="False" Text='<%# DataBinder.Eval(Container.DataItem,"AutoNumber") %>'></asp:Label><asp:Label id="ck" runat="server" Visible="False" Text='<%# DataBinder.Eval(Container.DataItem,"CarKind") %>'></asp:Label><asp:Label id="ono" runat="server" Visible="False" Text='<%# DataBinder.Eval(Container.DataItem,"ono") %>'></asp:Label></td>
							<td><asp:RadioButton id="rb1" runat="server" GroupName="rbMod" Text="變更日期及數量"></asp:RadioButton><asp:RadioButton id="rb2" runat="server" GroupName="rbMod" Text="變更日期"></asp:RadioButton><asp:RadioButton id="rb3" runat="server" GroupName="rbMod" Text="變更數量"></asp:RadioButton><asp:RadioButton id="rb4" runat="server" GroupName="rbMod" Text="取消運送"></asp:RadioButton><asp:RadioButton id="rb5" runat="server" GroupName="rbMod" Text="不變更" Checked="True"></asp:RadioButton><br>
								變更日期：<asp:TextBox id="tbMDate" runat="server" Width="90"></asp:TextBox>
								變更數量：<asp:TextBox id="tbMoveW" runat="server" Width="70"></asp:TextBox><asp:DropDownList id="ddlMUnit" runat="server"><asp:ListItem>公斤</asp:ListItem><asp:ListItem>公噸</asp:ListItem><asp:ListItem>公克</asp:ListItem></asp:DropDownList></td>
						</tr></ItemTemplate>
						<FooterTemplate></table></FooterTemplate>
					</asp:Repeater>
				</ajax:AjaxPanel>
				<p align="center"><asp:Button id="btnAppSend" runat="server" Text="預覽申請書"></asp:Button></p>
			</asp:Panel>
			<asp:Panel id="pnlBtn" runat="server">
				<p align="center"><asp:Button id="btnGiveup" runat="server" Text="放棄"></asp:Button>
					<asp:Button id="btnBackMain" runat="server" Text="回主選單"></asp:Button></p>
			</asp:Panel>
			<asp:Panel id="pnlPrintList" runat="server" Visible="False">
				<uc1:PrintFList id="PrintFList1" runat="server"></uc1:PrintFList>
				<p align="center"><asp:Button id="btnSend" runat="server" Text="送出申請"></asp:Button>
					<asp:Button id="btnBack" runat="server" Text="返回修改"></asp:Button></p>
			</asp:Panel>
			<asp:Label id="listno" runat="server" Visible="False"></asp:Label><asp:Label id="oan" runat="server" Visible="False"></asp:Label><asp:Label id="Label1" runat="server" Visible="False"></asp:Label>
			<asp:Label id="script" runat="server" Visible="False" EnableViewState="False"></asp:Label>
		</form>
	</body>
</HTML>
