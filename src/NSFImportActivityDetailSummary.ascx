<%@ Control Language="C#" Inherits="Welririx.Billing.NSFImportActivityDetailSummary" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:GroupArea ID="gaDetailsSummary" runat="server" Title="Summary" />
<wx:GroupArea ID="gaDetailsSummaryInner" runat="server" />
