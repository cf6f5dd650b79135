<%@ Page Language="C#" Inherits="Welririx.Billing.NSFReturnReasonCodeSetup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html><body><form id="form1" runat="server">
  <wx:GroupArea ID="gaNSFReturnReasonCodeSetup" runat="server" Title="REVERSAL REASON INFORMATION">
    <wx:EditBox ID="ebCode" runat="server" Binding="PaymentReversalReason.Code" />
    <wx:EditBox ID="ebDescription" runat="server" Binding="PaymentReversalReason.Description" />
    <wx:CheckBox ID="cbDefault" runat="server" Text="Default NSF code" Binding="PaymentReversalReason.IsNSFDefault" Enabled="false" />
    <wx:CheckBox ID="cbNSFType" runat="server" Text="NSF type" Binding="PaymentReversalReason.IsNSFType" Event="OnChangeNSFType" />
    <wx:CheckBox ID="cbNSFFee" runat="server" Text="Override NSF fee" Binding="PaymentReversalReason.IsOverrideNSFFee" />
    <wx:CheckBox ID="chkExcep" runat="server" Text="NSF exception" Binding="PaymentReversalReason.IsNSFException" />
    <wx:EditBox ID="ebCredit" runat="server" Binding="PaymentReversalReason.CreditRatingPointsCode.Code" />
    <wx:EditBox ID="ebBackColor" runat="server" Binding="PaymentReversalReason.BackColor" TextFormat="Numeric" />
    <wx:EditBox ID="ebTextColor" runat="server" Binding="PaymentReversalReason.TextColor" TextFormat="Numeric" />
    <wx:EditBox ID="ebEffectiveDate" runat="server" Binding="PaymentReversalReason.EffectiveDate" TextFormat="Date" />
    <wx:EditBox ID="ebExpireDate" runat="server" Binding="PaymentReversalReason.ExpireDate" TextFormat="Date" />
  </wx:GroupArea>
  <wx:NavigationBar ID="nbReturnReasonCodeSetup" runat="server">
    <wx:Button ID="btnSave" runat="server" Text="Save" Event="OnSaveNSFReturnReasonCode" />
  </wx:NavigationBar>
</form></body></html>
