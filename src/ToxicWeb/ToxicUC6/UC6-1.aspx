<%@ Page language="c#" Codebehind="UC6-1.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC6.UC6_1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>UC6-1</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form id="Form1" method="post" runat="server">
		</form>
	</body>
</HTML>
