/*
 * Tests the import lookup screen and the to-do list. Each test first runs imports through
 * ImportTest so there are activities and details to find. The lookup searches whole imports by
 * file or activity number, or individual details by account, reason, employee, check number,
 * dates, amount, status and NSF type. The expected row counts come from the seeded payments and
 * the imported files.
 */
using Xunit;

namespace Welririx.Billing.Tests
{
    public class LookupTest : ImportTest
    {
        [Fact]
        public void ImportFileSearchShowsTabsAndTheActivityException()
        {
            // A file with only a detail line becomes activity 2 with a header exception. The
            // returns import that follows becomes activity 3.
            WriteFile("nohead.txt", "D,1001,T1,100.00,2026-12-01,R01,501");
            Run("open NSFCreateImportApplet", "set ebFileName nohead.txt", "fire btnRUN");
            RunReturns();
            Assert.Contains("Please choose an NSF file or enter an import activity.", Run("open NSFImportLookupApplet", "fire btnSearch"));

            string shown = Run("fire btnImportFile", "select gdFiles nohead.txt", "fire btnSelect", "fire btnSearch", "fire tabExceptions", "show");
            Assert.Contains("Grid gdExceptionsFileDetails (1 rows)", shown);
            // Clearing the file name and entering activity 3 searches that import instead. Its
            // exception box stays hidden because it had no exception.
            shown = Run("set ebFileName", "set ebNSFActivity 3", "fire btnSearch", "fire tabResolved", "show");
            Assert.Contains("Grid gdResolvedFileDetails (2 rows)", shown);
            Assert.Contains("ebException (hidden)", shown);
            Assert.Contains("EditBox ebException = \"The file has no header record.\"", Run("set ebNSFActivity 2", "fire btnSearch", "show"));
        }

        [Theory]
        [InlineData("", "Please enter at least one search criterion.")]
        [InlineData("set ebAccountNumber 1002;set ebEmployeeName E7", "Search by account or by employee, not both.")]
        public void IndividualSearchNeedsValidCriteria(string criteria, string message)
        {
            RunReturns("open NSFImportLookupApplet", "set rbSearchIndividualFile true");
            // The message may come from typing the criteria or from the search, so both outputs
            // are checked together.
            Assert.Contains(message, Run(criteria.Split(';')) + Run("fire btnSearch"));
        }

        [Theory]
        [InlineData("set ebAccountNumber 1002;set ddbStatus 3", "(2 rows)")]
        [InlineData("set ebAccountNumber 100;set ddbStatus 0", "(2 rows)")]
        [InlineData("set ebAccountNumber 100;set ddbStatus 1", "(2 rows)")]
        [InlineData("set ebReason R9;set ddbStatus 3", "(1 rows)")]
        [InlineData("set ebEmployeeName E7;set ddbStatus 3", "(2 rows)")]
        [InlineData("set ebCheckNumber 503;set ddbStatus 3", "(1 rows)")]
        [InlineData("set ebReceivedDateFrom 2026-12-02;set ebReceivedDateTo 2026-12-02;set ddbStatus 3", "(1 rows)")]
        [InlineData("set ebPayAmountFrom 50;set ebPayAmountTo 100;set ddbStatus 3", "(3 rows)")]
        [InlineData("set ebAccountNumber 100;set ddbStatus 3;set ddbNSFType 1", "(0 rows)")]
        [InlineData("set ebAccountNumber 100;set ddbStatus 3;set ddbNSFType 2", "(4 rows)")]
        public void IndividualSearchNarrowsByEachCriterion(string criteria, string rows)
        {
            // Each case sets one filter, a status and sometimes an NSF type. Partial values such
            // as account 100 or reason R9 still match rows, as the expected counts show.
            RunReturns("open NSFImportLookupApplet", "set rbSearchIndividualFile true");
            Run(criteria.Split(';'));
            Assert.Contains("Grid gdIndividualPaymentsDetails " + rows, Run("fire btnSearch", "show"));
        }

