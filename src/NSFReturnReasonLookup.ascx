<%@ Control Language="C#" Inherits="Welririx.Billing.NSFReturnReasonLookup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:GroupArea ID="gaSearch" runat="server" Title="Return reasons">
  <wx:EditBox ID="SearchEdit_ebCode" runat="server" SearchField="PaymentReversalReason.Code" />
  <wx:CheckBox ID="SearchCheck_ckEffectiveOnly" runat="server" Text="Effective only" />
</wx:GroupArea>
<wx:Grid ID="gdReturnReasonCode" runat="server" Collection="Welririx.Billing.PaymentReversalReasonCollection" KeyColumn="gcCode" MultiSelect="false" OnDelete="OnClickDeleteReturnReasonCode" OnDoubleClickRuleId="OnSearchSelect">
  <wx:GridColumn ID="gcCode" runat="server" Header="Code" DataField="Code" Event="OnClickUpdateReturnReasonCode" EventArgument="RowKey" />
  <wx:GridColumn ID="gcDescription" runat="server" Header="Description" DataField="Description" />
  <wx:GridColumn ID="gcNSFType" runat="server" Header="NSF" DataField="IsNSFType" />
  <wx:GridColumn ID="gcDefault" runat="server" Header="Default" DataField="IsNSFDefault" />
  <wx:GridColumn ID="gcEffectiveDate" runat="server" Header="Effective" DataField="EffectiveDate" />
  <wx:GridColumn ID="gcExpireDate" runat="server" Header="Expires" DataField="ExpireDate" />
</wx:Grid>
<wx:NavigationBar ID="SearchDefaultNavBar" runat="server">
  <wx:Button ID="SearchButton" runat="server" Text="Search" Event="PerformSearch" />
  <wx:Button ID="SearchSelectButton" runat="server" Text="Select" Event="OnSearchSelect" />
  <wx:Button ID="AddButton" runat="server" Text="Add" Event="OnClickAddReturnReasonCode" />
</wx:NavigationBar>
