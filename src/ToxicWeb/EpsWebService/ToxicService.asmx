<%@ WebService Language="c#" Codebehind="ToxicService.asmx.cs" Class="ToxicWeb.ToxicService" %>
