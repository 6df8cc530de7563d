<%@ Control language="c#" Codebehind="wuc_JunkMain.ascx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkMain" %>
<asp:Panel id="panMain" runat="server">
<table width="100%" border="1" cellspacing="0" cellpadding="4">
	<tr><td width="150">管制編號</td><td><asp:Label id="L_CNO" runat="server"></asp:Label></td></tr>
	<tr><td>事業名稱</td><td><asp:TextBox id="L_CompName" runat="server"></asp:TextBox></td></tr>
	<tr><td>事業地址</td><td><asp:TextBox id="L_CAddr" runat="server" Width="400"></asp:TextBox></td></tr>
	<tr><td>負責人</td><td><asp:TextBox id="L_CBoss" runat="server"></asp:TextBox> 身分證字號 <asp:TextBox id="L_CBossId" runat="server"></asp:TextBox></td></tr>
	<tr><td>運作場所</td><td><asp:DropDownList id="dlPlaceSel" runat="server" AutoPostBack="True"><asp:ListItem Value="-請選擇運作場所-">-請選擇運作場所-</asp:ListItem></asp:DropDownList> 縣市：<asp:Label id="lab_P_EPB" runat="server"></asp:Label></td></tr>
	<tr><td>場所地址</td><td><asp:TextBox id="L_PAddr" runat="server" Width="400"></asp:TextBox></td></tr>
	<tr><td>聲明日期</td><td><asp:Label id="labJunkDate" runat="server"></asp:Label>
		<asp:DropDownList id="dlYear" runat="server" Visible="False"></asp:DropDownList><asp:DropDownList id="dlMonth" runat="server" Visible="False"></asp:DropDownList><asp:DropDownList id="dlDay" runat="server" Visible="False"></asp:DropDownList></td></tr>
	<tr><td>運作行為</td><td><asp:CheckBoxList id="C_Behavior" runat="server" RepeatDirection="Horizontal">
		<asp:ListItem Value="1">製造</asp:ListItem><asp:ListItem Value="2">使用</asp:ListItem><asp:ListItem Value="3">貯存</asp:ListItem></asp:CheckBoxList></td></tr>
	<tr><td>聲明廢棄物品</td><td><asp:Label id="labSysText" runat="server">（由明細資料帶入）</asp:Label>
		<asp:TextBox id="T_Junk_Name" runat="server"></asp:TextBox> <asp:TextBox id="T_Junk_Qty" runat="server" Width="60"></asp:TextBox>
		<asp:DropDownList id="D_Unit" runat="server"><asp:ListItem Value="公斤">--公斤--</asp:ListItem><asp:ListItem Value="公噸">--公噸--</asp:ListItem><asp:ListItem Value="公克">--公克--</asp:ListItem></asp:DropDownList></td></tr>
	<tr><td>簽署人</td><td><asp:TextBox id="T_Boss" runat="server"></asp:TextBox></td></tr>
	<tr><td>備註</td><td><asp:TextBox id="T_Note" runat="server" TextMode="MultiLine" Width="400"></asp:TextBox></td></tr>
	<tr><td>照片</td><td><input id="filMyFile" type="file" runat="server"></td></tr>
</table>
</asp:Panel>
