using System;
using System.Data;
using System.IO;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
    /// <summary>
    /// The saved NSF import setup: where the files are, their template, and how unknown return
    /// codes are handled.
    /// </summary>
    public class NSFImportSetup : BusinessComponent, INSFImportSetup
    {
        /// <summary>
        /// The template list shipped beside the module (rows id, value).
        /// </summary>
        public const string TemplateListFile = "NSFImportTemplates.xml";

        public int NSFImportSetupKey { get; set; }
        public string NSFFilePath { get; set; }
        public int Template { get; set; }
        public bool IsAddReturnCode { get; set; }
        public bool IsUseDefault { get; set; }
        public DateTime SetupDate { get; set; }

        /// <summary>
        /// Saving stamps the setup with the date it was saved.
        /// </summary>
        public override Result Add()
        {
            SetupDate = ServerApplication.GetDateNow();
            return base.Add();
        }

        public override Result Update()
        {
            SetupDate = ServerApplication.GetDateNow();
            return base.Update();
        }

        public Result LoadNSFImportTemplateList(ref DataTable p_dtTemplateList)
        {
            return LoadTemplates(ref p_dtTemplateList);
        }

        /// <summary>
        /// Reads the template list; a missing file gives ServerCodes.FILENOTFOUND.
        /// </summary>
        public static Result LoadTemplates(ref DataTable p_dtTemplateList)
        {
            string sFile = Path.Combine(ServerApplication.ViewsPath, TemplateListFile);
            if (!File.Exists(sFile))
            {
                return new Result(typeof(NSFImportSetup), ServerCodes.FILENOTFOUND, ResultSeverity.Error, "NSF template list " + sFile + " not found.");
            }
            DataSet dsTemplates = new DataSet();
            dsTemplates.ReadXml(sFile);
            p_dtTemplateList = dsTemplates.Tables[0];
            return Result.Success;
        }
    }

    public class NSFImportSetupCollection : BusinessCollection<NSFImportSetup>, INSFImportSetupCollection
    {
        INSFImportSetup INSFImportSetupCollection.this[int p_iIndex] { get { return this[p_iIndex]; } }
    }
}
