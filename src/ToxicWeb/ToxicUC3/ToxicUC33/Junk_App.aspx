<%@ Page language="c#" Codebehind="Junk_App.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC33.Junk_App" %>
<%@ Register TagPrefix="uc1" TagName="wuc_JunkMain" Src="UC/wuc_JunkMain.ascx" %>
<%@ Register TagPrefix="uc1" TagName="wuc_JunkDetail" Src="UC/wuc_JunkDetail.ascx" %>
<%@ Register TagPrefix="uc1" TagName="wuc_JunkDetail001" Src="UC/wuc_JunkDetail001.ascx" %>
<%@ Register TagPrefix="uc1" TagName="wuc_JunkClean" Src="UC/wuc_JunkClean.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>廢棄認定聲明書申請</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" enctype="multipart/form-data" runat="server">
			<div id="Mess" runat="server"></div>
			<table width="900" align="center" border="1" cellspacing="0" cellpadding="4">
				<tr><td align="center" bgcolor="#ccffcc"><b>廢棄認定聲明書申請</b></td></tr>
				<tr><td>聲明種類：<asp:RadioButton id="rdoKind1" runat="server" GroupName="Kind" AutoPostBack="True" Checked="True" Text="一般"></asp:RadioButton>
					<asp:RadioButton id="rdoKind2" runat="server" GroupName="Kind" AutoPostBack="True" Text="舊貯存場所清理（001）"></asp:RadioButton></td></tr>
				<tr><td><asp:LinkButton id="lbData1" runat="server">主要資料</asp:LinkButton> | <asp:LinkButton id="lbData2" runat="server">明細資料</asp:LinkButton> | <asp:LinkButton id="lbData3" runat="server">清理</asp:LinkButton></td></tr>
				<tr><td><uc1:wuc_JunkMain id="Wuc_JunkMain1" runat="server"></uc1:wuc_JunkMain>
					<uc1:wuc_JunkDetail id="Wuc_JunkDetail1" runat="server"></uc1:wuc_JunkDetail>
					<uc1:wuc_JunkDetail001 id="Wuc_JunkDetail0011" runat="server"></uc1:wuc_JunkDetail001>
					<uc1:wuc_JunkClean id="Wuc_JunkClean1" runat="server"></uc1:wuc_JunkClean></td></tr>
				<tr><td>明細項數 <asp:TextBox id="T_num" runat="server" Width="40">1</asp:TextBox> <asp:Button id="B_Num" runat="server" Text="確定"></asp:Button> <asp:Label id="L_num" runat="server" Visible="False"></asp:Label></td></tr>
				<tr><td align="center"><asp:Button id="B_Save" runat="server" Text="存檔"></asp:Button> <asp:Button id="buJunk_001" runat="server" Text="改為舊貯存場所清理申報"></asp:Button></td></tr>
			</table>
		</form>
	</body>
</HTML>
