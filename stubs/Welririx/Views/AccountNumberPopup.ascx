<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in view of the account number popup. --%>
<wx:EditBox ID="SearchEdit_ebNumber" runat="server" SearchField="Account.Number" />
<wx:Grid ID="gdAccounts" runat="server" Collection="Welririx.Billing.AccountCollection" KeyColumn="Account.Number" MultiSelect="false">
  <wx:GridColumn ID="Account.Number" runat="server" DataField="Number" />
  <wx:GridColumn ID="Account.Name" runat="server" DataField="Name" />
</wx:Grid>
<wx:NavigationBar ID="SearchDefaultNavBar" runat="server">
  <wx:Button ID="SearchButton" runat="server" Text="Search" Event="PerformSearch" />
  <wx:Button ID="SearchSelectButton" runat="server" Text="Select" Event="OnSearchSelect" />
</wx:NavigationBar>
