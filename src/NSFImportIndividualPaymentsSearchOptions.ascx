<%@ Control Language="C#" Inherits="Welririx.Billing.NSFImportIndividualPaymentsSearchOptions" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:GroupArea ID="gaSearchIndividualPayments" runat="server" Title="Individual payments">
  <wx:EditBox ID="ebAccountNumber" runat="server" Binding="NSFImportActivityDetails.AccountIdentifier" />
  <wx:Button ID="btnAccountNumberPopup" runat="server" Text="..." Event="OnAccountNumberPopup" />
  <wx:EditBox ID="ebReason" runat="server" Binding="NSFImportActivityDetails.ReturnReasonCode" />
  <wx:Button ID="btnReasonPopup" runat="server" Text="..." Event="OnReturnReasonPopup" />
  <wx:EditBox ID="ebEmployeeName" runat="server" Binding="NSFImportActivityDetails.Employee.EmployeeID" />
  <wx:EditBox ID="ebCheckNumber" runat="server" Binding="NSFImportActivityDetails.CheckNumber" />
  <wx:SearchRange ID="srReceivedDate" runat="server">
    <wx:EditBox ID="ebReceivedDateFrom" runat="server" TextFormat="Date" />
    <wx:EditBox ID="ebReceivedDateTo" runat="server" TextFormat="Date" />
  </wx:SearchRange>
  <wx:SearchRange ID="srPayAmount" runat="server">
    <wx:EditBox ID="ebPayAmountFrom" runat="server" TextFormat="Currency" />
    <wx:EditBox ID="ebPayAmountTo" runat="server" TextFormat="Currency" />
  </wx:SearchRange>
  <wx:DropDownBox ID="ddbStatus" runat="server" ItemList="0=Resolved;1=Unresolved;2=Reviewed;3=All" />
  <wx:DropDownBox ID="ddbNSFType" runat="server" ItemList="0=All;1=Auto;2=Manual" />
</wx:GroupArea>
