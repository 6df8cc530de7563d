<%@ Page language="c#" Codebehind="LookNData.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC35.LookNData" %>
<%@ Register TagPrefix="uc1" TagName="Mtimes" Src="../ToxicUC35.ascx" %>
<%@ Register TagPrefix="uc1" TagName="MtimesS" Src="../ToxicUC35_S.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>多次運送聯單</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:Panel id="Panel1" runat="server">
				<uc1:Mtimes id="Mtimes1" runat="server"></uc1:Mtimes>
				<uc1:MtimesS id="MtimesS1" runat="server"></uc1:MtimesS>
				<uc1:MtimesS id="MtimesS2" runat="server"></uc1:MtimesS>
				<uc1:MtimesS id="MtimesS3" runat="server"></uc1:MtimesS>
				<uc1:MtimesS id="MtimesS4" runat="server"></uc1:MtimesS>
				<uc1:MtimesS id="MtimesS5" runat="server"></uc1:MtimesS>
			</asp:Panel>
		</form>
	</body>
</HTML>
