/*
 * Tests the payment reversal reasons. It covers adding and editing reasons on the return reason
 * screen, and the lookup's effective-date filter and delete rules. It also checks that only one
 * NSF reason holds the default flag. The base is ShellTest rather than ImportTest, so each test
 * seeds its own reasons.
 */
using Xunit;

namespace Welririx.Billing.Tests
{
    public class ReturnReasonTest : ShellTest
    {
        [Fact]
        public void AddsReasonsAndRefusesDuplicateCode()
        {
            // R01, the first NSF reason added here, is stored with the default flag although the
            // test never sets it.
            Run("open NSFReturnReasonLookupApplet", "fire AddButton", "set ebCode R01", "set ebDescription Insufficient funds", "fire btnSave");
            Run("fire AddButton", "set cbNSFType false", "set ebCode REV1", "fire btnSave");
            // The duplicate code is refused with a message beside the field, and the stored
            // description stays unchanged.
            string shown = Run("fire AddButton", "set ebCode R01", "set ebDescription other", "fire btnSave", "show");
            Assert.Contains("ebCode = \"R01\"  ! This code already exists.", shown);
            Assert.Equal("Insufficient funds", Sql("SELECT DESCRIPTION FROM BILLING.PAYMENTREVERSALREASON WHERE CODE = 'R01'"));
            Assert.Equal("Y", Sql("SELECT NSFDEFAULTFLAG FROM BILLING.PAYMENTREVERSALREASON WHERE CODE = 'R01'"));
            Assert.Equal("N", Sql("SELECT NSFTYPEFLAG FROM BILLING.PAYMENTREVERSALREASON WHERE CODE = 'REV1'"));
        }

        [Fact]
        public void UpdateLocksCodeAndNSFTypeSwitchClearsNSFFields()
        {
            Sql("INSERT INTO BILLING.PAYMENTREVERSALREASON (CODE, DESCRIPTION, NSFTYPEFLAG, OVERRIDENSFFEEFLAG, NSFEXCEPTIONFLAG, CREDITRATINGPOINTSCODEKEY) VALUES ('R05', 'x', 'Y', 'Y', 'Y', 'C1')");
            // Opening an existing reason disables its code field, so edits cannot change the key.
            string shown = Run("open NSFReturnReasonLookupApplet", "fire gdReturnReasonCode gcCode R05", "show");
            Assert.Contains("ebCode = \"R05\" (disabled)", shown);
            // Turning off NSF type disables and clears the NSF-only fields. Saving then stores N
            // in all three flags.
            shown = Run("set cbNSFType false", "show");
            Assert.Contains("[ ] cbNSFFee Override NSF fee (disabled)", shown);
            Assert.Contains("ebCredit = \"\"", shown);
            Run("fire btnSave");
            Assert.Equal("NNN", Sql("SELECT NSFTYPEFLAG || OVERRIDENSFFEEFLAG || NSFEXCEPTIONFLAG FROM BILLING.PAYMENTREVERSALREASON WHERE CODE = 'R05'"));
        }

        [Fact]
        public void LookupListsEffectiveReasonsDeletesAndPicksAsChild()
        {
            Sql("INSERT INTO BILLING.PAYMENTREVERSALREASON (CODE, NSFTYPEFLAG, NSFDEFAULTFLAG) VALUES ('R01', 'Y', 'Y'), ('R02', 'Y', 'N'), ('R03', 'Y', 'N'), ('REV1', 'N', 'N')");
            Sql("INSERT INTO BILLING.PAYMENTREVERSALREASON (CODE, NSFTYPEFLAG, EXPIREDATE) VALUES ('OLD', 'Y', now() - interval '2 days')");
            Sql("INSERT INTO BILLING.PAYMENTREVERSALREASON (CODE, NSFTYPEFLAG, EFFECTIVEDATE) VALUES ('NEW', 'Y', now() + interval '2 days')");
            Sql("INSERT INTO BILLING.NSFIMPORTACTIVITYDETAILS (RETURNREASONCODE) VALUES ('R03')");
            // The unfiltered list includes the expired and the not-yet-effective reasons.
            Assert.Contains("(6 rows)", Run("open NSFReturnReasonLookupApplet", "show"));
            // Effective-only leaves out OLD, which has expired, and NEW, which is not yet
            // effective.
            string shown = Run("set SearchCheck_ckEffectiveOnly true", "fire SearchButton", "show");
            Assert.Contains("(4 rows)", shown);
            Assert.DoesNotContain("OLD", shown);

            // The default reason and a reason used by an import detail cannot be deleted, but
            // unused R02 can be.
            Assert.Contains("cannot be deleted", Run("delete gdReturnReasonCode R01"));
            Assert.Contains("in use", Run("delete gdReturnReasonCode R03"));
            Run("delete gdReturnReasonCode R02");
            Assert.Equal(5L, Sql("SELECT COUNT(*) FROM BILLING.PAYMENTREVERSALREASON"));

            Desktop.Applets.Clear();
            // The opening arguments pre-fill the code search and narrow the list.
            shown = Run("open NSFReturnReasonLookupApplet R0 true", "show");
            Assert.Contains("SearchEdit_ebCode = \"R0\"", shown);
            Assert.Contains("(4 rows)", shown);
            Assert.DoesNotContain("REV1", shown);
        }

        [Fact]
        public void NewDefaultTakesTheFlagFromTheOldOne()
        {
            PaymentReversalReason first = new PaymentReversalReason { Code = "R01", IsNSFType = true, IsNSFDefault = true };
            Assert.True(first.AddOrUpdateNSFCode().IsSuccess);
            PaymentReversalReason second = new PaymentReversalReason { Code = "R09", IsNSFType = true, IsNSFDefault = true };
            Assert.True(second.AddOrUpdateNSFCode().IsSuccess);
            // REV is not an NSF type, so it takes no default flag. R09, added after R01, ends as
            // the only default.
            PaymentReversalReason reversal = new PaymentReversalReason { Code = "REV", IsNSFDefault = true };
            Assert.True(reversal.AddOrUpdateNSFCode().IsSuccess);
            Assert.Equal("R09", Sql("SELECT STRING_AGG(CODE, ',') FROM BILLING.PAYMENTREVERSALREASON WHERE NSFDEFAULTFLAG = 'Y'"));
        }
    }
}
