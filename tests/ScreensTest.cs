/*
 * Opens each NSF applet through the shell and prints its screen, checking that the printout has no
 * "RESULT" text and names a control expected on that screen.
 */
using Xunit;

namespace Welririx.Billing.Tests
{
    public class ScreensTest : ShellTest
    {
        [Theory]
        [InlineData("open NSFImportSetupApplet", "ddNSFImportTemplate")]
        [InlineData("open NSFCreateImportApplet", "btnImportFile")]
        [InlineData("open NSFImportLookupApplet", "ebFileName")]
        [InlineData("open NSFImportUpdateActivityDetailCommentsApplet 1", "htcComments")]
        [InlineData("open NSFReturnReasonCodeSetupApplet \"\" NSF", "cbNSFType")]
        [InlineData("open NSFReturnReasonLookupApplet", "gdReturnReasonCode")]
        [InlineData("open NSFImportToDoListApplet", "grdNSFImportAcitvity")]
        public void OpensEveryScreenWithItsControls(string open, string control)
        {
            // Both lines run in order on this test's desktop, and only the text they print comes
            // back, so earlier output is never checked.
            string output = Run(open, "show");
            Assert.DoesNotContain("RESULT", output);
            Assert.Contains(control, output);
        }
    }
}
