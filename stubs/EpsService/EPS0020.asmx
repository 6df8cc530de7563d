<%@ WebService Language="c#" Class="Stubs.EpsService.EPS0020" %>
