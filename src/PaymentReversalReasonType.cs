namespace Welririx.Billing
{
    #region enum PaymentReversalReasonType

    /// <summary>
    /// Enum PaymentReversalReasonType
    /// </summary>
    public enum PaymentReversalReasonType
    {
        /// <summary>
        /// Both
        /// </summary>
        Both = 0,

        /// <summary>
        /// NSF
        /// </summary>
        NSF = 1,

        /// <summary>
        /// Reversal
        /// </summary>
        Reversal = 2,
    } // PaymentReversalReasonType enum

    #endregion // enum PaymentReversalReasonType
}
