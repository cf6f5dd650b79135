/*
 * Integration tests for the NSF return import screen. The abstract base seeds accounts, payments,
 * reason codes and an import setup, and writes input files into the data folder. Tests drive the
 * screen with shell commands through Run and assert on the printed output. They also read activity
 * and detail rows back by generated key, and those keys depend on the order in which rows were
 * seeded and imports were run.
 */
using System;
using System.IO;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>
    /// Accounts 1001-1003 with payments T1 (1001) and T2 (1002), reasons R01 (default, red) and R02,
    /// and a setup on tests/data dated 2026-12-01.
    /// </summary>
    public abstract class ImportTest : ShellTest
    {
        /// <summary>
        /// Input files sit in a data folder beside the test binaries. The setup row points at this
        /// folder, so files written here are the ones the import screen lists and reads.
        /// </summary>
        protected static readonly string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        protected ImportTest()
        {
            // Payments below refer to accounts and the employee by key, so these inserts must run
            // in this order for keys 2, 3 and 4 to line up with accounts 1001, 1002 and 1003.
            Sql("INSERT INTO BILLING.ACCOUNT (NUMBER, NAME) VALUES ('1001', 'Ann Lee'), ('1002', 'Bob Ray'), ('1003', 'Cy Fox')");
            Sql("INSERT INTO BILLING.EMPLOYEE (EMPLOYEEID) VALUES ('E7')");
            // Account keys 2 and 3 are accounts 1001 and 1002. A trace number matches only on its
            // own account, so T1 resolves only for 1001.
            Sql("INSERT INTO BILLING.PAYMENT (ACCOUNTKEY, TRACENUMBER, AMOUNT, EMPLOYEEKEY) VALUES (2, 'T1', 100, 2), (3, 'T2', 50, 2)");
            // R01 holds the default flag that the import can substitute for an unknown code. Its
            // stored colours are what the tab test expects to see on R01 rows.
            Sql("INSERT INTO BILLING.PAYMENTREVERSALREASON (CODE, NSFTYPEFLAG, NSFDEFAULTFLAG, BACKCOLOR, TEXTCOLOR) VALUES ('R01', 'Y', 'Y', -65536, -1), ('R02', 'Y', 'N', -1, 1)");
            // The path is stored with a trailing backslash, and the lookup's Clear is expected to
            // restore exactly this value. Files whose header predates SETUPDATE are refused.
            Sql("INSERT INTO BILLING.NSFIMPORTSETUP (NSFFILEPATH, TEMPLATE, SETUPDATE) VALUES (@p0, 1, '2026-12-01')", Folder + "\\");
        }

        protected static string WriteFile(string name, string text)
        {
            // Semicolons stand for line breaks, so "H,...;D,..." becomes a header line and a
            // detail line. A semicolon inside a field would be split as well.
            File.WriteAllText(Path.Combine(Folder, name), text.Replace(";", Environment.NewLine));
            // Returns the bare name, because the screens and Process resolve names against Folder.
            return name;
        }

        /// <summary>Runs returns.txt from the import screen; returns the output.</summary>
        protected string RunReturns(params string[] more)
        {
            // Types the name instead of using the file popup. Any extra commands run afterwards on
            // the same screen, and their output is appended to the import's output.
            Run("open NSFCreateImportApplet", "set ebFileName returns.txt");
            string output = Run("fire btnRUN");
            return output + Run(more);
        }
    }

    public class CreateImportTest : ImportTest
    {
        [Fact]
        public void ChooseAndRunMakesActivityWithDetailsAndWarns()
        {
            // Choosing through the popup also proves the selection is copied into ebFileName.
            string shown = Run("open NSFCreateImportApplet", "fire btnImportFile", "select gdFiles returns.txt", "fire btnSelect", "show");
            Assert.Contains("ebFileName = \"returns.txt\"", shown);
            // Of the four payments in returns.txt, two resolve. After the run the screen shows
            // activity 2 and disables Run.
            string output = Run("fire btnRUN", "show");
            Assert.Contains("MESSAGE Warning: 2 of 4 payments in returns.txt could not be resolved.", output);
            Assert.Contains("EditBox ebNSFActivity = \"2\" (disabled)", output);
            Assert.Contains("Button btnRUN \"Run\" (disabled)", output);
            Assert.Contains("Tab tabUnresolved", output);
            Assert.Equal(2L, Sql("SELECT COUNT(*) FROM BILLING.NSFIMPORTACTIVITYDETAILS WHERE RESOLVEDFLAG = 'Y' AND NSFIMPORTACTIVITYKEY = 2"));
            // The resolved payment is marked reversed and placed in a reversal batch, here NSF2,
            // matching the activity number shown.
            Assert.Equal("NSF2", Sql("SELECT B.NUMBER FROM BILLING.PAYMENT P JOIN BILLING.PAYMENTBATCH B ON B.BATCHKEY = P.REVERSALBATCHKEY WHERE P.TRACENUMBER = 'T1' AND P.REVERSEDFLAG = 'Y'"));
        }

        [Fact]
        public void RunWithoutFileOrWithOldFileLeavesPageUsable()
        {
            Assert.Contains("MESSAGE Error: Please choose an NSF file to import.", Run("open NSFCreateImportApplet", "fire btnRUN"));
            // The header is dated before the setup date, so this run must be refused.
            WriteFile("old.txt", "H,2026-11-01,CheckPayment;D,1001,T1,100.00,2026-12-01,R01,501");
            string output = Run("set ebFileName old.txt", "fire btnRUN");
            Assert.Contains("before the current NSF import setup", output);
            Assert.DoesNotContain("RESULT", output);
            // No detail rows above key 1 means neither refused run stored anything.
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM BILLING.NSFIMPORTACTIVITYDETAILS WHERE NSFIMPORTACTIVITYDETAILSKEY > 1"));
        }

        [Fact]
        public void TabsShowRowsCountsColoursAndSelection()
        {
            string shown = RunReturns("fire tabResolved", "fire tabUnresolved", "fire tabExceptions", "show");
            Assert.Contains("There are 2 Resolved Payments", shown);
            Assert.Contains("There are 2 Unresolved Payments", shown);
            Assert.Contains("Label lblReturnUnresolvedR99 \"1 R99\"", shown);
            Assert.Contains("Grid gdResolvedFileDetails (2 rows)", shown);
            Assert.Contains("Grid gdExceptionsFileDetails (0 rows)", shown);
            Assert.Contains("R01 {bg #FF0000 fg #FFFFFF}", shown);

            // Selecting all of R99 marks only its row, detail 5. Selecting all and then clearing
            // R99 leaves only detail 4 marked.
            shown = Run("fire lblReasonCodeSelectAll_R99_Unresolved", "show");
            Assert.Contains("  *  5 |", shown);
            Assert.DoesNotContain("  *  4 |", shown);
            shown = Run("fire lblTotalSelectAll_Unresolved", "fire lblReasonCodeClearAll_R99_Unresolved", "show");
            Assert.Contains("  *  4 |", shown);
            Assert.DoesNotContain("  *  5 |", shown);
            Assert.DoesNotContain("  *  ", Run("fire lblTotalClearAll_Unresolved", "show"));
        }

        [Fact]
        public void ReviewedRowsHideUntilShowReviewed()
        {
            // Marking detail 4 reviewed hides it from the grid and stamps today's review date. The
            // check box only changes whether reviewed rows are listed.
            string shown = RunReturns("fire tabUnresolved", "select gdUnresolvedFileDetails 4", "fire Unresolved_btReviewed", "show");
            Assert.Contains("Grid gdUnresolvedFileDetails (1 rows)", shown);
            Assert.Equal(DateTime.Today, Sql("SELECT REVIEWDATE FROM BILLING.NSFIMPORTACTIVITYDETAILS WHERE NSFIMPORTACTIVITYDETAILSKEY = 4 AND REVIEWEDFLAG = 'Y'"));
            Assert.Contains("Grid gdUnresolvedFileDetails (2 rows)", Run("set cbShowReviewed true", "show"));
            Assert.Contains("Grid gdUnresolvedFileDetails (1 rows)", Run("set cbShowReviewed false", "show"));
        }

        [Fact]
        public void RerunResolvesFoundPaymentAndCountsTheRest()
        {
            RunReturns();
            // Adds the payment that detail 4 refers to, on account 1003, so the rerun can resolve
            // it. Clearing the open screens forces a reopen by activity key.
            Sql("INSERT INTO BILLING.PAYMENT (ACCOUNTKEY, TRACENUMBER, AMOUNT) VALUES (4, 'T3', 75)");
            Desktop.Applets.Clear();
            string output = Run("open NSFCreateImportApplet 2", "fire tabUnresolved", "fire lblTotalSelectAll_Unresolved", "fire btnReRun", "fire tabResolved", "fire tabExceptions", "show");
            Assert.Contains("MESSAGE Warning: 1 payment(s) could not be resolved.", output);
            Assert.Contains("Grid gdResolvedFileDetails (3 rows)", output);
            Assert.Contains("| No Exception |", output);
            Assert.Contains("Grid gdUnresolvedFileDetails (1 rows)", output);
            Assert.Contains("| Return Code Not Found |", output);
            Assert.Contains("Grid gdExceptionsFileDetails (0 rows)", output);
            Assert.DoesNotContain("RESULT", output);
            // Detail 4 is now flagged both resolved and rerun. The other row stays unresolved with
            // Return Code Not Found.
            Assert.Equal("YY", Sql("SELECT RESOLVEDFLAG || RERUNFLAG FROM BILLING.NSFIMPORTACTIVITYDETAILS WHERE NSFIMPORTACTIVITYDETAILSKEY = 4"));
        }

        [Fact]
        public void CommentsAreSavedAndShownInTheRow()
        {
            string shown = RunReturns("fire tabUnresolved", "fire gdUnresolvedFileDetails gcComment 4", "show");
            Assert.Contains("HTMLComments htcComments = \"\"", shown);
            shown = Run("set htcComments Called the customer", "fire btnSave", "show");
            Assert.Contains("| Called the customer |", shown);
            Assert.Equal("Called the customer", Sql("SELECT NOTES FROM BILLING.NSFIMPORTACTIVITYDETAILS WHERE NSFIMPORTACTIVITYDETAILSKEY = 4"));
        }

        [Fact]
        public void AccountNumberOpensTheViewerOnThatAccount()
        {
            // The account cell of detail 4 opens the viewer on account 1003, showing the name
            // seeded for it.
            string shown = RunReturns("fire tabUnresolved", "fire gdUnresolvedFileDetails gcAccountIdentifier 4", "show");
            Assert.Contains("OPEN AccountInformationViewerApplet", shown);
            Assert.Contains("EditBox ebName = \"Cy Fox\"", shown);
        }

        [Fact]
        public void InitViewWithKeyOpensTheImportOnItsTabs()
        {
            RunReturns();
            Desktop.Applets.Clear();
            // Opening with an activity key shows the stored import in details mode, with uccTabPan
            // and Run hidden.
            string shown = Run("open NSFCreateImportApplet 2", "show");
            Assert.Contains("\"NSF Import Details\"", shown);
            Assert.Contains("uccTabPan (hidden)", shown);
            Assert.Contains("btnRUN (hidden)", shown);
            Assert.Contains("Grid gdResolvedFileDetails (2 rows)", shown);
        }
    }
}
