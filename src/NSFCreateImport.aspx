<%@ Page Language="C#" Inherits="Welririx.Billing.NSFCreateImport" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html><body><form id="form1" runat="server">
  <wx:UserControlContainer ID="uccSetupSection" runat="server" />
  <wx:EditBox ID="ebNSFActivity" runat="server" Visible="false" Enabled="false" />
  <wx:UserControlContainer ID="uccTabPan" runat="server" />
  <wx:NavigationBar ID="nbNSFImportSetup" runat="server">
    <wx:Button ID="btnRUN" runat="server" Text="Run" Event="OnRunClick" />
  </wx:NavigationBar>
</form></body></html>
