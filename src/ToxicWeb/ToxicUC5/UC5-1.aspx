<%@ Page language="c#" Codebehind="UC5-1.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC5.UC5_1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>UC5-1</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
		</form>
	</body>
</HTML>
