/*
 * Drives the NSF import setup applet with shell commands and checks what it shows and what it
 * writes to BILLING.NSFIMPORTSETUP: the default template, picking a subfolder, saving, reopening
 * and saving again, an empty path, and the error when the template list file is missing.
 */
using System.IO;
using Xunit;

namespace Welririx.Billing.Tests
{
    public class SetupTest : ShellTest
    {
        [Fact]
        public void SetupSavesFolderTemplateAndOptionsThenUpdates()
        {
            string folder = Path.Combine(Path.GetTempPath(), "nsfsetup");
            Directory.CreateDirectory(Path.Combine(folder, "returns"));
            string shown = Run("open NSFImportSetupApplet", "show");
            Assert.Contains("ddNSFImportTemplate = \"1\"", shown);

            // Browsing from the temp folder and selecting its "returns" subfolder fills the path
            // field, which then shows that subfolder with a trailing backslash.
            shown = Run("set ebImportFilePath " + folder, "fire btnBrowse", "select gdFolders " + Path.Combine(folder, "returns"), "fire btnSelect", "show");
            Assert.Contains("ebImportFilePath = \"" + Path.Combine(folder, "returns") + "\\\"", shown);
            Run("set ddNSFImportTemplate 2", "set cbUseDefault true", "fire btnSave");
            // No active applet after btnSave means the save closed the screen.
            Assert.Null(Desktop.Active);

            shown = Run("open NSFImportSetupApplet", "show");
            Assert.Contains("ddNSFImportTemplate = \"2\"", shown);
            Assert.Contains("[x] cbUseDefault", shown);
            Run("set ebImportFilePath " + folder, "fire btnSave");
            // One row above key 1 after two saves shows the second save updated that row; COUNT(*)
            // in PostgreSQL returns bigint, hence 1L.
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM BILLING.NSFIMPORTSETUP WHERE NSFIMPORTSETUPKEY > 1"));
            Assert.Equal(folder + "\\", Sql("SELECT NSFFILEPATH FROM BILLING.NSFIMPORTSETUP WHERE NSFIMPORTSETUPKEY > 1"));
        }

        [Fact]
        public void EmptyPathStaysEmpty()
        {
            Run("open NSFImportSetupApplet", "set ebImportFilePath", "fire btnSave");
            // An empty path is saved as empty text, not as a lone backslash.
            Assert.Equal("", Sql("SELECT NSFFILEPATH FROM BILLING.NSFIMPORTSETUP WHERE NSFIMPORTSETUPKEY > 1"));
        }

        [Fact]
        public void MissingTemplateListGivesFileNotFound()
        {
            string list = Path.Combine(Core.ServerApplication.ViewsPath, NSFImportSetup.TemplateListFile);
            // The finally block moves the file back even when the assertion fails, so later tests
            // still find the list.
            File.Move(list, list + ".off");
            try
            {
                System.Data.DataTable table = null;
                Assert.Equal(Core.ServerCodes.FILENOTFOUND, new NSFImportSetup().LoadNSFImportTemplateList(ref table).Code);
            }
            finally { File.Move(list + ".off", list); }
        }
    }
}
