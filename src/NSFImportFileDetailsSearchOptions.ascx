<%@ Control Language="C#" Inherits="Welririx.Billing.NSFImportFileDetailsSearchOptions" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:GroupArea ID="gaImportLookupSearch" runat="server" Title="Import file">
  <wx:EditBox ID="ebFilePath" runat="server" Binding="INSFImportSetup.NSFFilePath" Enabled="false" />
  <wx:Button ID="btnBrowse" runat="server" Text="Browse" Event="OnImportFolderPathPop" />
  <wx:Label ID="lbImportFile" runat="server" Text="File" />
  <wx:EditBox ID="ebFileName" runat="server" />
  <wx:Button ID="btnImportFile" runat="server" Text="Choose" Event="onbtnImportFileClick" />
</wx:GroupArea>
