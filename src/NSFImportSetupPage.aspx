<%@ Page Language="C#" Inherits="Welririx.Billing.NSFImportSetupPage" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html><body><form id="form1" runat="server">
  <wx:GroupArea ID="gaNSFImportSetup" runat="server" Title="NSF Import Setup">
    <wx:EditBox ID="ebImportFilePath" runat="server" Binding="NSFImportSetup.NSFFilePath" Event="OnImportFilePathTextChanged" />
    <wx:Button ID="btnBrowse" runat="server" Text="Browse" Event="OnImportFolderPathPop" />
    <wx:DropDownBox ID="ddNSFImportTemplate" runat="server" Binding="NSFImportSetup.Template" />
    <wx:CheckBox ID="cbAddReturnCode" runat="server" Text="Add return codes" Binding="NSFImportSetup.IsAddReturnCode" />
    <wx:CheckBox ID="cbUseDefault" runat="server" Text="Use default return code" Binding="NSFImportSetup.IsUseDefault" />
  </wx:GroupArea>
  <wx:NavigationBar ID="nbNSFImportSetup" runat="server">
    <wx:Button ID="btnSave" runat="server" Text="Save" Event="OnSaveNSFImportSetup" />
  </wx:NavigationBar>
</form></body></html>