        [Fact]
        public void PopupsFillTheirFieldsAndClearEmptiesThem()
        {
            RunReturns("open NSFImportLookupApplet", "set rbSearchIndividualFile true", "set ebAccountNumber 100");
            // Each popup writes its chosen account or reason code back into its edit box.
            Run("fire btnAccountNumberPopup", "select gdAccounts 1003", "fire SearchSelectButton");
            Run("fire btnReasonPopup", "select gdReturnReasonCode R02", "fire SearchSelectButton");
            string shown = Run("show");
            Assert.Contains("EditBox ebAccountNumber = \"1003\"", shown);
            Assert.Contains("EditBox ebReason = \"R02\"", shown);
            shown = Run("fire btnClear", "show");
            Assert.Contains("EditBox ebAccountNumber = \"\"", shown);
            Assert.Contains("EditBox ebReason = \"\"", shown);
            // In import-file mode, Clear restores the setup path, trailing backslash included.
            Assert.Contains("EditBox ebFilePath = \"" + Folder + "\\\"", Run("set rbSearchImportFile true", "fire btnClear", "show"));
        }

        [Fact]
        public void ReviewRerunAndCommentsWorkFromTheIndividualGrid()
        {
            RunReturns("open NSFImportLookupApplet", "set rbSearchIndividualFile true", "set ebAccountNumber 100", "set ddbStatus 1", "fire btnSearch");
            // With T3 added, one of the two selected unresolved details resolves on rerun, leaving
            // one row in the grid.
            Sql("INSERT INTO BILLING.PAYMENT (ACCOUNTKEY, TRACENUMBER, AMOUNT) VALUES (4, 'T3', 75)");
            string output = Run("select gdIndividualPaymentsDetails 4 5", "fire btnReRun_IndividualPayments", "show");
            Assert.Contains("1 payment(s) could not be resolved.", output);
            Assert.Contains("Grid gdIndividualPaymentsDetails (1 rows)", output);
            Run("select gdIndividualPaymentsDetails 5", "fire btReviewed_IndividualPayments");
            Assert.Equal("Y", Sql("SELECT REVIEWEDFLAG FROM BILLING.NSFIMPORTACTIVITYDETAILS WHERE NSFIMPORTACTIVITYDETAILSKEY = 5"));
            // Searching with another status still lets the comment popup save to detail 5 and show
            // it in the row.
            Run("set ddbStatus 2", "fire btnSearch", "fire gdIndividualPaymentsDetails gcComment 5", "set htcComments checked", "fire btnSave");
            Assert.Contains("| checked |", Run("show"));
        }
    }

    /// <summary>
    /// The to-do list pages imports that still have pending details, five to a page.
    /// </summary>
    public class ToDoListTest : ImportTest
    {
        [Fact]
        public void ListsImportsWithPendingPaymentsReviewsAndOpensThem()
        {
            // This header is after the setup date and its only payment resolves, so activity 2 has
            // nothing pending and must not be listed.
            WriteFile("done.txt", "H,2026-12-10,CheckPayment;D,1001,T1,100.00,2026-12-01,R01,501");
            Run("open NSFCreateImportApplet", "set ebFileName done.txt", "fire btnRUN");
            // Six more imports make activities 3 to 8, one more than a page holds.
            for (int i = 0; i < 6; i++) RunReturns();
            Desktop.Applets.Clear();
            string shown = Run("open NSFImportToDoListApplet", "show");
            Assert.Contains("(5 rows, page 1 of 2)", shown);
            Assert.DoesNotContain("     2 | done.txt", shown);
            Assert.Contains("| 0 | 75 | 1003 |", shown);
            Assert.Contains("     8 | returns.txt", Run("page ToDoGrid 2", "show"));

            // Without a selection, both actions answer with a message instead of acting.
            Assert.Contains("Please select the imports to mark as reviewed.", Run("action Review"));
            Assert.Contains("Please select one import to open.", Run("action Open Import Details"));
            // Reviewing activity 3 marks every one of its details reviewed, so it leaves the list
            // and the rest fit on one page.
            shown = Run("select ToDoGrid 3", "action Review", "show");
            Assert.Contains("(5 rows, page 1 of 1)", shown);
            Assert.DoesNotContain("     3 | returns.txt", shown);
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM BILLING.NSFIMPORTACTIVITYDETAILS WHERE NSFIMPORTACTIVITYKEY = 3 AND REVIEWEDFLAG = 'N'"));

            // An import opened from the list comes up in details mode, and activity 4's resolved
            // grid is empty.
            shown = Run("page ToDoGrid 1", "select ToDoGrid 4", "action Open Import Details", "fire tabResolved", "show");
            Assert.Contains("OPEN NSFCreateImportApplet \"NSF Import Details\"", shown);
            Assert.Contains("Grid gdResolvedFileDetails (0 rows)", shown);
        }
    }
}
