<%@ Page language="c#" Codebehind="UC2-2.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC2.UC2_2" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>廠商基本資料維護</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:TextBox id="txtTempNUM" runat="server" style="display:none"></asp:TextBox>
			<asp:TextBox id="txtTempPower" runat="server" style="display:none"></asp:TextBox>
			<asp:TextBox id="txtCCNO" runat="server" style="display:none"></asp:TextBox>
			<asp:TextBox id="txtCCName" runat="server" style="display:none"></asp:TextBox>
			<asp:TextBox id="txtPkidM" runat="server" style="display:none"></asp:TextBox>
			<table width="96%" align="center" border="1" cellspacing="0" cellpadding="2">
				<tr><td colspan="4" align="center" bgcolor="#ccffcc"><b>廠商基本資料維護</b></td></tr>
				<tr><td width="15%">運作人管制編號</td><td width="35%"><asp:Label id="labCno" runat="server"></asp:Label></td>
					<td width="15%">運作人名稱</td><td width="35%"><asp:Label id="labCName" runat="server"></asp:Label></td></tr>
				<tr><td>地址</td><td><asp:Label id="labAddr" runat="server"></asp:Label></td>
					<td>負責人姓名</td><td><asp:Label id="labBoss" runat="server"></asp:Label></td></tr>
				<tr><td>電話號碼</td><td><asp:Label id="labTel" runat="server"></asp:Label></td>
					<td>負責人身分證字號</td><td><asp:Label id="labBID" runat="server"></asp:Label></td></tr>
				<tr><td>傳真號碼</td><td><asp:Label id="labFax" runat="server"></asp:Label></td>
					<td>聯絡人姓名</td><td><asp:Label id="labConName" runat="server"></asp:Label></td></tr>
				<tr><td>營利事業統一編號</td><td><asp:TextBox id="txtCompID" runat="server"></asp:TextBox></td>
					<td>運作人密碼</td><td><asp:TextBox id="txtPassword" runat="server" TextMode="Password"></asp:TextBox></td></tr>
				<tr><td>E-Mail</td><td><asp:TextBox id="txtEmail" runat="server"></asp:TextBox></td>
					<td><font color="#ff0000"><b>資料是否確認正確無誤</b></font></td><td>
						<asp:RadioButton id="rdoChkY" runat="server" GroupName="ChkM" Text="是"></asp:RadioButton>
						<asp:RadioButton id="rdoChkN" runat="server" GroupName="ChkM" Text="否 (請說明："></asp:RadioButton><br>
						<asp:TextBox id="txtNote" runat="server" Width="220pt"></asp:TextBox>)</td></tr>
			</table>
			<asp:Panel id="PanPlaceData" runat="server"></asp:Panel>
			<p align="center"><asp:Button id="buOK" runat="server" Text="儲存"></asp:Button></p>
		</form>
	</body>
</HTML>
