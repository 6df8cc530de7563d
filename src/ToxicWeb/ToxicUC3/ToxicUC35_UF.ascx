<%@ Control Language="c#" AutoEventWireup="false" Codebehind="ToxicUC35_UF.ascx.cs" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.PrintVSList" %>
<asp:Repeater id="rpsSLnoList" runat="server">
	<ItemTemplate>
		<table width="700" border="1" cellspacing="0" cellpadding="3">
			<tr><td colspan="4" align="center"><b>毒性化學物質輸出入運送聯單（副聯）</b></td></tr>
			<tr><td>簽審編號</td><td><%# DataBinder.Eval(Container.DataItem, "ListIENo") %></td><td>聯單號碼</td><td><%# DataBinder.Eval(Container.DataItem, "OldListNo") %></td></tr>
			<tr><td>自行編號</td><td><%# DataBinder.Eval(Container.DataItem, "CSetNo") %></td><td>申報日期</td><td><%# DataBinder.Eval(Container.DataItem, "AppDate") %></td></tr>
			<tr><td>申報類別</td><td><%# DataBinder.Eval(Container.DataItem, "AppType") %></td><td>運送方式</td><td><%# DataBinder.Eval(Container.DataItem, "Commu") %></td></tr>
			<tr><td>C.C.C.CODE</td><td><%# DataBinder.Eval(Container.DataItem, "CCC_Code") %></td><td>貨源許可文件</td><td><%# DataBinder.Eval(Container.DataItem, "WdPerno") %></td></tr>
			<tr><td>貨品名稱及成分</td><td colspan="3"><%# DataBinder.Eval(Container.DataItem, "TsCont") %></td></tr>
			<tr><td>所有人</td><td colspan="3"><%# DataBinder.Eval(Container.DataItem, "OC_No") %> <%# DataBinder.Eval(Container.DataItem, "OPerNo") %> <%# DataBinder.Eval(Container.DataItem, "OCName") %>（統一編號 <%# DataBinder.Eval(Container.DataItem, "OCIP") %>）<%# DataBinder.Eval(Container.DataItem, "OAddr") %>
				<br>緊急聯絡人 <%# DataBinder.Eval(Container.DataItem, "OEmConP") %> <%# DataBinder.Eval(Container.DataItem, "OTel") %> <%# DataBinder.Eval(Container.DataItem, "OEmail") %></td></tr>
			<tr><td>運送人</td><td colspan="3"><%# DataBinder.Eval(Container.DataItem, "MCName") %><%# DataBinder.Eval(Container.DataItem, "MType") %> <%# DataBinder.Eval(Container.DataItem, "MAddr") %>
				<br>緊急聯絡人 <%# DataBinder.Eval(Container.DataItem, "MEmConP") %> <%# DataBinder.Eval(Container.DataItem, "MTel") %></td></tr>
			<tr><td>受貨人</td><td colspan="3"><%# DataBinder.Eval(Container.DataItem, "AC_No") %> <%# DataBinder.Eval(Container.DataItem, "APerNo") %> <%# DataBinder.Eval(Container.DataItem, "ACName") %> <%# DataBinder.Eval(Container.DataItem, "AAddr") %>
				<br>聯絡人 <%# DataBinder.Eval(Container.DataItem, "AEmConP") %> <%# DataBinder.Eval(Container.DataItem, "ATel") %> <%# DataBinder.Eval(Container.DataItem, "AEmail") %></td></tr>
			<tr><td>起運地點</td><td colspan="3"><%# DataBinder.Eval(Container.DataItem, "StartC_No") %> <%# DataBinder.Eval(Container.DataItem, "StartPCName") %> <%# DataBinder.Eval(Container.DataItem, "StartPAddr") %></td></tr>
			<tr><td>訖運地點</td><td colspan="3"><%# DataBinder.Eval(Container.DataItem, "EndC_No") %> <%# DataBinder.Eval(Container.DataItem, "EndPCName") %> <%# DataBinder.Eval(Container.DataItem, "EndPAddr") %></td></tr>
			<tr><td>運送日期</td><td><%# DataBinder.Eval(Container.DataItem, "MDate") %> <%# DataBinder.Eval(Container.DataItem, "MTime") %></td><td>運送數量</td><td><%# DataBinder.Eval(Container.DataItem, "MoveW") %></td></tr>
			<tr><td>車號</td><td><%# DataBinder.Eval(Container.DataItem, "MCarNo") %></td><td>專業技術管理人員</td><td><%# DataBinder.Eval(Container.DataItem, "MProfessedName") %></td></tr>
			<tr><td>備註</td><td colspan="3"><%# DataBinder.Eval(Container.DataItem, "lNote") %></td></tr>
			<tr><td>填表人</td><td colspan="3"><%# DataBinder.Eval(Container.DataItem, "KeyinName") %></td></tr>
			<tr><td>核發機關</td><td><asp:Label id="lbGoV" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "GoV") %>' /></td><td>核章號碼</td><td><asp:Label id="lbGrantNo" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "GrantNo") %>' /></td></tr>
			<tr><td>核章日期</td><td colspan="3"><asp:Label id="lbGrantDate" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "GrantDate") %>' /></td></tr>
			<tr><td colspan="4"><asp:Image id="Image1" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image2" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image3" runat="server" ImageUrl="~/images/blank.gif" /><asp:Image id="Image4" runat="server" ImageUrl="~/images/blank.gif" /></td></tr>
		</table>
		<br>
	</ItemTemplate>
</asp:Repeater>
