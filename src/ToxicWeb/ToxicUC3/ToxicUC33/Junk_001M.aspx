<%@ Page language="c#" Codebehind="Junk_001M.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC33.Junk_001M1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>廢棄認定聲明書修改（舊貯存場所清理）</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" enctype="multipart/form-data" runat="server">
			<div id="Mess" runat="server"></div><div id="JS" runat="server"></div>
			<table width="900" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td colspan="2" align="center" bgcolor="#ccffcc"><b>廢棄認定聲明書修改（舊貯存場所清理）</b> <asp:Label id="Sub_State" runat="server" Visible="False"></asp:Label></td></tr>
				<tr><td width="150">網路申報流水號</td><td><asp:Label id="L_tempID" runat="server"></asp:Label> 申請日期：<asp:Label id="labAppDate" runat="server"></asp:Label> 登錄者：<asp:Label id="L_LogName" runat="server"></asp:Label></td></tr>
				<tr><td>管制編號</td><td><asp:Label id="L_CNO" runat="server"></asp:Label> <asp:Label id="labCName" runat="server"></asp:Label></td></tr>
				<tr><td>事業名稱</td><td><asp:TextBox id="L_CompName" runat="server"></asp:TextBox></td></tr>
				<tr><td>事業地址</td><td><asp:TextBox id="L_CAddr" runat="server" Width="400"></asp:TextBox></td></tr>
				<tr><td>負責人</td><td><asp:TextBox id="L_CBoss" runat="server"></asp:TextBox> 身分證字號 <asp:TextBox id="L_CBossId" runat="server"></asp:TextBox></td></tr>
				<tr><td>運作場所</td><td><asp:Label id="labPlaceName" runat="server"></asp:Label> 縣市：<asp:Label id="lab_P_EPB" runat="server"></asp:Label></td></tr>
				<tr><td>場所地址</td><td><asp:TextBox id="L_PAddr" runat="server" Width="400"></asp:TextBox></td></tr>
				<tr><td>聲明日期</td><td><asp:Label id="labJunkDate" runat="server"></asp:Label></td></tr>
				<tr><td>運作行為</td><td><asp:CheckBoxList id="C_Behavior" runat="server" RepeatDirection="Horizontal">
					<asp:ListItem Value="1">製造</asp:ListItem><asp:ListItem Value="2">使用</asp:ListItem><asp:ListItem Value="3">貯存</asp:ListItem></asp:CheckBoxList></td></tr>
				<tr><td>聲明廢棄物品</td><td><asp:TextBox id="T_Junk_Name" runat="server"></asp:TextBox> 數量 <asp:TextBox id="T_Junk_Qty" runat="server" Width="60"></asp:TextBox>
					<asp:DropDownList id="D_Unit" runat="server"><asp:ListItem Value="公斤">--公斤--</asp:ListItem><asp:ListItem Value="公噸">--公噸--</asp:ListItem><asp:ListItem Value="公克">--公克--</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td>簽署人</td><td><asp:TextBox id="T_Boss" runat="server"></asp:TextBox></td></tr>
				<tr><td>備註</td><td><asp:TextBox id="T_Note" runat="server" TextMode="MultiLine" Width="400"></asp:TextBox></td></tr>
				<tr><td>照片</td><td><asp:HyperLink id="HL_Photo" runat="server" Target="_blank">檢視照片</asp:HyperLink> <input id="filMyFile" type="file" runat="server"></td></tr>
				<tr><td>明細項數</td><td><asp:TextBox id="T_num" runat="server" Width="40">1</asp:TextBox> <asp:Button id="B_Num" runat="server" Text="確定"></asp:Button> <asp:Label id="L_num" runat="server" Visible="False"></asp:Label></td></tr>
			</table>
			<asp:Panel id="Panel1" runat="server"></asp:Panel>
			<table width="900" align="center" border="1" cellspacing="0" cellpadding="2">
				<tr><td>項次</td><td>刪除</td><td>編號</td><td>物品名稱</td><td>製造廠家</td><td>製造號碼</td><td>型式（規格）</td><td>製造年月</td><td>停止使用</td><td>貯存位置</td><td>備註</td></tr>
				<asp:Panel id="panSupplier1" runat="server"></asp:Panel>
			</table>
			<p align="center"><asp:Button id="BuSave" runat="server" Text="存檔"></asp:Button> <asp:Button id="B_Print" runat="server" Text="列印" Visible="False"></asp:Button> <asp:Button id="B_GoHome" runat="server" Text="回首頁" Visible="False"></asp:Button></p>
		</form>
	</body>
</HTML>
