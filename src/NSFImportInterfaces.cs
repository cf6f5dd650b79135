/*
 * Declares the codes an NSF import records, plus the interfaces through which other code reaches
 * the setup, the import activity, its details and payment reversal reasons. NSFImportActivity
 * passes (long)Status as the code of its warnings and errors, so renumbering a status changes the
 * code callers receive. Status and detail exception values share some names but not numbers:
 * FileHeaderRecordMissing is 4 as a status and 5 as an exception.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.Billing
{
    /// <summary>
    /// Status of an NSF import activity.
    /// </summary>
    public enum NSFImportActivityStatus
    {
        /// <summary>
        /// Default value; ProcessNSFImportActivity never sets it.
        /// </summary>
        None = 0,
        /// <summary>
        /// Set at the start of every run that finds its file, and kept when every detail resolves.
        /// </summary>
        Processed = 1,
        /// <summary>
        /// Reached only from Processed, when at least one detail stays unresolved.
        /// </summary>
        ProcessedWithExceptions = 2,
        /// <summary>
        /// The run stops before any detail is read, but the activity is saved.
        /// </summary>
        PriorToCurrentSetupDate = 3,
        /// <summary>
        /// Details are still saved, unresolved and with their own header exception; the unresolved
        /// count does not replace this status.
        /// </summary>
        FileHeaderRecordMissing = 4,
        /// <summary>
        /// Set on the object only; the activity is not saved in this case.
        /// </summary>
        FileNotFound = 5,
    }

    /// <summary>
    /// Why a returned payment could not be resolved.
    /// </summary>
    public enum NSFProcessException
    {
        /// <summary>
        /// ResolveReturnCode resets a detail to this at the start of each Resolve, and the
        /// exception description is then empty.
        /// </summary>
        NoException = 0,
        /// <summary>
        /// Also recorded when the account or payment query failed with something other than no
        /// data.
        /// </summary>
        PaymentNotFound = 1,
        AccountNotFound = 2,
        ReturnCodeNotFound = 3,
        /// <summary>
        /// The activity's payment batch could not be made; the description carries the batch's own
        /// message.
        /// </summary>
        Batch = 4,
        /// <summary>
        /// Set by the importer, never by Resolve.
        /// </summary>
        FileHeaderRecordMissing = 5,
        InvalidRecord = 6,
    }

    /// <summary>
    /// Kind of the returned payments of an import, from the file's header record.
    /// </summary>
    public enum NSFPaymentType
    {
        /// <summary>
        /// Header payment type missing or not parseable; the detail grid shows DBNull for it.
        /// </summary>
        None = 0,
        CheckPayment = 1,
        /// <summary>
        /// Marks every detail of the file IsAuto.
        /// </summary>
        ElectronicPayment = 2,
    }

    public interface INSFImportSetup
    {
        int NSFImportSetupKey { get; set; }
        string NSFFilePath { get; set; }
        int Template { get; set; }
        bool IsAddReturnCode { get; set; }
        bool IsUseDefault { get; set; }
        DateTime SetupDate { get; set; }
        bool IsLoaded { get; }
        Result Load();
        Result Add();
        Result Update();
        Result CopyFrom(object p_objSource);
        /// <summary>
        /// NSFImportSetup answers this with its static LoadTemplates, which the importer also uses
        /// for the delimiter.
        /// </summary>
        Result LoadNSFImportTemplateList(ref DataTable p_dtTemplateList);
    }

    public interface INSFImportSetupCollection : IEnumerable
    {
        int Count { get; }
        INSFImportSetup this[int p_iIndex] { get; }
        Result Load();
    }

    public interface INSFImportActivity
    {
        int NSFImportActivityKey { get; set; }
        string NSFFileName { get; set; }
        string NSFFilePath { get; set; }
        int NSFTemplate { get; set; }
        bool IsAddReturnCode { get; set; }
        bool IsUseDefault { get; set; }
        NSFImportActivityStatus Status { get; set; }
        NSFPaymentType PaymentType { get; set; }
        string ExceptionDescription { get; set; }
        DateTime ImportDate { get; set; }
        bool IsLoaded { get; }
        Result LoadByKey();
        Result CopyFrom(object p_objSource);
        Result ProcessNSFImportActivity(bool p_bIsRerun);
    }

    public interface INSFImportActivityCollection : IEnumerable
    {
        int Count { get; }
        INSFImportActivity this[int p_iIndex] { get; }
        Result LoadPriorImports(string p_sFileName);
    }

    public interface INSFImportActivityDetails
    {
        int NSFImportActivityDetailsKey { get; set; }
        INSFImportActivity NSFImportActivity { get; set; }
        IPaymentBatch PaymentBatch { get; set; }
        int PaymentIdentifier { get; set; }
        double Amount { get; set; }
        string AccountIdentifier { get; set; }
        DateTime TransactionDate { get; set; }
        string Notes { get; set; }
        bool IsCasheringBased { get; set; }
        string CheckNumber { get; set; }
        bool IsNSFCreated { get; set; }
        bool IsReversed { get; set; }
        DateTime ReviewDate { get; set; }
        bool IsReviewed { get; set; }
        bool IsResolved { get; set; }
        bool IsRerun { get; set; }
        bool IsAuto { get; set; }
        string ReturnReasonCode { get; set; }
        NSFProcessException NSFProcessException { get; set; }
        string ExceptionDescription { get; set; }
        IEmployee Employee { get; set; }
        string DataRow { get; set; }
        Result Clear();
        Result LoadByKey();
        Result Update();
        /// <summary>
        /// Resolves again only when not yet resolved, and saves the detail with IsRerun set in
        /// every case.
        /// </summary>
        Result RerunNSFPayment();
    }

    public interface INSFImportActivityDetailsCollection : IEnumerable
    {
        /// <summary>
        /// A key, not an object: the import whose details Load fetches.
        /// </summary>
        int NSFImportActivity { get; set; }
        int Count { get; }
        Result Load();
        Result LoadImportActivityDetails(ref DataTable p_dtDetails, DBOperativeCollection p_objConditions);
        Result LoadImportActivityDetails(ref DataTable p_dtDetails, DBOperativeCollection p_objConditions, SortOrder p_eSortOrder);
    }

    public interface IPaymentReversalReason
    {
        string Code { get; set; }
        string Description { get; set; }
        bool IsNSFType { get; set; }
        bool IsNSFDefault { get; set; }
        bool IsOverrideNSFFee { get; set; }
        bool IsNSFException { get; set; }
        ICreditRatingCode CreditRatingPointsCode { get; set; }
        /// <summary>
        /// ARGB value that ReturnReasonCodeBackgroundColor turns into a Color with Color.FromArgb.
        /// </summary>
        int BackColor { get; set; }
        int TextColor { get; set; }
        Color ReturnReasonCodeBackgroundColor { get; }
        Color ReturnReasonCodeTextColor { get; }
        DateTime EffectiveDate { get; set; }
        DateTime ExpireDate { get; set; }
        bool IsLoaded { get; }
        Result Clear();
        Result LoadByKey();
        Result Delete();
        /// <summary>
        /// Adds or updates by code; a reason that becomes the NSF default takes the flag from the
        /// previous default.
        /// </summary>
        Result AddOrUpdateNSFCode();
        /// <summary>
        /// Leaves IsLoaded false when no reason is marked as the default.
        /// </summary>
        Result LoadDefaultNSFReturnReasonCode();
    }
}
