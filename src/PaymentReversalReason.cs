using System;
using System.Drawing;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
    /// <summary>
    /// A payment reversal reason: an NSF return code or a plain reversal reason, keyed by its code.
    /// </summary>
    [EntityKey("Code")]
    public class PaymentReversalReason : BusinessComponent, IPaymentReversalReason
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public bool IsNSFType { get; set; }
        public bool IsNSFDefault { get; set; }
        public bool IsOverrideNSFFee { get; set; }
        public bool IsNSFException { get; set; }
        public ICreditRatingCode CreditRatingPointsCode { get; set; }
        /// <summary>
        /// Colours as ARGB values (-1 is white).
        /// </summary>
        public int BackColor { get; set; }
        public int TextColor { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpireDate { get; set; }

        public Color ReturnReasonCodeBackgroundColor { get { return Color.FromArgb(BackColor); } }
        public Color ReturnReasonCodeTextColor { get { return Color.FromArgb(TextColor); } }

        /// <summary>
        /// Adds the reason, or updates it when its code exists. Only an NSF reason can be the
        /// default, and a new default takes the flag from the one before.
        /// </summary>
        public Result AddOrUpdateNSFCode()
        {
            IsNSFDefault = IsNSFDefault && IsNSFType;
            PaymentReversalReason objExisting = new PaymentReversalReason { CurrentUser = CurrentUser, Code = Code };
            Result result = objExisting.LoadByKey();
            result = result.IsSuccess ? Result.Success : result;
            if (result.IsSuccess && IsNSFDefault)
            {
                PaymentReversalReason objDefault = new PaymentReversalReason { CurrentUser = CurrentUser };
                result += objDefault.LoadDefaultNSFReturnReasonCode();
                if (result.IsSuccess && objDefault.IsLoaded && objDefault.Code != Code)
                {
                    objDefault.IsNSFDefault = false;
                    result += objDefault.Update();
                }
            }
            if (result.IsSuccess)
            {
                result += objExisting.IsLoaded ? Update() : Add();
            }
            return result;
        }

        /// <summary>
        /// Loads the default NSF reason; IsLoaded stays false when there is none.
        /// </summary>
        public Result LoadDefaultNSFReturnReasonCode()
        {
            PaymentReversalReasonCollection objReasons = new PaymentReversalReasonCollection { CurrentUser = CurrentUser };
            DBOperativeCollection objConditions = new DBOperativeCollection();
            objConditions.Add(new IDOperativeByCommonID("Billing", "PaymentReversalReason.IsNSFDefault", ComparisonOperator.Equal, "Y"));
            Result result = objReasons.Load(objConditions);
            if (result.IsSuccess && objReasons.Count > 0)
            {
                return CopyFrom(objReasons[0]);
            }
            IsLoaded = false;
            return result + Result.NoDataFound;
        }
    }

    /// <summary>
    /// The reasons a lookup lists.
    /// </summary>
    public class PaymentReversalReasonCollection : BusinessCollection<PaymentReversalReason> { }
}
