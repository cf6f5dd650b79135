<%@ Control Language="C#" Inherits="Welririx.Billing.NSFCreateImportCriteria" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:GroupArea ID="gaImportCriteria" runat="server" Title="Import">
  <wx:EditBox ID="ebFilePath" runat="server" Binding="INSFImportSetup.NSFFilePath" Enabled="false" />
  <wx:Button ID="btnBrowse" runat="server" Text="Browse" Event="OnImportFolderPathPop" />
  <wx:EditBox ID="ebFileName" runat="server" Binding="INSFImportActivitry.NSFFileName" />
  <wx:Button ID="btnImportFile" runat="server" Text="Choose" Event="onbtnImportFileClick" />
  <wx:DropDownBox ID="ddNSFImportTemplate" runat="server" Binding="INSFImportSetup.Template" />
  <wx:CheckBox ID="cbAddReturnCode" runat="server" Text="Add return codes" Binding="INSFImportSetup.IsAddReturnCode" />
  <wx:CheckBox ID="cbUseDefault" runat="server" Text="Use default return code" Binding="INSFImportSetup.IsUseDefault" />
</wx:GroupArea>
