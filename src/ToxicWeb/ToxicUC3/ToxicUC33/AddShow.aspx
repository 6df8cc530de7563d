<%@ Page language="c#" Codebehind="AddShow.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC33.AddShow" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>申報完成</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
			<p align="center">廢棄認定聲明書已申報完成，網路申報流水號：<asp:Label id="labID" runat="server" Font-Bold="True"></asp:Label></p>
		</form>
	</body>
</HTML>
