<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in view of the folder picker. --%>
<wx:Grid ID="gdFolders" runat="server" KeyColumn="gcPath" MultiSelect="false">
  <wx:GridColumn ID="gcPath" runat="server" />
</wx:Grid>
<wx:Button ID="btnSelect" runat="server" Text="Select" Event="OnSelect" />
