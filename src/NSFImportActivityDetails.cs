/*
 * Holds and resolves one returned payment from an NSF file. Resolve first checks the return reason
 * code through ResolveReturnCode, then looks up the account by number and an unreversed payment of
 * that account with the record's trace number. It reverses that payment in the activity's batch,
 * which EnsurePaymentBatch makes on first use. Problems with the data (an unknown code, account or
 * payment, or no batch) are recorded through SetException and leave IsResolved false, while the
 * returned Result stays successful so the import goes on. Every Resolve ends by updating the
 * detail, so the detail must be saved first. The collection loads the details of one import, or
 * flattens them into a grid table.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
    /// <summary>
    /// One returned payment of an NSF import: the record, the payment it returns, and whether it
    /// was resolved (reversed in the import's batch) or why not.
    /// </summary>
    public class NSFImportActivityDetails : BusinessComponent, INSFImportActivityDetails
    {
        public int NSFImportActivityDetailsKey { get; set; }
        /// <summary>
        /// Set by the importer; Resolve reads its settings and batch, and RerunNSFPayment needs it
        /// to be an NSFImportActivity.
        /// </summary>
        public INSFImportActivity NSFImportActivity { get; set; }
        /// <summary>
        /// Copied from the activity only when a matching payment is about to be reversed.
        /// </summary>
        public IPaymentBatch PaymentBatch { get; set; }
        /// <summary>
        /// Key of the matched payment, set only when one is found and the batch exists.
        /// </summary>
        public int PaymentIdentifier { get; set; }
        public string TraceNumber { get; set; }
        public double Amount { get; set; }
        public string AccountIdentifier { get; set; }
        public DateTime TransactionDate { get; set; }
        public string Notes { get; set; }
        public bool IsCasheringBased { get; set; }
        public string CheckNumber { get; set; }
        public bool IsNSFCreated { get; set; }
        public bool IsReversed { get; set; }
        public DateTime ReviewDate { get; set; }
        public bool IsReviewed { get; set; }
        /// <summary>
        /// Follows the reversal result; the importer counts details where this stays false as
        /// unresolved.
        /// </summary>
        public bool IsResolved { get; set; }
        public bool IsRerun { get; set; }
        /// <summary>
        /// Set by the importer for electronic-payment files.
        /// </summary>
        public bool IsAuto { get; set; }
        /// <summary>
        /// ResolveReturnCode may replace this with the default NSF code.
        /// </summary>
        public string ReturnReasonCode { get; set; }
        public NSFProcessException NSFProcessException { get; set; }
        public string ExceptionDescription { get; set; }
        public IEmployee Employee { get; set; }
        /// <summary>
        /// The record's trimmed fields joined again with the template delimiter.
        /// </summary>
        public string DataRow { get; set; }

        /// <summary>
        /// Processes an unresolved payment again, with its import's settings.
        /// </summary>
        public Result RerunNSFPayment()
        {
            // IsRerun is set even for a resolved detail, and Update runs either way, so the flag
            // is always saved.
            IsRerun = true;
            Result result = Result.Success;
            if (!IsResolved)
            {
                // The cast throws InvalidCastException for any other INSFImportActivity
                // implementation; the activity's current IsAddReturnCode and IsUseDefault apply.
                result += Resolve((NSFImportActivity)NSFImportActivity);
            }
            return result + Update();
        }

        /// <summary>
        /// Finds the account's payment with the record's trace number and reverses it in the
        /// import's batch; otherwise records why the payment stays unresolved.
        /// </summary>
        internal Result Resolve(NSFImportActivity p_objActivity)
        {
            // ResolveReturnCode resets the exception to NoException first, so the lookups below
            // run unless the code check failed or set ReturnCodeNotFound.
            Result result = ResolveReturnCode(p_objActivity);
            IAccount objAccount = new Account { CurrentUser = CurrentUser, Number = AccountIdentifier };
            Payment objPayment = null;
            if (result.IsSuccess && NSFProcessException == NSFProcessException.NoException)
            {
                Result resAccount = objAccount.LoadByID();
                result += resAccount;
                // Any load failure other than no data also takes this branch. Result is then
                // failed, so objPayment stays null and PaymentNotFound is recorded.
                if (!resAccount.IsNoDataFound)
                {
                    PaymentCollection objPayments = new PaymentCollection { CurrentUser = CurrentUser };
                    DBOperativeCollection objConditions = new DBOperativeCollection();
                    // Candidates must belong to this account, carry exactly this trace number and
                    // not be reversed ("N"); if several match, the first loaded one is used.
                    objConditions.Add(new IDOperativeByCommonID("Billing", "Payment.Account.AccountKey", ComparisonOperator.Equal, objAccount.AccountKey));
                    objConditions.Add(new IDOperativeByCommonID("Billing", "Payment.TraceNumber", ComparisonOperator.Equal, TraceNumber));
                    objConditions.Add(new IDOperativeByCommonID("Billing", "Payment.IsReversed", ComparisonOperator.Equal, "N"));
                    result += objPayments.Load(objConditions);
                    objPayment = result.IsSuccess && objPayments.Count > 0 ? objPayments[0] : null;
                    // SetException drops this description when a payment was found.
                    SetException(objPayment == null ? NSFProcessException.PaymentNotFound : NSFProcessException.NoException,
                        "No payment with trace number " + TraceNumber + " on account " + AccountIdentifier + ".");
                }
                else
                {
                    SetException(NSFProcessException.AccountNotFound, "Account " + AccountIdentifier + " not found.");
                    // Replaces the no-data result from LoadByID so the import continues with the
                    // next record.
                    result = Result.Success;
                }
            }
            if (result.IsSuccess && objPayment != null)
            {
                // The batch is made only once a payment is about to be reversed, so an import in
                // which nothing matches makes no batch.
                Result resBatch = p_objActivity.EnsurePaymentBatch();
                if (resBatch.IsSuccess)
                {
                    PaymentBatch = p_objActivity.PaymentBatch;
                    // Uses ReturnReasonCode as ResolveReturnCode left it, which may be the default
                    // code.
                    result += objPayment.Reverse(PaymentBatch, ReturnReasonCode);
                    PaymentIdentifier = objPayment.PaymentKey;
                    IsCasheringBased = objPayment.IsCashiering;
                    Employee = objPayment.Employee;
                    // The three flags all take the reversal's outcome, while the payment key,
                    // cashiering flag and employee above are copied even if Reverse failed.
                    IsReversed = IsNSFCreated = IsResolved = result.IsSuccess;
                }
                else
                {
                    // The batch failure goes into the exception fields, not into result, so the
                    // import continues.
                    SetException(NSFProcessException.Batch, "No payment batch could be made: " + resBatch.Description);
                }
            }
            // Update runs on every path, saving either the exception fields or the resolution.
            return result + Update();
        }

        /// <summary>
        /// An unknown return code is added (IsAddReturnCode), replaced by the default NSF code
        /// (IsUseDefault), or leaves the payment unresolved.
        /// </summary>
        Result ResolveReturnCode(NSFImportActivity p_objActivity)
        {
            // Looks the reason up by its code, which is PaymentReversalReason's key.
            PaymentReversalReason objReason = new PaymentReversalReason { CurrentUser = CurrentUser, Code = ReturnReasonCode };
            Result result = objReason.LoadByKey();
            SetException(NSFProcessException.NoException, "");
            // Only a successful lookup that loaded nothing goes on to the unknown-code handling; a
            // failed lookup is returned as it is.
            if (!result.IsSuccess || objReason.IsLoaded)
            {
                return result;
            }
            // The code is kept as read and added as an NSF-type reason with back colour -1 (white)
            // and text colour value 1; the save result is returned directly.
            if (p_objActivity.IsAddReturnCode)
            {
                objReason.Description = "Added by NSF import " + p_objActivity.NSFFileName;
                objReason.IsNSFType = true;
                objReason.BackColor = -1;
                objReason.TextColor = 1;
                return objReason.AddOrUpdateNSFCode();
            }
            // If no default reason exists, this falls through to ReturnCodeNotFound with the
            // original code kept, and the load's result is not returned.
            if (p_objActivity.IsUseDefault)
            {
                result = objReason.LoadDefaultNSFReturnReasonCode();
                if (objReason.IsLoaded)
                {
                    ReturnReasonCode = objReason.Code;
                    return Result.Success;
                }
            }
            // Reported as success, so Resolve skips the lookups because of the exception, not
            // because of the result.
            SetException(NSFProcessException.ReturnCodeNotFound, "Return code " + ReturnReasonCode + " is not set up.");
            return Result.Success;
        }

        void SetException(NSFProcessException p_eException, string p_sDescription)
        {
            NSFProcessException = p_eException;
            // NoException always clears the description, so callers may pass a message whatever
            // the outcome, as Resolve does for the payment lookup.
            ExceptionDescription = p_eException == NSFProcessException.NoException ? "" : p_sDescription;
        }
    }

    public class NSFImportActivityDetailsCollection : BusinessCollection<NSFImportActivityDetails>, INSFImportActivityDetailsCollection
    {
        /// <summary>
        /// Key of the import whose details Load loads.
        /// </summary>
        public int NSFImportActivity { get; set; }

        /// <summary>
        /// Loads every detail of the import whose key is in NSFImportActivity, so that key must be
        /// set first.
        /// </summary>
        public override Result Load()
        {
            DBOperativeCollection objConditions = new DBOperativeCollection();
            objConditions.Add(new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.NSFImportActivity.NSFImportActivityKey", ComparisonOperator.Equal, NSFImportActivity));
            return Load(objConditions);
        }

        public Result LoadImportActivityDetails(ref DataTable p_dtDetails, DBOperativeCollection p_objConditions)
        {
            // Loads with SortOrder.Default.
            return LoadImportActivityDetails(ref p_dtDetails, p_objConditions, SortOrder.Default);
        }

        /// <summary>
        /// Fills the table with the grid columns of the details that pass the conditions.
        /// </summary>
        public Result LoadImportActivityDetails(ref DataTable p_dtDetails, DBOperativeCollection p_objConditions, SortOrder p_eSortOrder)
        {
            // The table is built and filled from Items even when Load failed, and that failed
            // result is what is returned.
            Result result = Load(p_objConditions);
            p_dtDetails = new DataTable("NSFImportActivityDetails");
            foreach (string sColumn in new[] { "gcImportAcitvityDetailsKey", "gcPaymentBatchKey", "gcPaymentIdentifier", "gcAccountKey" })
            {
                p_dtDetails.Columns.Add(sColumn, typeof(int));
            }
            p_dtDetails.Columns.Add("gcAmount", typeof(double));
            p_dtDetails.Columns.Add("gcDateOfTransaction", typeof(DateTime));
            p_dtDetails.Columns.Add("gcReviewDate", typeof(DateTime));
            foreach (string sColumn in new[] { "gcPaymentBatchIdentifier", "gcPaymentTrace", "gcAccountIdentifier", "gcComment", "gcIsCashering", "gcCheckNumner",
                "gcNSFCreated", "gcPaymentReversed", "gcIsReviewed", "gcReturnCode", "gcException", "gcEmployee", "gcPaymentType", "gcPaymentWriter",
                "gcRerun", "gcExceptionDescription", "gcIsResolved", "gcDataRow" })
            {
                p_dtDetails.Columns.Add(sColumn, typeof(string));
            }
            // The detail key is the primary key, so two items with the same key make Rows.Add
            // throw a ConstraintException.
            p_dtDetails.PrimaryKey = new[] { p_dtDetails.Columns["gcImportAcitvityDetailsKey"] };
            foreach (NSFImportActivityDetails d in Items)
            {
                // Values follow the column order above: four ints (gcAccountKey always 0), the
                // amount, and two dates where NullDefault.DateTimeDefault becomes DBNull, then 18
                // strings. Booleans become "Y" or "N", NoException and payment type None become
                // DBNull, and gcPaymentWriter is always blank. PaymentBatch, Employee and
                // NSFImportActivity must be set on every item.
                p_dtDetails.Rows.Add(d.NSFImportActivityDetailsKey, d.PaymentBatch.BatchKey, d.PaymentIdentifier, 0, d.Amount,
                    d.TransactionDate == NullDefault.DateTimeDefault ? (object)DBNull.Value : d.TransactionDate,
                    d.ReviewDate == NullDefault.DateTimeDefault ? (object)DBNull.Value : d.ReviewDate,
                    d.PaymentBatch.Number, d.TraceNumber, d.AccountIdentifier, d.Notes, Flag(d.IsCasheringBased), d.CheckNumber,
                    Flag(d.IsNSFCreated), Flag(d.IsReversed), Flag(d.IsReviewed), d.ReturnReasonCode,
                    d.NSFProcessException == NSFProcessException.NoException ? (object)DBNull.Value : d.NSFProcessException.ToString(),
                    d.Employee.EmployeeID, d.NSFImportActivity.PaymentType == NSFPaymentType.None ? (object)DBNull.Value : d.NSFImportActivity.PaymentType.ToString(),
                    "", Flag(d.IsRerun), d.ExceptionDescription, Flag(d.IsResolved), d.DataRow);
            }
            // Marks every row Unchanged, so the table starts with no pending edits.
            p_dtDetails.AcceptChanges();
            return result;
        }

        static string Flag(bool p_bValue) { return p_bValue ? "Y" : "N"; }
    }
}
