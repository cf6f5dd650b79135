/*
 * Imports one delimited NSF return file and records its outcome. ProcessNSFImportActivity gets the
 * field separator from TemplateDelimiter, splits each non-blank line into trimmed fields, and
 * reads the first record starting with "H" as the header and every "D" record as a returned
 * payment. The activity is saved with Add before any detail is saved, because each
 * NSFImportActivityDetails refers back to it. Resolve can then call EnsurePaymentBatch, which
 * numbers the batch from NSFImportActivityKey and updates the activity again. Results are
 * accumulated with +=, and the detail loop stops at the first failed step.
 * NSFImportActivityCollection loads earlier runs by file name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
    /// <summary>
    /// One run of an NSF file: the file, the setup it ran with, and its outcome.
    /// </summary>
    public class NSFImportActivity : BusinessComponent, INSFImportActivity
    {
        public int NSFImportActivityKey { get; set; }
        public string NSFFileName { get; set; }
        public string NSFFilePath { get; set; }
        /// <summary>
        /// Template id looked up in the template list; TemplateDelimiter uses id 1 when this is 0
        /// or less.
        /// </summary>
        public int NSFTemplate { get; set; }
        /// <summary>
        /// When set, ResolveReturnCode adds an unknown return code as a new NSF reversal reason.
        /// </summary>
        public bool IsAddReturnCode { get; set; }
        /// <summary>
        /// When set and the code is neither known nor added, the default NSF reason's code replaces
        /// it.
        /// </summary>
        public bool IsUseDefault { get; set; }
        public NSFImportActivityStatus Status { get; set; }
        public NSFPaymentType PaymentType { get; set; }
        public string ExceptionDescription { get; set; }
        public DateTime ImportDate { get; set; }
        /// <summary>
        /// Set only when a header record exists; a header date that does not parse gives
        /// NullDefault.DateTimeDefault.
        /// </summary>
        public DateTime FileDate { get; set; }
        /// <summary>
        /// The batch this import reverses its payments in, made with the first reversal.
        /// </summary>
        public IPaymentBatch PaymentBatch { get; set; }

        /// <summary>
        /// Reads NSFFilePath + NSFFileName in the layout of template NSFTemplate, saves the activity
        /// and one detail per payment record, and resolves what it can. A missing header record or
        /// unresolved payments give a Warning; a file dated before the current setup fails with
        /// PriorToCurrentSetupDate.
        /// </summary>
        public Result ProcessNSFImportActivity(bool p_bIsRerun)
        {
            Result result = Result.Success;
            // Adds a backslash only when the path has no trailing separator, e.g. "C:\nsf" +
            // "r.txt" gives "C:\nsf\r.txt", while an empty path gives just the file name;
            // NSFFilePath must not be null.
            string sFile = NSFFilePath + (NSFFilePath.EndsWith("\\") || NSFFilePath.EndsWith("/") || NSFFilePath == "" ? "" : "\\") + NSFFileName;
            char cDelimiter;
            // The delimiter is found first, so a missing template list or template ends the run
            // before the file is checked and before Status is touched.
            result += TemplateDelimiter(out cDelimiter);
            if (!result.IsSuccess)
            {
                return result;
            }
            // Status is set but nothing is saved in this case.
            if (!File.Exists(sFile))
            {
                Status = NSFImportActivityStatus.FileNotFound;
                return new Result(this, ServerCodes.FILENOTFOUND, ResultSeverity.Error, "NSF file " + sFile + " not found.");
            }
            // Blank lines are dropped and each field is trimmed. A field that contains the
            // delimiter is split, because String.Split has no escaping.
            List<string[]> records = File.ReadAllLines(sFile).Where(l => l.Trim() != "").Select(l => l.Split(cDelimiter).Select(f => f.Trim()).ToArray()).ToList();
            // Only the first "H" record is read as the header; records starting with anything
            // other than "H" or "D" are ignored.
            string[] header = records.FirstOrDefault(r => r[0] == "H");
            // The import date, Status and ExceptionDescription are overwritten, so values left on
            // this object by an earlier run do not carry over.
            ImportDate = ServerApplication.GetDateNow();
            Status = NSFImportActivityStatus.Processed;
            ExceptionDescription = NullDefault.StringDefault;
            if (header == null)
            {
                Status = NSFImportActivityStatus.FileHeaderRecordMissing;
                ExceptionDescription = "The file has no header record.";
                // The result code is the status number itself, 4 here.
                result += new Result(this, (long)Status, ResultSeverity.Warning, ExceptionDescription);
            }
            else
            {
                // Header field 1 is the file date in yyyy-MM-dd. Field 2 is the payment type,
                // matched case-insensitively by name, so "electronicpayment" gives
                // ElectronicPayment. Enum.TryParse also accepts a number such as "2", and a
                // missing or unknown value gives None.
                FileDate = ParseDate(header.ElementAtOrDefault(1));
                NSFPaymentType ePaymentType;
                PaymentType = Enum.TryParse(header.ElementAtOrDefault(2), true, out ePaymentType) ? ePaymentType : NSFPaymentType.None;
                NSFImportSetupCollection objSetups = new NSFImportSetupCollection { CurrentUser = CurrentUser };
                result += objSetups.Load();
                // Only the first loaded setup is compared, and only by its date part: a file dated
                // the same day as the setup passes, whatever the time of saving. If Load fails,
                // the check is skipped, Add below still runs, and the detail loop stops at once.
                if (result.IsSuccess && objSetups.Count > 0 && FileDate < objSetups[0].SetupDate.Date)
                {
                    Status = NSFImportActivityStatus.PriorToCurrentSetupDate;
                    ExceptionDescription = string.Format("The file {0} is dated {1:yyyy-MM-dd}, before the current NSF import setup of {2:yyyy-MM-dd}.", NSFFileName, FileDate, objSetups[0].SetupDate);
                    // The rejected run is saved with its status before returning, and no detail is
                    // read.
                    result += Add();
                    return result + new Result(this, (long)NSFImportActivityStatus.PriorToCurrentSetupDate, ResultSeverity.Error, ExceptionDescription);
                }
            }
            // Saved before any detail, since each detail points at this activity.
            result += Add();
            int iUnresolved = 0, iPayments = 0;
            // Detail fields by position: 1 account, 2 trace number, 3 amount, 4 transaction date,
            // 5 return reason code, 6 check number. Any missing field gives "" or the converter's
            // or ParseDate's default.
            foreach (string[] record in records.Where(r => r[0] == "D"))
            {
                // After the first failed step no further record is read, so the counts below cover
                // only the records processed.
                if (!result.IsSuccess)
                {
                    break;
                }
                NSFImportActivityDetails objDetails = new NSFImportActivityDetails { CurrentUser = CurrentUser, NSFImportActivity = this };
                // The record is stored joined again with the same delimiter after trimming, not as
                // the raw line.
                objDetails.DataRow = string.Join(cDelimiter.ToString(), record);
                objDetails.AccountIdentifier = record.ElementAtOrDefault(1) ?? "";
                objDetails.TraceNumber = record.ElementAtOrDefault(2) ?? "";
                objDetails.Amount = Converter.CastToDouble(record.ElementAtOrDefault(3));
                objDetails.TransactionDate = ParseDate(record.ElementAtOrDefault(4));
                objDetails.ReturnReasonCode = record.ElementAtOrDefault(5) ?? "";
                objDetails.CheckNumber = record.ElementAtOrDefault(6) ?? "";
                // Every detail of an electronic-payment file is marked automatic; other payment
                // types leave IsAuto false.
                objDetails.IsAuto = PaymentType == NSFPaymentType.ElectronicPayment;
                // Without a header, details are saved with the header exception and never
                // resolved, so each one counts as unresolved.
                if (header == null)
                {
                    objDetails.NSFProcessException = NSFProcessException.FileHeaderRecordMissing;
                    objDetails.ExceptionDescription = ExceptionDescription;
                    result += objDetails.Add();
                }
                else
                {
                    result += objDetails.Add();
                    // Resolve runs only after a successful save, because it ends by updating this
                    // detail.
                    if (result.IsSuccess)
                    {
                        result += objDetails.Resolve(this);
                    }
                }
                iPayments++;
                if (!objDetails.IsResolved)
                {
                    iUnresolved++;
                }
            }
            // ProcessedWithExceptions replaces only Processed, so FileHeaderRecordMissing is kept.
            // The activity is updated because it was saved before the counts were known. For
            // example, 3 "D" records with 1 unresolved give the warning "1 of 3 payments in ...
            // could not be resolved."
            if (result.IsSuccess && iUnresolved > 0)
            {
                if (Status == NSFImportActivityStatus.Processed)
                {
                    Status = NSFImportActivityStatus.ProcessedWithExceptions;
                }
                result += Update();
                result += new Result(this, (long)Status, ResultSeverity.Warning, string.Format("{0} of {1} payments in {2} could not be resolved.", iUnresolved, iPayments, NSFFileName));
            }
            return result;
        }

        /// <summary>
        /// The batch of this import, made (and saved with the activity) when first needed.
        /// </summary>
        internal Result EnsurePaymentBatch()
        {
            // A batch key above 1 counts as an existing batch, which is loaded by key while its
            // Number still holds NullDefault.StringDefault; PaymentBatch must not be null.
            if (PaymentBatch.BatchKey > 1)
            {
                return PaymentBatch.Number == NullDefault.StringDefault ? PaymentBatch.LoadByKey() : Result.Success;
            }
            // A new batch is numbered "NSF" plus the activity key (key 57 gives "NSF57") and dated
            // today. The activity is updated only after the batch was added.
            PaymentBatch.Number = "NSF" + NSFImportActivityKey;
            PaymentBatch.BatchDate = ServerApplication.GetDateToday();
            Result result = PaymentBatch.Add();
            if (result.IsSuccess)
            {
                result += Update();
            }
            return result;
        }

        /// <summary>
        /// Looks up the template row whose id is NSFTemplate (or 1 when NSFTemplate is 0 or less)
        /// and returns the first character of its delimiter column. The comma default remains only
        /// when loading the list fails, and that failure is returned.
        /// </summary>
        Result TemplateDelimiter(out char p_cDelimiter)
        {
            p_cDelimiter = ',';
            DataTable dtTemplates = new DataTable();
            Result result = NSFImportSetup.LoadTemplates(ref dtTemplates);
            if (result.IsSuccess)
            {
                DataRow[] drTemplate = dtTemplates.Select("id = '" + (NSFTemplate > 0 ? NSFTemplate : 1) + "'");
                if (drTemplate.Length == 0)
                {
                    return new Result(this, ServerCodes.FILENOTFOUND, ResultSeverity.Error, "NSF template " + NSFTemplate + " is not in the template list.");
                }
                p_cDelimiter = Converter.CastToString(drTemplate[0]["delimiter"])[0];
            }
            return result;
        }

        /// <summary>
        /// Accepts only the exact yyyy-MM-dd form; null, other formats or invalid dates give
        /// NullDefault.DateTimeDefault instead of throwing.
        /// </summary>
        static DateTime ParseDate(string p_sDate)
        {
            DateTime dt;
            return DateTime.TryParseExact(p_sDate ?? "", "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? dt : NullDefault.DateTimeDefault;
        }
    }

    public class NSFImportActivityCollection : BusinessCollection<NSFImportActivity>, INSFImportActivityCollection
    {
        /// <summary>
        /// Lets callers that hold the interface read items as INSFImportActivity.
        /// </summary>
        INSFImportActivity INSFImportActivityCollection.this[int p_iIndex] { get { return this[p_iIndex]; } }

        /// <summary>
        /// Loads the earlier imports of a file.
        /// </summary>
        public Result LoadPriorImports(string p_sFileName)
        {
            // Matches the file name exactly. Runs rejected for their date are included, since they
            // are saved, while runs that found no file are not.
            DBOperativeCollection objConditions = new DBOperativeCollection();
            objConditions.Add(new IDOperativeByCommonID("Billing", "NSFImportActivity.NSFFileName", ComparisonOperator.Equal, p_sFileName));
            return Load(objConditions);
        }
    }
}
