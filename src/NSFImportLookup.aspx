<%@ Page Language="C#" Inherits="Welririx.Billing.NSFImportLookup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html><body><form id="form1" runat="server">
  <wx:GroupArea ID="gaSearchOption" runat="server" Title="Search by">
    <wx:RadioButton ID="rbSearchImportFile" runat="server" GroupName="SearchOption" Text="Import file" Checked="true" Event="OnSearchOptionChange" />
    <wx:RadioButton ID="rbSearchIndividualFile" runat="server" GroupName="SearchOption" Text="Individual payment" Event="OnSearchOptionChange" />
    <wx:EditBox ID="ebNSFActivity" runat="server" />
    <wx:EditBox ID="ebException" runat="server" Visible="false" Enabled="false" />
  </wx:GroupArea>
  <wx:UserControlContainer ID="uccDisplayIndividualPaymentsSearchOptions" runat="server" Src="NSFImportFileDetailsSearchOptions.ascx" />
  <wx:NavigationBar ID="nbNSFImportLookup" runat="server">
    <wx:Button ID="btnSearch" runat="server" Text="Search" Event="OnSearchClick" />
    <wx:Button ID="btnClear" runat="server" Text="Clear" Event="OnClickClear" />
  </wx:NavigationBar>
  <wx:UserControlContainer ID="uccDisplayGrid" runat="server" />
</form></body></html>
