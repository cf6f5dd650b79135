<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in view of the file picker. --%>
<wx:Grid ID="gdFiles" runat="server" KeyColumn="gcFileName" MultiSelect="false">
  <wx:GridColumn ID="gcFileName" runat="server" />
</wx:Grid>
<wx:Button ID="btnSelect" runat="server" Text="Select" Event="OnSelect" />
