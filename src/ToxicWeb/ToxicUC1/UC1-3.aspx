<%@ Page language="c#" Codebehind="UC1-3.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC1.UC1_3" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>廠家註冊資料修改</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:TextBox id="labTemp" runat="server" style="display:none"></asp:TextBox>
			<asp:Panel id="Panel2" runat="server">
				<table width="700" align="center" border="1" cellspacing="0" cellpadding="4">
					<tr><td colspan="2" align="center" bgcolor="#ccffcc"><b>廠家註冊資料修改</b></td></tr>
					<tr><td width="150">運作人管制編號</td><td><asp:TextBox id="txtCNO" runat="server" ReadOnly="True"></asp:TextBox></td></tr>
					<tr><td>運作人名稱</td><td><asp:TextBox id="txtCName" runat="server" Width="400px"></asp:TextBox></td></tr>
					<tr><td>運作人地址</td><td>
						<asp:DropDownList id="dlCity" runat="server" AutoPostBack="True"></asp:DropDownList>
						<asp:DropDownList id="dlTown" runat="server" AutoPostBack="True"></asp:DropDownList>
						<asp:DropDownList id="dlRoad" runat="server"></asp:DropDownList><br>
						<asp:TextBox id="txtA1" runat="server" Width="40px"></asp:TextBox>巷
						<asp:TextBox id="txtA2" runat="server" Width="40px"></asp:TextBox>弄
						<asp:TextBox id="txtA3" runat="server" Width="40px"></asp:TextBox>號
						<asp:TextBox id="txtA4" runat="server" Width="40px"></asp:TextBox>樓之
						<asp:TextBox id="txtA5" runat="server" Width="40px"></asp:TextBox>室</td></tr>
					<tr><td>電話號碼</td><td>(<asp:TextBox id="txtTel1" runat="server" Width="40px"></asp:TextBox>)<asp:TextBox id="txtTel2" runat="server" Width="60px"></asp:TextBox>-<asp:TextBox id="txtTel3" runat="server" Width="60px"></asp:TextBox>分機<asp:TextBox id="txtTel4" runat="server" Width="40px"></asp:TextBox></td></tr>
					<tr><td>傳真號碼</td><td>(<asp:TextBox id="txtFax1" runat="server" Width="40px"></asp:TextBox>)<asp:TextBox id="txtFax2" runat="server" Width="60px"></asp:TextBox>-<asp:TextBox id="txtFax3" runat="server" Width="60px"></asp:TextBox>分機<asp:TextBox id="txtFax4" runat="server" Width="40px"></asp:TextBox></td></tr>
					<tr><td>營利事業統一編號</td><td><asp:TextBox id="txtCompanyNo" runat="server" MaxLength="10"></asp:TextBox></td></tr>
					<tr><td>負責人姓名</td><td><asp:TextBox id="txtBoss" runat="server"></asp:TextBox></td></tr>
					<tr><td>聯絡人姓名</td><td><asp:TextBox id="txtContant" runat="server"></asp:TextBox></td></tr>
					<tr><td>電子郵件信箱</td><td><asp:TextBox id="txtEmail" runat="server" Width="300px"></asp:TextBox></td></tr>
					<tr><td>機構類別</td><td>
						<asp:RadioButton id="rdoType1" runat="server" GroupName="Type" Text="學校"></asp:RadioButton>
						<asp:RadioButton id="rdoType2" runat="server" GroupName="Type" Text="軍事機關"></asp:RadioButton>
						<asp:RadioButton id="rdoType3" runat="server" GroupName="Type" Text="其他"></asp:RadioButton></td></tr>
					<tr><td>密碼提示問題</td><td><asp:TextBox id="txtQustion" runat="server" Width="300px"></asp:TextBox></td></tr>
					<tr><td>問題答案</td><td><asp:TextBox id="txtAnswer" runat="server" Width="300px"></asp:TextBox></td></tr>
					<tr><td colspan="2" align="center"><asp:Button id="buOK" runat="server" Text="確定"></asp:Button></td></tr>
				</table>
			</asp:Panel>
			<asp:Panel id="Panel1" runat="server">
				<table width="700" align="center" border="1" cellspacing="0" cellpadding="4">
					<tr><td colspan="2" align="center" bgcolor="#ccffcc"><b>註冊資料修改完成</b></td></tr>
					<tr><td width="150">運作人管制編號</td><td><asp:Label id="labtxtCNO" runat="server"></asp:Label></td></tr>
					<tr><td>運作人名稱</td><td><asp:Label id="labtxtCName" runat="server"></asp:Label></td></tr>
					<tr><td>運作人地址</td><td><asp:Label id="labAdd" runat="server"></asp:Label></td></tr>
					<tr><td>電話號碼</td><td><asp:Label id="labTel" runat="server"></asp:Label></td></tr>
					<tr><td>傳真號碼</td><td><asp:Label id="labFax" runat="server"></asp:Label></td></tr>
					<tr><td>營利事業統一編號</td><td><asp:Label id="labtxtCompanyNo" runat="server"></asp:Label></td></tr>
					<tr><td>負責人姓名</td><td><asp:Label id="labtxtBoss" runat="server"></asp:Label></td></tr>
					<tr><td>聯絡人姓名</td><td><asp:Label id="labtxtContant" runat="server"></asp:Label></td></tr>
					<tr><td>電子郵件信箱</td><td><asp:Label id="labtxtEmail" runat="server"></asp:Label></td></tr>
					<tr><td>機構類別</td><td><asp:Label id="labKind" runat="server"></asp:Label></td></tr>
					<tr><td>密碼提示問題</td><td><asp:Label id="labtxtQustion" runat="server"></asp:Label></td></tr>
					<tr><td>問題答案</td><td><asp:Label id="labtxtAnswer" runat="server"></asp:Label></td></tr>
				</table>
			</asp:Panel>
		</form>
	</body>
</HTML>
