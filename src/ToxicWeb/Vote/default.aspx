<%@ Page language="c#" Codebehind="default.aspx.cs" AutoEventWireup="false" Inherits="vote.ReDirect" %>
