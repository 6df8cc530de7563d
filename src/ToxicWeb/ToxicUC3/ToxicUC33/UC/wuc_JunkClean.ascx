<%@ Control language="c#" Codebehind="wuc_JunkClean.ascx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkClean" %>
<asp:Panel id="panClean" runat="server">
<asp:Panel id="panCleanSupplier" runat="server"></asp:Panel>
</asp:Panel>
