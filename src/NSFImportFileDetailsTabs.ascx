<%@ Control Language="C#" Inherits="Welririx.Billing.NSFImportFileDetailsTabs" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:TabStrip ID="tsFileDetails" runat="server">
  <wx:Tab ID="tabResolved" runat="server" Key="Resolved" Text="Resolved" Event="OnClickResolvedTab" />
  <wx:Tab ID="tabUnresolved" runat="server" Key="Unresolved" Text="Unresolved" Event="OnClickUnresolvedTab" />
  <wx:Tab ID="tabExceptions" runat="server" Key="Exceptions" Text="Exceptions" Event="OnClickExceptionsTab" />
</wx:TabStrip>
