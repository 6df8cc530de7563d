<%@ WebService Language="c#" Class="Stubs.EmsService.WSStringExchange" %>
