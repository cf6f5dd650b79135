<%@ Control Language="C#" Inherits="Welririx.Billing.NSFImportFileDetailsUnresolvedTab" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:UserControlContainer ID="uccUnresolvedSummary" runat="server" />
<wx:CheckBox ID="cbShowReviewed" runat="server" Text="Show Reviewed" OnCheck="OnSelectShowReviewed" OnUncheck="OnDeSelectShowReviewed" />
<wx:Grid ID="gdUnresolvedFileDetails" runat="server" KeyColumn="gcImportAcitvityDetailsKey">
    <wx:GridColumn ID="gcImportAcitvityDetailsKey" runat="server" Header="Key" />
    <wx:GridColumn ID="gcPaymentBatchIdentifier" runat="server" Header="Batch" />
    <wx:GridColumn ID="gcPaymentIdentifier" runat="server" Header="Payment" />
    <wx:GridColumn ID="gcAmount" runat="server" Header="Amount" Format="Currency" DecimalPlaces="2" />
    <wx:GridColumn ID="gcAccountIdentifier" runat="server" Header="Account" Event="OnClickAccount" EventArgument="Value" />
    <wx:GridColumn ID="gcDateOfTransaction" runat="server" Header="Date" />
    <wx:GridColumn ID="gcComment" runat="server" Header="Comments" Event="OnClickEditComments" EventArgument="RowKey" />
    <wx:GridColumn ID="gcIsCashering" runat="server" Header="Cashiering" HideAlways="true" />
    <wx:GridColumn ID="gcCheckNumner" runat="server" Header="Check" />
    <wx:GridColumn ID="gcNSFCreated" runat="server" Header="NSF Created" HideAlways="true" />
    <wx:GridColumn ID="gcPaymentReversed" runat="server" Header="Reversed" />
    <wx:GridColumn ID="gcIsReviewed" runat="server" Header="Reviewed" />
    <wx:GridColumn ID="gcReviewDate" runat="server" Header="Review Date" />
    <wx:GridColumn ID="gcReturnCode" runat="server" Header="Return Code" />
    <wx:GridColumn ID="gcException" runat="server" Header="Exception" />
    <wx:GridColumn ID="gcExceptionDescription" runat="server" Header="Exception Description" />
    <wx:GridColumn ID="gcEmployee" runat="server" Header="Employee" />
    <wx:GridColumn ID="gcPaymentType" runat="server" Header="Payment Type" HideAlways="true" />
    <wx:GridColumn ID="gcPaymentWriter" runat="server" Header="Payment Writer" HideAlways="true" />
    <wx:GridColumn ID="gcRerun" runat="server" Header="Rerun" />
</wx:Grid>
<wx:Button ID="btReviewed" runat="server" Text="Reviewed" Event="OnClickReviewed" />
<wx:Button ID="btnReRun" runat="server" Text="Rerun" Event="OnClickRerun" />
