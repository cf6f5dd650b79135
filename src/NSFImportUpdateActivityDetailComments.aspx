<%@ Page Language="C#" Inherits="Welririx.Billing.NSFImportUpdateActivityDetailComments" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html><body><form id="form1" runat="server">
  <wx:HTMLComments ID="htcComments" runat="server" />
  <wx:NavigationBar ID="nbNSFImportSetup" runat="server">
    <wx:Button ID="btnSave" runat="server" Text="Save" Event="OnSaveComments" />
  </wx:NavigationBar>
</form></body></html>
