<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in view of the account viewer. --%>
<wx:GroupArea ID="gaAccount" runat="server" Title="Account">
  <wx:EditBox ID="ebNumber" runat="server" Binding="Account.Number" Enabled="false" />
  <wx:EditBox ID="ebName" runat="server" Binding="Account.Name" Enabled="false" />
</wx:GroupArea>
<wx:NavigationBar ID="nbAccount" runat="server">
  <wx:Button ID="btnClose" runat="server" Text="Close" Event="OnClose" />
</wx:NavigationBar>
