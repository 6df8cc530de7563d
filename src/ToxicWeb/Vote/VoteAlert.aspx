<%@ Page language="c#" Codebehind="VoteAlert.aspx.cs" AutoEventWireup="false" Inherits="ToxicWeb.Vote.VoteAlert" %>
<HTML>
	<HEAD>
		<title>問卷調查</title>
	</HEAD>
	<body>
	</body>
</HTML>
