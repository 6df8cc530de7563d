<%@ Control language="c#" Codebehind="wuc_JunkClean.ascx.cs" AutoEventWireup="false" Inherits="ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkClean" %>
<asp:Panel id="panClean" runat="server">
<asp:Panel id="panCleanSupplier" runat="server"><p>清理：聲明廢棄之物品，請依廢棄物清理法相關規定清除處理。</p></asp:Panel>
</asp:Panel>
