/*
 * Runs the import directly through NSFImportActivity, without the screens. Tests check the
 * returned Result, the activity status and the stored detail rows. Process builds an activity for
 * a file in the data folder, runs it, and keeps the Result in LastResult.
 */
using Welririx.Core;
using Xunit;

namespace Welririx.Billing.Tests
{
    public class ProcessingTest : ImportTest
    {
        NSFImportActivity Process(string file, bool addReturnCode = false, bool useDefault = false)
        {
            // IsAddReturnCode and IsUseDefault choose what happens to a reason code that is not on
            // file.
            NSFImportActivity activity = new NSFImportActivity { NSFFilePath = Folder, NSFFileName = file, NSFTemplate = 1, IsAddReturnCode = addReturnCode, IsUseDefault = useDefault };
            LastResult = activity.ProcessNSFImportActivity(false);
            return activity;
        }

        Result LastResult;

        [Theory]
        [InlineData(false, false, "R77", NSFProcessException.ReturnCodeNotFound)]
        [InlineData(true, false, "R77", NSFProcessException.NoException)]
        [InlineData(false, true, "R01", NSFProcessException.NoException)]
        public void UnknownReturnCodeIsAddedReplacedByDefaultOrLeftUnresolved(bool add, bool useDefault, string code, NSFProcessException exception)
        {
            // Each case imports one payment with the unknown code R77. Adding creates the reason
            // and keeps R77, using the default swaps in R01, and neither leaves
            // ReturnCodeNotFound.
            Process(WriteFile("r77.txt", "H,2026-12-10,CheckPayment;D,1001,T1,100.00,2026-12-01,R77,501"), add, useDefault);
            Assert.Equal(code, Sql("SELECT RETURNREASONCODE FROM BILLING.NSFIMPORTACTIVITYDETAILS WHERE NSFIMPORTACTIVITYDETAILSKEY = 2"));
            Assert.Equal((int)exception, Sql("SELECT NSFPROCESSEXCEPTION FROM BILLING.NSFIMPORTACTIVITYDETAILS WHERE NSFIMPORTACTIVITYDETAILSKEY = 2"));
            Assert.Equal(add ? 1L : 0L, Sql("SELECT COUNT(*) FROM BILLING.PAYMENTREVERSALREASON WHERE CODE = 'R77'"));
        }

        [Fact]
        public void FileWithoutHeaderKeepsEveryPaymentUnresolved()
        {
            // Without a header the run only warns, every detail gets the header exception, and T1
            // stays unreversed.
            NSFImportActivity activity = Process(WriteFile("nohead.txt", "D,1001,T1,100.00,2026-12-01,R01,501"));
            Assert.Equal(ResultSeverity.Warning, LastResult.Severity);
            Assert.Equal("The file has no header record.", LastResult.Description);
            Assert.Equal(NSFImportActivityStatus.FileHeaderRecordMissing, activity.Status);
            Assert.Equal((int)NSFProcessException.FileHeaderRecordMissing, Sql("SELECT NSFPROCESSEXCEPTION FROM BILLING.NSFIMPORTACTIVITYDETAILS WHERE NSFIMPORTACTIVITYDETAILSKEY = 2"));
            Assert.Equal("N", Sql("SELECT REVERSEDFLAG FROM BILLING.PAYMENT WHERE TRACENUMBER = 'T1'"));
        }

        [Fact]
        public void PaymentMatchesOnlyItsOwnAccountAndOnlyOnce()
        {
            // T1 belongs to 1001, so the 1002 line misses and the first 1001 line matches. The
            // repeat finds T1 already used, giving NYN.
            Process(WriteFile("twice.txt", "H,2026-12-10,CheckPayment;D,1002,T1,100.00,2026-12-01,R01,501;D,1001,T1,100.00,2026-12-01,R01,501;D,1001,T1,100.00,2026-12-01,R01,501"));
            Assert.Equal("NYN", Sql("SELECT STRING_AGG(RESOLVEDFLAG, '' ORDER BY NSFIMPORTACTIVITYDETAILSKEY) FROM BILLING.NSFIMPORTACTIVITYDETAILS WHERE NSFIMPORTACTIVITYDETAILSKEY > 1"));
        }

        [Fact]
        public void FileDatedBeforeSetupFailsWithItsStatus()
        {
            // A header dated before the setup date fails the whole run and sets the matching
            // status.
            NSFImportActivity activity = Process(WriteFile("old.txt", "H,2026-11-30,CheckPayment;D,1001,T1,100.00,2026-12-01,R01,501"));
            Assert.True(LastResult.HasFailed);
            Assert.Equal(NSFImportActivityStatus.PriorToCurrentSetupDate, activity.Status);
        }
    }
}
