<%@ Page language="c#" Codebehind="Delive.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.Delive" %>
<%@ Register TagPrefix="uc1" TagName="PrintList" Src="../ToxicUC35_U.ascx" %>
<%@ Register TagPrefix="uc1" TagName="PrintVList" Src="../ToxicUC35_UU.ascx" %>
<%@ Register TagPrefix="uc1" TagName="Mtimes" Src="../ToxicUC35.ascx" %>
<%@ Register TagPrefix="uc1" TagName="MtimesS" Src="../ToxicUC35_S.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>運送聯單申報</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript" src="../../IncFile/Toxic.js"></script>
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server" enctype="multipart/form-data">
			<input id="tbImportExport" type="hidden" runat="server"> <input id="stck" type="hidden" runat="server"> <input id="edck" type="hidden" runat="server">
			<asp:Label id="Label6" runat="server" Visible="False" /><asp:Label id="Label7" runat="server" Visible="False" />
			<asp:Label id="lino" runat="server" Visible="False" /><asp:Label id="lieno" runat="server" Visible="False" />
			<asp:Panel id="pnlTitle" runat="server">
				<h3>毒性化學物質運送聯單網路申報〔<asp:Label id="lbAppType" runat="server">單</asp:Label><asp:Label id="lbAppText" runat="server" />〕</h3>
				<asp:Label id="lbTemp" runat="server">（單次運送：一張聯單一次運送）</asp:Label>
				<asp:Label id="lbSN" runat="server" Visible="False">（多次運送：運送次數須五次以上）</asp:Label>
				<asp:Label id="lbErrorMsg" runat="server" ForeColor="Red" />
			</asp:Panel>
			<asp:Panel id="pnlTable" runat="server">
				<table width="760" border="1" cellspacing="0" cellpadding="3">
					<tr><td>變更申報</td><td colspan="3"><asp:CheckBox id="ckbAppType" runat="server" AutoPostBack="True" Text="變更已核准之聯單" />
						原聯單號碼/簽審編號<asp:TextBox id="tbOldAppNo" runat="server" MaxLength="22" /><asp:Button id="btnChange" runat="server" Text="帶出原聯單" /></td></tr>
					<tr><td>自行編號</td><td><asp:TextBox id="tbCSetNo" runat="server" /></td>
						<td>填表人</td><td><asp:TextBox id="tbKeyinName" runat="server" /></td></tr>
					<tr><td>申報日期</td><td colspan="3"><asp:Label id="lbAppDate" runat="server" /><asp:TextBox id="tbAppDate" runat="server" Visible="False" /></td></tr>
					</table><asp:Panel id="pnlImportExport" runat="server"><table width="760" border="1" cellspacing="0" cellpadding="3">
					<tr><td>申報項目</td><td colspan="3"><asp:RadioButtonList id="rbnlImportExport" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
						<asp:ListItem>國內運送</asp:ListItem><asp:ListItem>輸入申報</asp:ListItem><asp:ListItem>輸出申報</asp:ListItem></asp:RadioButtonList></td></tr>
					</table></asp:Panel><table width="760" border="1" cellspacing="0" cellpadding="3">
					<tr><td>運送方式</td><td colspan="3"><asp:RadioButtonList id="rbnlCommu" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
						<asp:ListItem Selected="True">公路運送</asp:ListItem><asp:ListItem>鐵路運送</asp:ListItem><asp:ListItem>水路運送</asp:ListItem></asp:RadioButtonList></td></tr>
					<tr><td>包裝方式</td><td colspan="3"><asp:RadioButtonList id="rbnlPack" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
						<asp:ListItem Value="PK" Selected="True">包裝</asp:ListItem><asp:ListItem Value="SM">散裝</asp:ListItem></asp:RadioButtonList>
						<asp:Panel id="pnlCarKind" runat="server">車輛種類：<asp:RadioButton id="rbCarKind1" runat="server" GroupName="CarKind" Text="槽車" Enabled="False" />
						<asp:RadioButton id="rbCarKind2" runat="server" GroupName="CarKind" Text="廂式貨車" /><asp:RadioButton id="rbCarKind3" runat="server" GroupName="CarKind" Text="一般貨車" />
						<asp:RadioButton id="rbCarKind4" runat="server" GroupName="CarKind" Text="其他" /></asp:Panel>
						<asp:TextBox id="tbMDate" runat="server" Visible="False" /><asp:TextBox id="tbMoveW" runat="server" Visible="False" />
						<asp:DropDownList id="ddltUnit" runat="server" Visible="False"><asp:ListItem>公噸</asp:ListItem><asp:ListItem>公斤</asp:ListItem><asp:ListItem>公克</asp:ListItem></asp:DropDownList></td></tr>
					<tr><td>貨源許可文件</td><td colspan="3"><asp:TextBox id="tbWdPerno" runat="server" Width="300" />（例：許可證:123-45-C-001）
						<asp:Button id="btnGetCont" runat="server" Text="方式1：帶出許可成分" /><asp:Button id="btnKeyinChem" runat="server" Text="方式2：自行輸入成分" />
						<asp:DataGrid id="dtgPerToxics" runat="server" AutoGenerateColumns="False" Visible="False">
							<Columns>
								<asp:TemplateColumn><ItemTemplate><asp:Button id="btnPick" runat="server" Text="選擇" CommandArgument="Click" /></ItemTemplate></asp:TemplateColumn>
								<asp:BoundColumn DataField="cname" HeaderText="商品名" />
								<asp:BoundColumn DataField="content_no1" HeaderText="成分一" />
								<asp:TemplateColumn HeaderText="含量一"><ItemTemplate><asp:TextBox id="txtValue1" runat="server" Width="60" Text='<%# DataBinder.Eval(Container.DataItem, "qty1") %>' /><asp:Label id="lblValue1" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "qty1") %>' /></ItemTemplate></asp:TemplateColumn>
								<asp:BoundColumn DataField="content_no2" HeaderText="成分二" />
								<asp:TemplateColumn HeaderText="含量二"><ItemTemplate><asp:TextBox id="txtValue2" runat="server" Width="60" Text='<%# DataBinder.Eval(Container.DataItem, "qty2") %>' /><asp:Label id="lblValue2" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "qty2") %>' /></ItemTemplate></asp:TemplateColumn>
								<asp:BoundColumn DataField="content_no3" HeaderText="成分三" />
								<asp:TemplateColumn HeaderText="含量三"><ItemTemplate><asp:TextBox id="txtValue3" runat="server" Width="60" Text='<%# DataBinder.Eval(Container.DataItem, "qty3") %>' /><asp:Label id="lblValue3" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "qty3") %>' /></ItemTemplate></asp:TemplateColumn>
								<asp:BoundColumn DataField="qty_unit" HeaderText="單位" />
								<asp:BoundColumn DataField="qty1" Visible="False" />
								<asp:BoundColumn DataField="qty2" Visible="False" />
								<asp:BoundColumn DataField="qty3" Visible="False" />
							</Columns>
						</asp:DataGrid>
						<asp:Panel id="pnlInputChem" runat="server" Visible="False">
							商品名<asp:TextBox id="tbTGName" runat="server" />
							成分單位<asp:RadioButtonList id="rbltContUnit" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem>%w/w</asp:ListItem><asp:ListItem>v/v</asp:ListItem></asp:RadioButtonList><br>
							成分一<asp:DropDownList id="ddltToxic1" runat="server" /><asp:TextBox id="tbpartN" runat="server" Width="60" />
							<asp:RangeValidator id="RangeValidator1" runat="server" ControlToValidate="tbpartN" Type="Double" MinimumValue="0" MaximumValue="100" EnableClientScript="False" ErrorMessage="0~100" /><br>
							成分二<asp:DropDownList id="ddltToxic2" runat="server" /><asp:TextBox id="tbMixSecond" runat="server" Width="60" />
							<asp:RangeValidator id="RangeValidator3" runat="server" ControlToValidate="tbMixSecond" Type="Double" MinimumValue="0" MaximumValue="100" EnableClientScript="False" ErrorMessage="0~100" /><br>
							成分三<asp:DropDownList id="ddltToxic3" runat="server" /><asp:TextBox id="tbMixThird" runat="server" Width="60" />
							<asp:RangeValidator id="RangeValidator4" runat="server" ControlToValidate="tbMixThird" Type="Double" MinimumValue="0" MaximumValue="100" EnableClientScript="False" ErrorMessage="0~100" /><br>
							<asp:Button id="btnSaveChem" runat="server" Text="確定成分" />
						</asp:Panel>
						<asp:Label id="lbToxCont" runat="server" /></td></tr>
					</table><asp:Panel id="pnlCCCCode" runat="server" Visible="False"><table width="760" border="1" cellspacing="0" cellpadding="3">
					<tr><td>C.C.C.CODE</td><td colspan="3"><asp:TextBox id="tbCCCCode" runat="server" Width="300" /><asp:Button id="btnCCCCode" runat="server" Text="查詢" /></td></tr>
					</table></asp:Panel><table width="760" border="1" cellspacing="0" cellpadding="3">
					<tr><td><a name="ArO"></a>所有人</td><td colspan="3"><asp:RadioButtonList id="rbltOPerType" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
						<asp:ListItem>同貨源許可文件持有人</asp:ListItem><asp:ListItem>其他</asp:ListItem></asp:RadioButtonList>
						管制編號<asp:TextBox id="tbOC_No" runat="server" MaxLength="8" /> 許可文件<asp:TextBox id="tbOPerNo" runat="server" Width="250" /><br>
						名稱<asp:TextBox id="tbOCName" runat="server" /> 地址<asp:TextBox id="tbOAddr" runat="server" Width="300" /><br>
						<asp:Panel id="pnlOCIP" runat="server" Visible="False">統一編號<asp:TextBox id="tbOCIP" runat="server" MaxLength="8" /></asp:Panel>
						緊急聯絡人<asp:TextBox id="tbOEmConP" runat="server" /> 電話(<asp:TextBox id="tbOTelLNo" runat="server" Width="40" />)<asp:TextBox id="tbOTNo" runat="server" Width="100" />#<asp:TextBox id="tbOTLExit" runat="server" Width="50" />
						E-Mail<asp:TextBox id="tbOEmail" runat="server" /></td></tr>
					<tr><td><a name="ArM"></a><asp:Label id="Label2" runat="server">運送人</asp:Label></td><td colspan="3"><asp:RadioButtonList id="rbltMoveType" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
						<asp:ListItem Value="ID">自行運送</asp:ListItem><asp:ListItem Value="OD">委託運送業者</asp:ListItem><asp:ListItem Value="OP">委託其他運送人</asp:ListItem><asp:ListItem Value="AD">同受貨人</asp:ListItem></asp:RadioButtonList>
						名稱<asp:TextBox id="tbMCName" runat="server" /><br>
						地址<asp:DropDownList id="ddltMCity" runat="server" AutoPostBack="True" /><asp:DropDownList id="ddltMTown" runat="server" />
						<asp:TextBox id="tbMVill" runat="server" Width="60" />村里<asp:TextBox id="tbMNh" runat="server" Width="30" />鄰<asp:TextBox id="txtMRoad" runat="server" Width="100" />路(街)
						<asp:TextBox id="tbMLane" runat="server" Width="30" />巷<asp:TextBox id="tbMNo" runat="server" Width="30" />號<asp:TextBox id="tbMFloor" runat="server" Width="30" />樓<asp:TextBox id="tbMRoom" runat="server" Width="30" />室<br>
						緊急聯絡人<asp:TextBox id="tbMEmConP" runat="server" /> 電話(<asp:TextBox id="tbMTelLNo" runat="server" Width="40" />)<asp:TextBox id="tbMTNo" runat="server" Width="100" />#<asp:TextBox id="tbMTLExit" runat="server" Width="50" /></td></tr>
					<tr><td><a name="ArA"></a>受貨人</td><td colspan="3"><asp:RadioButtonList id="rbltAPerType" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
						<asp:ListItem>同所有人</asp:ListItem><asp:ListItem>其他</asp:ListItem></asp:RadioButtonList>
						管制編號<asp:TextBox id="tbAC_No" runat="server" MaxLength="8" /> 許可文件<asp:TextBox id="tbAPerNo" runat="server" Width="250" /><br>
						名稱<asp:TextBox id="tbACName" runat="server" /> 地址<asp:TextBox id="tbAAddr" runat="server" Width="300" /><br>
						聯絡人<asp:TextBox id="tbAConP" runat="server" /> 電話(<asp:TextBox id="tbATelLNo" runat="server" Width="40" />)<asp:TextBox id="tbATNo" runat="server" Width="100" />#<asp:TextBox id="tbATLExit" runat="server" Width="50" />
						E-Mail<asp:TextBox id="tbAEmail" runat="server" /></td></tr>
					<tr><td><a name="ArStart"></a>起運地點</td><td colspan="3"><asp:RadioButtonList id="rbltStartPCheck" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
						<asp:ListItem>同所有人地址</asp:ListItem><asp:ListItem>其他</asp:ListItem></asp:RadioButtonList>
						管制編號<asp:TextBox id="tbStartC_No" runat="server" MaxLength="8" /> 名稱<asp:TextBox id="tbStartPCName" runat="server" /> 地址<asp:TextBox id="tbStartAddr" runat="server" Width="300" />
						<asp:Button id="btnStartData" runat="server" Text="起運地點資料帶入" /></td></tr>
					<tr><td><a name="ArEnd"></a>訖運地點</td><td colspan="3"><asp:RadioButtonList id="rbltEndPCheck" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
						<asp:ListItem>同受貨人地址</asp:ListItem><asp:ListItem>其他</asp:ListItem></asp:RadioButtonList>
						管制編號<asp:TextBox id="tbEndC_No" runat="server" MaxLength="8" /> 名稱<asp:TextBox id="tbEndPCName" runat="server" /> 地址<asp:TextBox id="tbEndAddr" runat="server" Width="300" />
						<asp:Button id="btnEndData" runat="server" Text="訖運地點資料帶入" /></td></tr>
					</table><asp:Panel id="pnlIETabel" runat="server"><table width="760" border="1" cellspacing="0" cellpadding="3">
					<tr><td><asp:Label id="lbImportDate" runat="server">預定輸入日期</asp:Label></td><td colspan="3"><asp:TextBox id="tbImportDate" runat="server" />
						<asp:Label id="lbImportDateMemo" runat="server">(yyyy/mm/dd，不可晚於運送日期)</asp:Label></td></tr>
					</table></asp:Panel><table width="760" border="1" cellspacing="0" cellpadding="3">
					<tr><td><a name="Appdata2"></a>運送資料</td><td colspan="3">
						<asp:DataGrid id="dtgMoveData" runat="server" AutoGenerateColumns="False" ShowFooter="True">
							<Columns>
								<asp:TemplateColumn HeaderText="運送日期時間">
									<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "MoveDate") %></ItemTemplate>
									<EditItemTemplate><asp:TextBox id="txtMoveDateDD" runat="server" Width="90" /><asp:DropDownList id="ddlMoveDateHH" runat="server" />時<asp:DropDownList id="ddlMoveDateMM" runat="server" />分</EditItemTemplate>
									<FooterTemplate><asp:Button id="btnAddMove" runat="server" CommandName="Add" Text="新增運送資料" /></FooterTemplate>
								</asp:TemplateColumn>
								<asp:BoundColumn DataField="Mno" HeaderText="聯單號碼" ReadOnly="True" />
								<asp:TemplateColumn HeaderText="運送數量">
									<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "MoveWt") %></ItemTemplate>
									<EditItemTemplate><asp:TextBox id="txtMoveWt" runat="server" Width="80" Text='<%# DataBinder.Eval(Container.DataItem, "MoveWt") %>' /></EditItemTemplate>
								</asp:TemplateColumn>
								<asp:TemplateColumn HeaderText="單位">
									<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "WtUnit") %></ItemTemplate>
									<EditItemTemplate><asp:DropDownList id="ddlWtUnit" runat="server"><asp:ListItem>公噸</asp:ListItem><asp:ListItem>公斤</asp:ListItem><asp:ListItem>公克</asp:ListItem></asp:DropDownList></EditItemTemplate>
								</asp:TemplateColumn>
								<asp:TemplateColumn>
									<ItemTemplate><asp:LinkButton id="lbnEdit" runat="server" CommandName="Edit">編輯</asp:LinkButton> <asp:LinkButton id="lbnDelete" runat="server" CommandName="Delete">刪除</asp:LinkButton></ItemTemplate>
									<EditItemTemplate><asp:LinkButton id="lbnUpdate" runat="server" CommandName="Update">確定</asp:LinkButton> <asp:LinkButton id="lbnCancel" runat="server" CommandName="Cancel">取消</asp:LinkButton></EditItemTemplate>
								</asp:TemplateColumn>
							</Columns>
						</asp:DataGrid>
						總運送量：<asp:Label id="lbMoveWQty" runat="server" /> 公斤 <asp:Label id="lblEMsg" runat="server" ForeColor="Red" /></td></tr>
					</table><asp:Panel id="pnlUpFile2" runat="server" Visible="False"><table width="760" border="1" cellspacing="0" cellpadding="3">
					<tr><td><a name="FsUpLoad"></a>附件 (JPG、GIF、DOC、PDF，3MB以內)</td><td colspan="3">
						運送計畫書<input id="upfTrPlan" type="file" runat="server"><asp:Button id="btnTrPlan" runat="server" Text="上傳" CommandArgument="TrPlan" /><asp:HyperLink id="lblTrPlan" runat="server" Target="_blank" /><br>
						輸出文件<input id="upfExDoc" type="file" runat="server"><asp:Button id="btnExDoc" runat="server" Text="上傳" CommandArgument="ExDoc" /><asp:HyperLink id="lblExDoc" runat="server" Target="_blank" /></td></tr>
					</table></asp:Panel>
			</asp:Panel>
			<asp:Panel id="pnlBtn" runat="server">
				<asp:Button id="btnAppSend" runat="server" Text="預覽聯單" /> <asp:Button id="btnGiveup" runat="server" Text="重新填寫" /> <asp:Button id="btnBackMain" runat="server" Text="離開" />
			</asp:Panel>
			<asp:Panel id="pnlPrintList" runat="server" Visible="False">
				<uc1:PrintList id="PrintList1" runat="server" /><uc1:PrintVList id="PrintVList1" runat="server" Visible="False" />
				<uc1:Mtimes id="Mtimes1" runat="server" /><uc1:MtimesS id="MtimesS1" runat="server" />
				<asp:Button id="btnSend" runat="server" Text="確定送出" /> <asp:Button id="btnBack" runat="server" Text="回上頁修改" />
			</asp:Panel>
		</form>
	</body>
</HTML>
