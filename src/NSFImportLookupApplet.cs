using System;
using System.Collections;
using System.Data;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.DataInput;
using Welririx.Core.DataOutput;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.IO;
using Welririx.Core.Data;

namespace Welririx.Billing
{
    /// <summary>
    /// This Class is main class for screen taxes the iputs and displays the output.
    /// </summary>
    public class NSFImportLookupApplet : VisualApplet
    {
        #region Global Vairables
        /// <summary>
        /// Starting folder handed to the folder picker in OnImportFolderPathPop when the setup
        /// component's NSFFilePath still equals the empty default.
        /// </summary>
        private const string m_DEFAULTDIRECTORY = @"C:\";
        /// <summary>
        /// Passed unchanged as the last argument to the file picker child applet from both
        /// onbtnImportFileClick and OnImportFilePathPop.
        /// </summary>
        private const string m_DIRECTROYPATH = "ABSOLUTEPATH";

        // Basic Information
        private const string m_INSFImportSetup = "INSFImportSetup";

        /// <summary>
        /// State key of the loaded import activity DataTable. GetImportFileDetails and
        /// GetIndividualPaymentsDetails write it, UpdateRecordsInNSFImportActivityDataTable
        /// rewrites it after a rerun, the tab loaders and FilterDataTableForTabType read it, and
        /// CleanUpStateSettings clears it.
        /// </summary>
        private const string m_dtIMPORTFILEDATATABLE = "dtIMPORTFILEDATATABLE";

        /// <summary>
        /// State key for the chosen search mode; OnSearchOptionChange stores one of the two
        /// radio-button names under it after a successful swap.
        /// </summary>
        private const string m_SELECTEDSEARCHOPTION = "SELECTEDSEARCHOPTION";

        // This is for creating a instance of INSFPaymentImportDetails component
        private const string m_NSFIMPORTACTIVITY = "NSFImportActivityDetails";

        // This is for creating a instance of INSFPaymentImportDetails component
        private const string m_NSFIMPORTACTIVITIES = "NSFImportActivityDetailsCollection";

        // Applet title
        private const string m_SCREENTITLE = "Individual Payments Details";
        private const string m_FILENAME = @"C:\WINDOWS";

        /// <summary>
        /// Radio-button names for the two search modes. OnSearchOptionChange tests whether the
        /// event's source ID contains the import-file name, and OnSearchClick reads each button's
        /// value as a bool to pick the search path.
        /// </summary>
        private const string m_rbSEARCHIMPORTFILE = "rbSearchImportFile";
        private const string m_rbSEARCHINDIVIDUALPAYMENTS = "rbSearchIndividualFile";
        /// <summary>
        /// OnClickClear refills this box from the setup component's NSFFilePath after the other
        /// boxes are emptied.
        /// </summary>
        private const string m_ebFILEPATH = "ebFilePath";
        /// <summary>
        /// Grid of the Resolved tab; OnClickResolvedTab binds and refreshes it, and
        /// UpdateRecordsInNSFImportActivityDataTable patches its rows after a rerun.
        /// </summary>
        private const string m_gdRESOLVEDIMPORTFILESGrid = "gdResolvedFileDetails";
        /// <summary>
        /// Status drop-down for the individual payments search: "0" filters resolved rows, "1"
        /// unresolved and not reviewed, "2" unresolved and reviewed, and any other value adds no
        /// status filter. OnClickClear sets it back to 0.
        /// </summary>
        private const string m_ddbStatus = "ddbStatus";
        /// <summary>
        /// File-name box. The file picker callback fills it, OnSearchOptionChange restores it from
        /// state when the file mode is chosen again, and OnSearchClick and GetImportFileDetails
        /// read it for the search.
        /// </summary>
        private const string m_EBFILENAME = "ebFileName";
        /// <summary>
        /// Show-reviewed check box of the Unresolved tab. LoadImportFileDetails reads its value
        /// first and falls back to the m_SVShowReviewdFlag state when no value is found.
        /// </summary>
        private const string m_cbSHOWREVIEWED = "cbShowReviewed";
        /// The following constants represent the applets that are called unconditionally from the
        /// applet class, thus are not represented in conditional applet actions.

        /// This is the path of the applet that is called to select the directory of the file.
        private const string m_FIleDirectoryApplet = "Welririx.Core.DataInput.DirectoryFileSearchApplet";
        /// This is the path of the applet that is called to select the directory of the folder.
        private const string m_FolderDirectoryApplet = "Welririx.Core.DataOutput.DirectoryFolderPathSearchApplet";

        /// <summary>
        /// Comment editor opened by OnClickEditComments; on close it calls
        /// OnCloseEditCommentsPopup, which writes the returned comment into the grid row.
        /// </summary>
        private const string m_EDITCommentsApplet = "Welririx.Billing.NSFImportUpdateActivityDetailCommentsApplet";

        /// <summary>
        /// This is the name of the main html page of this applet.  It is defined here and used to
        /// prevent a page navigation from occurring on the ascx page.  We need to replace the whole
        /// page since the DynamicGUI populates objects in the parent/child hierarchy that are not
        /// present on the ascx page that is loaded over the original.
        /// </summary>
        private const string m_PAGE = "NSFImportLookup.aspx";

        /// <summary>
        /// Container whose content SwapView replaces with the blank page, the file-details tabs or
        /// the individual payments grid.
        /// </summary>
        private const string m_DISPLAYGRIDCONTAINER = "uccDisplayGrid";

        private const string m_DISPLAYFILEDETAILSCONTOL = "uccDisplayFileDetails";

        /// <summary>
        /// Container for the search-options panel; OnSearchOptionChange swaps the file options
        /// control and the individual payments options control in and out of it.
        /// </summary>
        private const string m_DISPLAYINDIVIDUALPAYMENTSOPIONS = "uccDisplayIndividualPaymentsSearchOptions";

        private const string m_INDIVIDUALPAYMENTOPTIONSCONTROL = "NSFImportIndividualPaymentsSearchOptions.ascx";

        private const string m_INDIVIDUALPAYMENTDETAILGRIDCONTROL = "NSFImportIndividualPaymentsDetailsGrid.ascx";

        private const string m_SEARCHIMPORTFILE = "NSFImportFileDetailsTabs.ascx";

        private const string m_SEARCHFILEDETAILSCONTROL = "NSFImportFileDetailsSearchOptions.ascx";

        /// <summary>
        /// Loaded into the grid container on every search-mode change so that results of the other
        /// mode do not stay on screen.
        /// </summary>
        private const string M_BLANKPAGE = "NSFImportBlank.ascx";

        /// This is the ascx file  name for the group area that summirizes
        /// the total number of records in each tab and its return codes , when grid is loaded.
        /// </summary>
        private const string m_ASCXGROUPAREA = "/NSFImportActivityDetailSummary.ascx";

        /// This is the Type Moniker of the NSFImportActivityDeatils Collection component for creating instance, it has been stripped of the namespace.
        private const string m_NSFIMPORTACTIVITYDETAILSCOLLECTIONMoniker = "Welririx.Billing.NSFImportActivityDetailsCollection";

        /// This is the Type Moniker of the NSFImportActivityDeatils  component for creating instance, it has been stripped of the namespace.
        private const string m_NSFIMPORTACTIVITYDETAILSMoniker = "Welririx.Billing.NSFImportActivityDetails";

        /// This is the Type Moniker of the NSFImportSetup component for creating instance, it has been stripped of the namespace.
        private const string m_INSFImportSetupMoniker = "Welririx.Billing.NSFImportSetup";

        /// This is the Type Moniker of the INSFImportSetup component for creating instance.
        private const string m_INSFImportSetupFieldsMoniker = "Welririx.Billing.NSFImportSetupCollection";

        private const string m_RESOLVEDTAB = "tabResolved";

        /// <summary>
        /// Tab content that OnClickResolvedTab loads through FillTab before binding the Resolved
        /// grid.
        /// </summary>
        private const string m_RESOLVEDIMPORTCONTROL = "NSFImportFileDetailsResolvedTab.ascx";

        private const string m_UnresolveDTAB = "tabUnresolved";

        private const string m_EXCEPTIONSTAB = "tabExceptions";
        /// <summary>
        /// State key for the last picked file name. InitialLoad resets it to the empty default,
        /// OnCloseImportFile saves the picked name, and OnSearchOptionChange puts it back into the
        /// file-name box.
        /// </summary>
        private const string m_SVFileName = "FileName";
        /// <summary>
        /// State key for the rerun flag. OnSearchClick sets it to null, and OnClickRerun sets it to
        /// true after the first successful rerun. OnClickResolvedTab builds its tab from scratch
        /// only while it is null; when it is true, it rebuilds the summary from the saved table and
        /// refreshes the grid that is already bound.
        /// </summary>
        private const string m_SVbNSFImportActivityRerunFlag = "m_SVbNSFImportActivityRerunFlag";
        /// <summary>
        /// State key holding the last show-reviewed choice made through OnSelectShowReviewed or
        /// OnDeSelectShowReviewed, for LoadImportFileDetails to reuse when the check box has no
        /// value.
        /// </summary>
        private const string m_SVShowReviewdFlag = "ShowReviewdFlag";

        #endregion
        #region AppletResultCodes

        /// <summary>
        /// Codes attached to the Result objects this applet creates. In the code shown, every such
        /// Result has ResultSeverity.Information, so these codes tag a cause rather than set a
        /// severity.
        /// </summary>
        public struct AppletResultCodes
        {

            public const long NOTAResultFailure = 100;
            public static long NULLComponent = 0;
            public static long FAILEDOperation = 1;
            public static long NULLGridState = 2;
            public static long NOTFOUNDControl = 3;

        }
        #endregion
        /// <value>
        /// Retrieving the page url.
        /// </value>
        protected override string PageUrl
        {
            get
            {
                // For example, a PagePath of "Billing/NSF" gives
                // "Billing/NSF/NSFImportLookup.aspx"; InitView hands this URL to SetViewPage.
                return PagePath + "/" + m_PAGE;
            }
        }
        /// <summary>
        /// This method set the default values
        /// </summary>
        protected override Result SetDefaultValues()
        {
            // Results are combined with +=, so a failure in one step is carried in the returned
            // result while the later steps still run.
            Result l_objresult = Result.Success;
            l_objresult += base.SetDefaultValues();
            INSFImportActivityDetails objNSFImportActivityDetails = NewComponent(m_NSFIMPORTACTIVITYDETAILSMoniker, CurrentUser) as INSFImportActivityDetails;
            // GetIndividualPaymentsDetails reads its search fields from this component.
            if (objNSFImportActivityDetails != null)
            {
                // GetIndividualPaymentsDetails later takes this component back out of CompList
                // under m_NSFIMPORTACTIVITY; it returns with no search when the component is
                // missing.
                this.CompList.Add(objNSFImportActivityDetails, m_NSFIMPORTACTIVITY);
            }
            INSFImportActivityDetailsCollection objNSFImportActivityDetailsCollection = NewComponent(m_NSFIMPORTACTIVITYDETAILSCOLLECTIONMoniker, CurrentUser) as INSFImportActivityDetailsCollection;
            if (objNSFImportActivityDetailsCollection != null)
            {
                // The collection under m_NSFIMPORTACTIVITIES is what GetIndividualPaymentsDetails
                // uses to load its grid. A missing details or collection component is skipped
                // without a result entry.
                this.CompList.Add(objNSFImportActivityDetailsCollection, m_NSFIMPORTACTIVITIES);
            }
            // The setup component holds NSFFilePath, which the file and folder pickers,
            // OnClickClear and the picker callbacks share. LoadNSFImportSetup fills it from the
            // first stored setup record during InitialLoad.
            INSFImportSetup objNSFImportSetup = NewComponent(m_INSFImportSetupMoniker, CurrentUser) as INSFImportSetup;
            if (objNSFImportSetup != null)
            {
                this.CompList.Add(objNSFImportSetup, m_INSFImportSetup);
            }

            else
            {
                // Only a missing setup component is reported; the methods that read it later check
                // for null themselves and add their own result.
                l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Null objNSFIportSetup Object in complist in SetDefaultValues");
            }

            return l_objresult;
        }

        /// <summary>
        /// Clean up all state value
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Base cleanup runs first, then the five state keys this applet owns are cleared.
            base.CleanUpStateSettings();
            this.ClearStateValue(m_dtIMPORTFILEDATATABLE);
            this.ClearStateValue(m_SELECTEDSEARCHOPTION);
            ClearStateValue(m_SVFileName);
            ClearStateValue(m_SVbNSFImportActivityRerunFlag);
            ClearStateValue(m_SVShowReviewdFlag);
        }

        /// <summary>
        /// Initializes the view for this applet.  The view is either being navigated to for the first
        /// time at (PageUrl must be set) or redravn, for various reasons based on the Win32 Applet
        /// model, for example, to represent an invalidation.  If it is an initial page navigation the
        /// PageUrl URL is set.
        /// </summary>
        public override Result InitView()
        {
            // Initiliaze the local result
            Result l_objresult = Result.Success;

            // Sets the view page and must be called first in this method.
            if (l_objresult.IsSuccess)
            {
                l_objresult += this.SetViewPage(this.PageUrl);
            }
            return l_objresult;
        }

        /// <summary>
        /// This method will override the Initial load and perform other operations.
        /// </summary>
        /// <returns>The status result</returns>
        protected override Result InitialLoad()
        {
            Result l_objresult = Result.Success;
            // The base load runs first, then the setup component is filled from the stored setup
            // records.
            l_objresult += base.InitialLoad();

            l_objresult += LoadNSFImportSetup();
            // Starts each visit with no remembered file name, so OnSearchOptionChange does not
            // restore a name from earlier.
            SaveStateValue(m_SVFileName, NullDefault.StringDefault);
            return l_objresult;
        }

        /// <summary>
        /// This method will called when user clicks on edit comments button
        /// </summary>
        /// <param name="iKey">Selected key</param>
        /// <returns>Result object to signal failure or success of the method.</returns>
        public Result OnClickEditComments(int iKey)
        {
            Result l_objresult = Result.Success;

            // The popup opens only when the control that raised the event resolves to a grid
            // state. With none, Success is returned and nothing opens.
            var l_gsTarget = (GridState)GetControlValueContaining(VContext.SourceID);

            if (l_gsTarget != null)
            {
                // The clicked key goes to the comment editor; its close callback receives the key
                // and the edited comment.
                l_objresult += CallChildApplet(m_EDITCommentsApplet, OnCloseEditCommentsPopup, Converter.CastToInt(iKey));
            }
            return l_objresult;
        }

        /// <summary>
        /// This method will rebind the grid
        /// </summary>
        /// <param name="iKey">Selected key</param>
        /// <returns>Result object to signal failure or success of the method.</returns>
        public Result OnCloseEditCommentsPopup(params object[] iKey)
        {
            Result l_objresult = Result.Success;

            // The editor's close values are read as the row key at index 0 and the new comment at
            // index 1.
            var l_gsTarget = (GridState)GetControlValueContaining(VContext.SourceID);

            if (l_objresult.IsSuccess && l_gsTarget != null && iKey != null && iKey.Length > 0)
            {
                // Rows are matched on the key column with a numeric compare; key 42, for example,
                // gives the filter "gcImportAcitvityDetailsKey = 42".
                DataRow[] l_drSelectedArray = l_gsTarget.Data.Table.Select("gcImportAcitvityDetailsKey = " + (Converter.CastToInt(iKey[0])));

                foreach (DataRow l_dr in l_drSelectedArray)
                {
                    l_dr["gcComment"] = Converter.CastToString(iKey[1]);
                }

                // AcceptChanges commits the edited comment in the table, then Refresh(true) sends
                // the grid to the page again.
                l_gsTarget.Data.Table.AcceptChanges();
                l_objresult += l_gsTarget.Refresh(true);
            }
            return l_objresult;
        }

        /// <summary>
        /// This method is called when new import file directory path is called.
        /// </summary>
        /// <returns>Result object to signal failure or success of the method.</returns>
        public Result OnImportFilePathPop()
        {
            Result l_objresult = Result.Success;
            INSFImportSetup l_objINSFImportSetup = this.CompList.GetByID(m_INSFImportSetup) as INSFImportSetup;
            if (l_objINSFImportSetup != null)
            {
                // Same call as onbtnImportFileClick: the file picker opens at the folder kept in
                // the setup component and returns through OnCloseImportFile.
                l_objresult += CallChildApplet(m_FIleDirectoryApplet, OnCloseImportFile, l_objINSFImportSetup.NSFFilePath, true,m_DIRECTROYPATH);
            }
            else
            {
                l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Null objNSFIportSetup Object in complist in onbtnImportFileClick");
            }
            return l_objresult;

        }



        //Function to call when radio button is change to Import File from Account Number.
        public Result OnSearchOptionChange()
        {
            Result l_objresult = Result.Success;
            // Any source ID containing the import-file radio name selects the file mode; every
            // other source falls through to the individual payments mode.
            if (VContext.SourceID.Contains(m_rbSEARCHIMPORTFILE))
            {
                // The grid area is blanked before the options panel is swapped, so results of the
                // previous mode never sit under the new options.
                l_objresult += SwapView(m_DISPLAYGRIDCONTAINER, PagePath + "/" + M_BLANKPAGE);
                l_objresult += SwapView(m_DISPLAYINDIVIDUALPAYMENTSOPIONS, PagePath + "/" + m_SEARCHFILEDETAILSCONTROL);
                l_objresult += Page.AddCommand(new CmdSetFocus(GetDecoratedName(m_EBFILENAME)));
                // The remembered name is put back only when it differs from the empty default, so
                // a blank box is not overwritten on first use.
                string FileName = Converter.CastToString(GetStateValue(m_SVFileName));
                if (FileName != NullDefault.StringDefault)
                {
                    l_objresult += SetControlValueContaining(GetDecoratedName(m_EBFILENAME), FileName);
                }
                if (l_objresult.IsSuccess)
                {
                    // The mode is saved only when both swaps and the focus command succeeded.
                    SaveStateValue(m_SELECTEDSEARCHOPTION, m_rbSEARCHIMPORTFILE);
                }
            }
            else
            {
                l_objresult += SwapView(m_DISPLAYGRIDCONTAINER, PagePath + "/" + M_BLANKPAGE);
                l_objresult += SwapView(m_DISPLAYINDIVIDUALPAYMENTSOPIONS, PagePath + "/" + m_INDIVIDUALPAYMENTOPTIONSCONTROL);
                // Focus goes to the account number box of the individual payments options panel.
                l_objresult += (Page.AddCommand(new CmdSetFocus(GetDecoratedName("ebAccountNumber"))));
                if (l_objresult.IsSuccess)
                {
                    SaveStateValue(m_SELECTEDSEARCHOPTION, m_rbSEARCHINDIVIDUALPAYMENTS);
                }
            }
            return l_objresult;
        }


        /// <summary>
        /// Gets the Import file Details.
        /// </summary>
        /// <returns>The status result</returns>
        public Result GetImportFileDetails()
        {
            Result l_objresult = Result.Success;
            // Starts with no criteria; each filter below is added only when its box holds a value.
            DBOperativeCollection l_cDBOperativeCollection = new DBOperativeCollection();
            DataTable l_dtNSFImportActivityTable = new DataTable();
            INSFImportActivityDetailsCollection objNSFImportActivityDetailsCollection = NewComponent(m_NSFIMPORTACTIVITYDETAILSCOLLECTIONMoniker, CurrentUser) as INSFImportActivityDetailsCollection;
            if (objNSFImportActivityDetailsCollection != null)
            {
                // The activity-key filter is added only for values above 1, so 0 and 1 add no
                // filter; for example, "57" adds NSFImportActivityKey Equals 57.
                if (Converter.CastToInt(GetControlValueContaining("ebNSFActivity")) > 1)
                {
                    l_cDBOperativeCollection.Add(
                        new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.NSFImportActivity.NSFImportActivityKey"
                                                                        , ComparisonOperator.Equals, Converter.CastToInt(GetControlValueContaining("ebNSFActivity"))));
                }
                // A blank file-name box adds no filter; otherwise the filter is an exact Equals on
                // NSFFileName.
                if (!Converter.CastToString(GetControlValueContaining(GetDecoratedName(m_EBFILENAME))).IsNullOrWhitespace())
                {
                    l_cDBOperativeCollection.Add(
                     new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.NSFImportActivity.NSFFileName"
                                                                               , ComparisonOperator.Equals, Converter.CastToString(GetControlValueContaining(m_EBFILENAME))));
                }

                // The table is filled through the ref argument; when neither filter applies, the
                // criteria collection passed here is empty.
                l_objresult += objNSFImportActivityDetailsCollection.LoadImportActivityDetails(ref l_dtNSFImportActivityTable, l_cDBOperativeCollection, 0);

            }
            else
            {
                l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Object could not be created.");
            }
            if (l_objresult.IsSuccess)
            {
                // The table reaches state only on success; the three tab handlers read it from
                // state later and fail with "State value could not be retrieved" when it is
                // absent.
                this.SaveStateValue(m_dtIMPORTFILEDATATABLE, l_dtNSFImportActivityTable);
            }

            return l_objresult;
        }
        /// <summary>
        /// Runs a search. It first resets the exception box, clears the rerun flag and shows the
        /// chosen activity's exception text, then chooses one of three paths from the radio buttons
        /// and the activity key.
        /// </summary>
        public Result OnSearchClick()
        {
            Result l_objresult = Result.Success;
            l_objresult += SetControlValue("ebException", NullDefault.StringDefault);
            // The exception box is emptied and hidden before every search, so text from an earlier
            // activity does not stay visible.
            l_objresult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebException"), "Visible", false));
            object l_oFileName = GetControlValueContaining(GetDecoratedName(m_EBFILENAME));
            // A null rerun flag makes the next Resolved tab click build its tab from scratch.
            SaveStateValue(m_SVbNSFImportActivityRerunFlag, null);
            int l_iNSFActivityKey = Converter.CastToInt(GetControlValueContaining("ebNSFActivity"));
            if (l_iNSFActivityKey > 1)
            {
                
                // The activity is loaded by key only to show its ExceptionDescription; the box
                // becomes visible only when the load succeeds and the description is not the empty
                // default.
                var l_objNSFImportActivity = ServerApplication.NewComponent<INSFImportActivity>();
                l_objNSFImportActivity.NSFImportActivityKey = l_iNSFActivityKey;
                l_objresult += l_objNSFImportActivity.LoadByKey();
                if (l_objNSFImportActivity.IsLoaded && l_objNSFImportActivity.ExceptionDescription != NullDefault.StringDefault)
                {
                    l_objresult += SetControlValue("ebException", l_objNSFImportActivity.ExceptionDescription);
                    l_objresult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebException"), "Visible", true));
                }
            }

            // File mode needs a file name or an activity key above 1. For example, an empty name
            // with key 1 shows "NoFileSelected", while key 2 searches even with an empty name.
            if ((bool)GetControlValueContaining(m_rbSEARCHIMPORTFILE))
            {
                if (Converter.CastToString(l_oFileName) != ""
                    || Converter.CastToInt(GetControlValueContaining("ebNSFActivity")) > 1)
                {
                    l_objresult += GetImportFileDetails();
                    if (l_objresult.IsSuccess)
                    {
                        //Displaying Tabs  only in Paymnets  file search.
                        l_objresult += SwapView(m_DISPLAYGRIDCONTAINER, PagePath + "/" + m_SEARCHIMPORTFILE);
                    }
                    else
                    {
                        // The failure is added on top of the result that GetImportFileDetails
                        // already returned.
                        l_objresult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Information, "Failure in calling GetImportFileDetails() method.");
                    }
                }
                else
                {
                    l_objresult += DisplayMessage("NoFileSelected", CmdShowMessageBox.MessageBoxType.Error, NullDefault.StringDefault);
                }
            }
            else if ((bool)GetControlValueContaining(m_rbSEARCHINDIVIDUALPAYMENTS))
            {
                if (l_objresult.IsSuccess)
                {
                    // The individual payments path builds and shows its own grid, so no swap to
                    // the tabs control happens here.
                    l_objresult += GetIndividualPaymentsDetails();
                }
            }
            ////This will let the application to search the record through  flows.
            else if (Converter.CastToInt(GetControlValueContaining("ebNSFActivity")) > 1)
            {
                // When neither radio button is true, an activity key above 1 on its own still runs
                // the file search and shows the tabs.
                l_objresult += GetImportFileDetails();
                if (l_objresult.IsSuccess)
                {
                    //Displaying Tabs  only in Paymnets  file search.
                    l_objresult += SwapView(m_DISPLAYGRIDCONTAINER, PagePath + "/" + m_SEARCHIMPORTFILE);
                }
                else
                {
                    l_objresult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Information, "Failure in calling GetImportFileDetails() method.");
                }
            }
            else
            {
                // No mode and no activity key: only a warning is shown.
                l_objresult += DisplayMessage("SelectCriteria", CmdShowMessageBox.MessageBoxType.Warning, NullDefault.StringDefault);
            }

            return l_objresult;
        }

        /// <summary>
        /// Shows reviewed rows again in the Unresolved tab by filtering with reviewed rows
        /// included.
        /// </summary>
        public Result OnSelectShowReviewed()
        {
            Result l_objresult = Result.Success;
            //Now build the criteria expression and filter it under given Category
            if (l_objresult.IsSuccess)
            {
                // When the Unresolved grid is not on the page, the method reports NOTFOUNDControl
                // and still saves the flag.
                var l_gsUnresolvedGridState = GetControlValueContaining(GetDecoratedName("gdUnresolvedFileDetails")) as GridState;
                if (l_gsUnresolvedGridState != null)
                {
                    if (l_objresult.IsSuccess)
                    {
                        // FilterDataTableForTabType sets the RowFilter on the grid's own table and
                        // rebuilds the summary; Refresh then sends the filtered view to the page.
                        l_objresult += FilterDataTableForTabType("gdUnresolvedFileDetails", TabType.Unresolved, true);
                    }
                    l_objresult += l_gsUnresolvedGridState.Refresh(true);

                }
                else
                {
                    l_objresult += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Information, "Null gsCategoryResolved Object in  FillGrid");
                }
            }
            // The flag is saved whatever happened above, so a later LoadImportFileDetails keeps
            // this choice when the check box value is missing.
            this.SaveStateValue(m_SVShowReviewdFlag, true);
            return l_objresult;
        }
        /// <summary>
        /// Mirror of OnSelectShowReviewed: hides reviewed rows in the Unresolved tab and saves
        /// false as the remembered choice.
        /// </summary>
        public Result OnDeSelectShowReviewed()
        {
            Result l_objresult = Result.Success;
            //Now build the criteria expression and filter it under given Category
            if (l_objresult.IsSuccess)
            {
                var l_gsUnresolvedGridState = GetControlValueContaining(GetDecoratedName("gdUnresolvedFileDetails")) as GridState;
                if (l_gsUnresolvedGridState != null)
                {
                    if (l_objresult.IsSuccess)
                    {
                        l_objresult += FilterDataTableForTabType("gdUnresolvedFileDetails", TabType.Unresolved, false);
                    }
                    l_objresult += l_gsUnresolvedGridState.Refresh(true);

                }
                else
                {
                    l_objresult += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Information, "Null gsCategoryResolved Object in  FillGrid");
                }
            }
            this.SaveStateValue(m_SVShowReviewdFlag, false);
            return l_objresult;
        }
        #region Custom Events

        /// <summary>
        /// This method used to opent file dialog on onclick of Import File button.
        /// </summary>
        /// <returns>The status result</returns>
        public Result onbtnImportFileClick()
        {
            Result l_objresult = Result.Success;

            /// Gets the NSFImportSetup component instance by key.
            INSFImportSetup l_objNSFImportSetup = this.CompList.GetByID(m_INSFImportSetup) as INSFImportSetup;
            if (l_objNSFImportSetup != null)
            {
                // The file picker opens at the folder stored in the setup component;
                // OnCloseImportFile receives the choice.
                l_objresult += CallChildApplet(m_FIleDirectoryApplet, OnCloseImportFile, l_objNSFImportSetup.NSFFilePath, true,m_DIRECTROYPATH);
            }
            else
            {
                l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Null objNSFIportSetup Object in complist in onbtnImportFileClick");
            }
            return l_objresult;
        }
        /// <summary>
        /// This method is a callback for fire dialog.
        /// </summary>
        /// <param name="p_objFileInfo ">The p_objFilePath object</param>
        /// <returns>The status result</returns>
        public Result OnCloseImportFile(params object[] p_objFileInfo)
        {
            Result l_objresult = Result.Success;
            // The picker's return array holds the file name at index 0 and the full path at index
            // 1.
            if (p_objFileInfo != null && p_objFileInfo.Length > NullDefault.IntDefault)
            {
                string l_sFilePath = NullDefault.StringDefault;

                l_sFilePath = Converter.CastToString(p_objFileInfo[1]);
                if (l_sFilePath.Length>0)
                {
                    // Only the folder part is kept, by cutting at the last backslash and trimming
                    // spaces; for example, "Imports\Day\file1.txt" becomes "Imports\Day".
                    l_sFilePath = l_sFilePath.Substring(0, l_sFilePath.LastIndexOf(@"\")).Trim();

                }
                string l_sFileName = NullDefault.StringDefault;
                l_sFileName = Converter.CastToString(p_objFileInfo[0]);
                /// Gets the NSFImportSetup component instance by key.
                INSFImportSetup l_objNSFImportSetup = this.CompList.GetByID(m_INSFImportSetup) as INSFImportSetup;
                if ((l_objNSFImportSetup != null))
                {
                    // Storing the folder in the setup component makes the next picker open in the
                    // same folder.
                    l_objNSFImportSetup.NSFFilePath = l_sFilePath;
                }
                else
                {

                    l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Null objNSFIportSetup Object in complist in OnCloseExportDirectoryPath");
                }
                // The name is shown in the file-name box and remembered in state, so
                // OnSearchOptionChange can restore it after a mode switch.
                l_objresult += SetControlValueContaining(GetDecoratedName(m_EBFILENAME), l_sFileName);
                SaveStateValue(m_SVFileName,l_sFileName);

            }
            return l_objresult;
        }
        /// <summary>
        /// Invokes the Directory Folder Path Applet for selection of the new Folder path
        /// </summary>
        /// <returns>The status result</returns>
        public Result OnImportFolderPathPop()
        {
            Result l_objresult = Result.Success;
            /// Gets the NSFImportSetup component instance by key.
            INSFImportSetup l_objNSFImportSetup = this.CompList.GetByID(m_INSFImportSetup) as INSFImportSetup;
            if (l_objNSFImportSetup != null)
            {
                // An empty stored path falls back to m_DEFAULTDIRECTORY; otherwise the picker
                // starts from the stored path.
                if (l_objNSFImportSetup.NSFFilePath.Equals(NullDefault.StringDefault))
                {
                    l_objresult += CallChildApplet(m_FolderDirectoryApplet, OnCloseImportFolderPathPop, m_DEFAULTDIRECTORY);
                }
                else
                {
                    l_objresult += CallChildApplet(m_FolderDirectoryApplet, OnCloseImportFolderPathPop, l_objNSFImportSetup.NSFFilePath);
                }
            }
            return l_objresult;
        }
        public Result OnCloseImportFolderPathPop(params object[] p_objFolderInfo)
        {
            Result l_objresult = Result.Success;
            // A null array, an empty array or an empty first value leaves the setup component
            // unchanged.
            if (p_objFolderInfo != null && p_objFolderInfo.Length > NullDefault.IntDefault && Converter.CastToString(p_objFolderInfo[0]).Length > 0)
            {
                string l_sFolderPath = Converter.CastToString(p_objFolderInfo[0]);
                // A trailing separator is made sure of, so the file path is always stored as a
                // folder prefix.
                string sCompare = l_sFolderPath.Substring(l_sFolderPath.Length - 1);
                // For example, "Imports" becomes "Imports\", while "Imports\" and "Imports/" are
                // kept as they are.
                if (sCompare != @"\" && sCompare != @"/")
                {
                    l_sFolderPath += @"\";
                }
                /// Gets the NSFImportSetup component instance by key.
                INSFImportSetup l_objNSFImportSetup = this.CompList.GetByID(m_INSFImportSetup) as INSFImportSetup;
                if ((l_objNSFImportSetup != null))
                {
                    // The setup component now holds the folder with its trailing separator;
                    // OnClickClear copies this value into the file path box.
                    l_objNSFImportSetup.NSFFilePath = l_sFolderPath;
                }
            }
            return l_objresult;
        }
        /// <summary>
        /// This method will select all the neccesary records
        /// </summary>
        /// <returns>The status result</returns>
        public Result OnTotalSelectClick()
        {
            Result l_objresult = Result.Success;
            // The grid name comes from the fourth '_'-separated part of the source ID; when that
            // part is "Unresolved", the grid is gdUnresolvedFileDetails.
            string[] splitter = VContext.SourceID.Split('_');
            string l_sGridName = "gd" + splitter[3] + "FileDetails";
            GridState l_gsContol = this.GetControlValueContaining(GetDecoratedName(l_sGridName)) as GridState;
            if (l_gsContol != null)
            {
                DataTable l_objDataTable = l_gsContol.Data.Table;
                foreach (DataRow l_objDataRow in l_objDataTable.Rows)
                {
                    // The loop walks Table.Rows rather than the filtered view, so every row of the
                    // table is passed to SelectRowByKey by its key column.
                    l_objresult += l_gsContol.SelectRowByKey(l_objDataRow["gcImportAcitvityDetailsKey"], true);
                }
            }
            return l_objresult;
        }
        /// <summary>
        /// This method will unselect all the neccesary records
        /// </summary>
        /// <returns>The status result</returns>
        public Result OnTotalClearClick()
        {
            Result l_objresult = Result.Success;

            // Same lookup as OnTotalSelectClick; the grid name comes from the fourth '_'-separated
            // part of the source ID.
            string[] splitter = VContext.SourceID.Split('_');
            string l_sGridName = "gd" + splitter[3] + "FileDetails";
            GridState l_gsContol = this.GetControlValueContaining(GetDecoratedName(l_sGridName)) as GridState;
            if (l_gsContol != null)
            {
                DataTable l_objDataTable = l_gsContol.Data.Table;
                foreach (DataRow l_objDataRow in l_objDataTable.Rows)
                {
                    // Every row of the table is passed to SelectRowByKey with false, clearing its
                    // selection.
                    l_objresult += l_gsContol.SelectRowByKey(l_objDataRow["gcImportAcitvityDetailsKey"], false);
                }
            }
            return l_objresult;
        }
        /// <summary>
        /// This method will select all the neccesary records
        /// </summary>
        /// <returns>The status result</returns>
        public Result OnReasonCodeSelectClick()
        {
            Result l_objresult = Result.Success;
            string[] splitter = VContext.SourceID.Split('_');
            // The summary labels are named "lblReasonCodeSelectAll_" + code + "_" + tab type, so
            // the tab part sits one place later than in OnTotalSelectClick and the return code
            // sits at index 3.
            string l_sGridName = "gd" + splitter[4] + "FileDetails";
            GridState l_gsContol = this.GetControlValueContaining(GetDecoratedName(l_sGridName)) as GridState;
            if (l_gsContol != null)
            {
                DataTable l_objDataTable = l_gsContol.Data.Table;
                // Only rows with the clicked return code are selected; for example, code "X1"
                // gives the filter gcReturnCode = 'X1'.
                DataRow[] l_objDataRows = l_objDataTable.Select("gcReturnCode = '" + splitter[3] + "'");
                foreach (DataRow l_objDataRow in l_objDataRows)
                {
                    l_objresult += l_gsContol.SelectRowByKey(l_objDataRow["gcImportAcitvityDetailsKey"], true);
                }
            }
            return l_objresult;
        }
        /// <summary>
        /// This method will unselect all the neccesary records
        /// </summary>
        /// <returns>The status result</returns>
        public Result OnReasonCodeClearClick()
        {
            Result l_objresult = Result.Success;

            string[] splitter = VContext.SourceID.Split('_');
            // Same parts as OnReasonCodeSelectClick: the tab at index 4 names the grid and the
            // return code at index 3 picks the rows.
            string l_sGridName = "gd" + splitter[4] + "FileDetails";
            GridState l_gsContol = this.GetControlValueContaining(GetDecoratedName(l_sGridName)) as GridState;
            if (l_gsContol != null)
            {
                DataTable l_objDataTable = l_gsContol.Data.Table;
                DataRow[] l_objDataRows = l_objDataTable.Select("gcReturnCode = '" + splitter[3] + "'");
                foreach (DataRow l_objDataRow in l_objDataRows)
                {
                    // Rows of the clicked return code are passed to SelectRowByKey with false,
                    // clearing their selection.
                    l_objresult += l_gsContol.SelectRowByKey(l_objDataRow["gcImportAcitvityDetailsKey"], false);
                }
            }
            return l_objresult;
        }

        #endregion


        #region Event Handler

        /// <summary>
        /// Method will be called when resolved tab is loaded.
        /// </summary>
        /// <param name="p_objKeys">Key value collection</param>
        /// <returns>Result object to signal failure or success of the method.</returns>
        public Result OnClickResolvedTab(params object[] p_objKeys)
        {
            Result l_objresult = Result.Success;
            // The rerun flag has three states: null leads to a full build, true to a refresh from
            // the saved table, and false to no action.
            object l_objFlag = GetStateValue(m_SVbNSFImportActivityRerunFlag);
            bool l_bFlag = NullDefault.BoolDefault;
            if (l_objFlag != null)
            {
                l_bFlag = (bool)l_objFlag;
            }
            if (l_objFlag == null)
            {
                // The first key passed with the event is given to FillTab together with the tab
                // control to load into it.
                l_objresult += FillTab(VContext.SourceID, Converter.CastToString(p_objKeys[0]),
                                       PagePath + "/" + m_RESOLVEDIMPORTCONTROL);
                if (l_objresult.IsSuccess)
                {
                    // The grid is bound only when the tab content loaded, since
                    // LoadImportFileDetails looks the grid up with FindControl.
                    l_objresult += LoadImportFileDetails(m_gdRESOLVEDIMPORTFILESGrid, TabType.Resolved);
                }
            }
            else if (l_bFlag)
            {
                // After a rerun the saved table already holds the patched rows, so the summary and
                // colors come from it without a new query.
                var l_objtable = GetStateValue(m_dtIMPORTFILEDATATABLE);
                if (l_objtable != null)
                {
                    DataTable l_dt = (DataTable)l_objtable;
                    l_objresult += DisplaySummaryNSFImportActivityDetails(ref l_dt, TabType.Resolved, true);
                    if (l_objresult.IsSuccess)
                    {
                        GridState l_grdResolvedFile = GetControlValueContaining(m_gdRESOLVEDIMPORTFILESGrid) as GridState;
                        if (l_grdResolvedFile != null)
                        {
                            l_objresult += l_grdResolvedFile.Refresh(true);
                            if (l_objresult.IsSuccess)
                            {
                                // Colors are set through the GridState because no Grid control is
                                // passed in on this path.
                                l_objresult += AssignColorToNSFGrid(null, ref l_dt, l_grdResolvedFile);
                            }
                        }
                    }
                }
            }
            return l_objresult;
        }

        /// <summary>
        /// Method will be called when Unresolved tab is loaded.
        /// </summary>
        /// <param name="p_objKeys">Key value collection</param>
        /// <returns>Result object to signal failure or success of the method.</returns>
        public Result OnClickUnresolvedTab(params object[] p_objKeys)
        {
            Result l_objresult = Result.Success;
            if (l_objresult.IsSuccess)
            {
                // Loads the Unresolved tab content into the tab that raised the event.
                l_objresult += FillTab(VContext.SourceID, Converter.CastToString(p_objKeys[0]), PagePath + "/" + "NSFImportFileDetailsUnresolvedTab.ascx");
            }
            // LoadImportFileDetails applies the show-reviewed choice, builds the summary and binds
            // gdUnresolvedFileDetails.
            l_objresult += LoadImportFileDetails("gdUnresolvedFileDetails", TabType.Unresolved);
            return l_objresult;

        }

        /// <summary>
        /// Method will be called when Exceptions tab is loaded.
        /// </summary>
        /// <param name="p_objKeys">Key value collection</param>
        /// <returns>Result object to signal failure or success of the method.</returns>
        public Result OnClickExceptionsTab(params object[] p_objKeys)
        {
            Result l_objresult = Result.Success;
            // Exception rows are those whose gcException equals the descriptive
            // FileHeaderRecordMissing text; this tab shows only those rows.
            l_objresult += FillTab(VContext.SourceID, Converter.CastToString(p_objKeys[0]), PagePath + "/" + "NSFImportFileDetailsExceptionsTab.ascx");
            if (l_objresult.IsSuccess)
            {
                l_objresult += LoadImportFileDetails("gdExceptionsFileDetails", TabType.Exceptions);
            }
            return l_objresult;
        }
        /// <summary>
        /// This method will be called when the rflookup button on the control is clicked, opens the applet.
        /// </summary>
        /// <returns>The status result</returns>
        public Result OnAccountNumberPopup()
        {
            Result l_objresult = Result.Success;
            // The lookup popup opens with the current account number; its choice comes back in
            // OnAccountNumberPopupClosed.
            string l_sAccountNumber = Converter.CastToString(GetControlValue(GetDecoratedName("ebAccountNumber")));
            if (l_sAccountNumber != null)
            {
                l_objresult += CallChildApplet("Welririx.Billing.AccountNumberPopupApplet", OnAccountNumberPopupClosed, l_sAccountNumber);
            }
            else
            {
                l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Control Could not be found.");
            }
            return l_objresult;

        }

        /// <summary>
        /// This method will be called when the Applet is cloased.
        /// </summary>
        /// <param name="p_SelectedAccountInfo">Selected Account Information</param>
        /// <returns>The status Result</returns>
        public Result OnAccountNumberPopupClosed(params object[] p_SelectedAccountInfo)
        {
            Result l_objresult = Result.Success;
            if (p_SelectedAccountInfo.Length > 0)
            {
                // The popup returns its GridState at index 0; the account number is read from the
                // "Account.Number" cell of the first selected row.
                GridState l_gsLookupGrid = (GridState)p_SelectedAccountInfo[0];
                if (l_gsLookupGrid.SelectedKey != null)
                {
                    GridState.GridRow l_objSelectedRow = l_gsLookupGrid.SelectedRows[0];
                    string l_sSelectedAccountNumber = Converter.CastToString(l_objSelectedRow.Cells["Account.Number"].Value);
                    // The number is written into the first control whose name contains
                    // "ebAccountNumber".
                    SetControlValueContaining("ebAccountNumber", l_sSelectedAccountNumber);

                }
                else
                {
                    l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Popup Grid returned null values.");
                }
            }
            PerformToWindow = true;
            return l_objresult;
        }
        /// <summary>
        /// Method will be called when account number is clicked
        /// </summary>
        /// <param name="p_objZoomKeys">Key value collection</param>
        /// <returns>Result object to signal failure or success of the method.</returns>
        public Result OnClickAccount(params object[] p_objZoomKeys)
        {
            Result l_objresult = Result.Success;

            // The zoom key is an account number; a null or empty key opens nothing.
            if (p_objZoomKeys[0] != null && Converter.CastToString(p_objZoomKeys[0]) != NullDefault.StringDefault)
            {
                var l_objAccount = NewComponent("Welririx.Billing.Account", CurrentUser) as IAccount;
                if (l_objAccount != null)
                {
                    l_objAccount.Number = Converter.CastToString(p_objZoomKeys[0]);
                    // The account is loaded by its number, and the viewer is opened with its
                    // AccountKey unless the load found no data.
                    l_objresult += l_objAccount.LoadByID();
                    if (!l_objresult.IsNoDataFound)
                    {
                        l_objresult += CallChildApplet("Welririx.Billing.AccountInformationViewerApplet", null, l_objAccount.AccountKey);
                    }
                }
            }
            return l_objresult;
        }
        /// <summary>
        /// This method will be called when the rflookup button on the RetrunCodes control is clicked, opens the popup applet.
        /// </summary>
        /// <returns>The Result object</returns>
        public Result OnReturnReasonPopup()
        {
            Result l_objresult = Result.Success;
            // The reason lookup popup opens with the current value of the reason box; the choice
            // comes back in OnReturnReasonPopupClosed.
            string l_sReturnCode = Converter.CastToString(GetControlValue(GetDecoratedName("ebReason")));
            if (l_sReturnCode != null)
            {
                l_objresult += CallChildApplet("Welririx.Billing.NSFReturnReasonLookupApplet", OnReturnReasonPopupClosed, l_sReturnCode, true);
            }
            else
            {
                l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Control Could not be found.");
            }
            return l_objresult;

        }
        /// <summary>
        /// This method will be called when Return Reason popup Applet is closed, gets the Keys of the selected Row.
        /// </summary>
        /// <param name="p_SelectedReasonInfo">Selected Reason Information</param>
        /// <returns>The Result object.</returns>
        public Result OnReturnReasonPopupClosed(params object[] p_SelectedReasonInfo)
        {
            Result l_objresult = Result.Success;
            if (p_SelectedReasonInfo.Length > 0)
            {
                GridState l_gsLookupGrid = (GridState)p_SelectedReasonInfo[0];
                if (l_gsLookupGrid.SelectedKey != null)
                {
                    // The popup's selected key is itself the reason code, so it goes into the box
                    // unchanged.
                    string l_sSelectedReasonCode = Converter.CastToString(l_gsLookupGrid.SelectedKey);
                    SetControlValueContaining("ebReason", l_sSelectedReasonCode);
                }
                else
                {
                    l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Popup Grid returned null values.");
                }
            }
            PerformToWindow = true;
            return l_objresult;
        }
        /// <summary>
        /// Method will be called when view button is clicked.
        /// </summary>
        /// <returns>Result object to signal failure or success of the method.</returns>
        public Result OnClickReviewed()
        {
            Result l_objresult = Result.Success;
            // The grid is looked up in up to three tries: "gd" + part 1 + "FileDetails", then "gd"
            // + part 3 + "Details", which also marks it as the individual payments grid, then "gd"
            // + part 3 + "FileDetails".
            string[] l_Splitter = VContext.SourceID.Split('_');
            bool l_bIndividualPayemntsGrid = NullDefault.BoolDefault;
            //Getting the Details grid state from each tab
            // Be sure to set the name of the details grid uniform.
            string l_sGridName = "gd" + l_Splitter[1] + "FileDetails";
            GridState l_gsNSFImportActivityDetailsGrid = GetControlValueContaining(GetDecoratedName(l_sGridName)) as GridState;
            // Check in IndividualPayments Details Grid
            if (l_gsNSFImportActivityDetailsGrid == null)
            {
                l_sGridName = "gd" + l_Splitter[3] + "Details";
                l_gsNSFImportActivityDetailsGrid = GetControlValueContaining(GetDecoratedName(l_sGridName)) as GridState;
                if (l_gsNSFImportActivityDetailsGrid != null)
                {
                    l_bIndividualPayemntsGrid = true;
                }
            }
            if (l_gsNSFImportActivityDetailsGrid == null)
            {
                l_sGridName = "gd" + l_Splitter[3] + "FileDetails";
                l_gsNSFImportActivityDetailsGrid = GetControlValueContaining(GetDecoratedName(l_sGridName)) as GridState;
            }
            // ReviewPayments reports NOTFOUNDControl when all three lookups found nothing.
            l_objresult += ReviewPayments(l_gsNSFImportActivityDetailsGrid);
            if (l_objresult.IsSuccess)
            {
                if (l_bIndividualPayemntsGrid)
                {
                    DataView l_dt = l_gsNSFImportActivityDetailsGrid.Data.Table.DefaultView;
                   
                    // In the individual payments grid, reviewed rows are hidden right away by
                    // filtering on gcIsReviewed = 'N'.
                    l_dt.RowFilter = "gcIsReviewed='N'";
                    //Refreshing the Grid
                    l_objresult += l_gsNSFImportActivityDetailsGrid.Refresh(true);
                }
            }
            return l_objresult;
        }
        /// <summary>
        /// Reruns the selected payment to find whom to apply.
        /// </summary>
        /// <returns>The Result object.</returns>
        public Result OnClickRerun()
        {
            Result l_objresult = Result.Success;
            bool l_bIndividualPayemntsGrid = NullDefault.BoolDefault;
            // Works on the Unresolved tab grid when it is present, otherwise on the individual
            // payments grid, and records which one was used.
            GridState l_gsNSFImportActivityDetailsGrid = GetControlValueContaining("gdUnresolvedFileDetails") as GridState;
            if (l_gsNSFImportActivityDetailsGrid == null)
            {
                l_gsNSFImportActivityDetailsGrid = GetControlValueContaining("gdIndividualPaymentsDetails") as GridState;
                l_bIndividualPayemntsGrid = true;
            }
            DataTable l_dtNSFImportActivityDeatils = new DataTable();
            if (l_gsNSFImportActivityDetailsGrid != null)
            {
                if (l_gsNSFImportActivityDetailsGrid.SelectedRows.Count > 0)
                {
                    // One details component is reused for every selected row.
                    INSFImportActivityDetails l_objNSFImportActivityDetails = NewComponent(m_NSFIMPORTACTIVITYDETAILSMoniker, CurrentUser) as INSFImportActivityDetails;
                    if (l_objNSFImportActivityDetails != null)
                    {
                        int l_iNotResolvedPaymentsCount = NullDefault.IntDefault;
                        for (int i = 0; i < l_gsNSFImportActivityDetailsGrid.SelectedRows.Count; i++)
                        {
                            // Rows whose exception text equals the descriptive
                            // FileHeaderRecordMissing string are skipped and never rerun.
                            if (Converter.CastToString(l_gsNSFImportActivityDetailsGrid.SelectedRows[i].Cells["gcException"].Value) != DescriptiveEnumString(Converter.CastToString(NSFProcessException.FileHeaderRecordMissing)))
                            {
                                // Clear runs before each row, so values from the previous row are
                                // not carried into LoadByKey.
                                l_objresult += l_objNSFImportActivityDetails.Clear();
                                if (l_objresult.IsSuccess)
                                {
                                    l_objNSFImportActivityDetails.NSFImportActivityDetailsKey = Converter.CastToInt(l_gsNSFImportActivityDetailsGrid.SelectedRows[i].Cells["gcImportAcitvityDetailsKey"].Value);
                                    l_objresult += l_objNSFImportActivityDetails.LoadByKey();
                                }
                                if (l_objresult.IsSuccess)
                                {
                                    l_objresult += l_objNSFImportActivityDetails.RerunNSFPayment();
                                }
                                // The first failing load or rerun ends the loop; rows already
                                // rerun keep their changes, and the success-gated steps after the
                                // loop do not run.
                                if (!l_objresult.IsSuccess)
                                {
                                    break;
                                }
                                // Setting the flag to true makes the next Resolved tab click
                                // refresh its grid from the patched saved table instead of
                                // building it again.
                                SaveStateValue(m_SVbNSFImportActivityRerunFlag, true);
                                if (l_gsNSFImportActivityDetailsGrid != null)
                                {
                                    // Patches the rerun row in the Resolved, Unresolved and
                                    // individual payments grids and in the saved table.
                                    l_objresult += UpdateRecordsInNSFImportActivityDataTable(l_objNSFImportActivityDetails);
                                }
                                if (!l_objNSFImportActivityDetails.IsResolved)
                                {
                                    // Counts rows that are still unresolved after the rerun, for
                                    // the warning below.
                                    l_iNotResolvedPaymentsCount += 1;
                                }
                            }
                        }
                        if (l_objresult.IsSuccess)
                        {
                            // The grid's own table already holds the patched rows, so the summary
                            // and colors are built from it.
                            l_dtNSFImportActivityDeatils = l_gsNSFImportActivityDetailsGrid.Data.Table;
                            //This is only for individual payments grid since this will diplay only tab name and its detaisl.
                            if (!l_bIndividualPayemntsGrid)
                            {
                                // The summary group area is rebuilt only when the Unresolved tab
                                // grid was used.
                                l_objresult += DisplaySummaryNSFImportActivityDetails(ref l_dtNSFImportActivityDeatils, TabType.Unresolved, true);
                            }
                            if (l_gsNSFImportActivityDetailsGrid != null)
                            {
                                // Rows resolved by the rerun drop out of view through this filter.
                                l_gsNSFImportActivityDetailsGrid.Data.Table.DefaultView.RowFilter = "gcIsResolved ='N'";
                                l_objresult += l_gsNSFImportActivityDetailsGrid.Refresh(true);
                            }
                            if (l_objresult.IsSuccess)
                            {
                                l_objresult += AssignColorToNSFGrid(null, ref l_dtNSFImportActivityDeatils, l_gsNSFImportActivityDetailsGrid);
                            }
                        }
                        if (l_objresult.IsSuccess && l_iNotResolvedPaymentsCount > 0)
                        {
                            // For example, three rows rerun with one still unresolved show
                            // "PaymentsNotResolved" formatted with "1".
                            l_objresult += DisplayMessage("PaymentsNotResolved", CmdShowMessageBox.MessageBoxType.Warning, Converter.CastToString(l_iNotResolvedPaymentsCount));
                        }
                    }
                    else
                    {
                        l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Null objNSFImportActivityDetails Object  in OnClickReviewed");
                    }

                }
            }
            else
            {
                l_objresult += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Information, "Null gsCategoryResolved Object in  OnClickRerun().");
            }
            return l_objresult;
        }

        public Result DummyMethod()
        {
            // Returns Success and does nothing else.
            Result l_objresult = Result.Success;
            return l_objresult;
        }

        public Result OnClickClear()
        {
            Result l_objresult = Result.Success;
            // Collects every control key containing "eb", "cb" or "sr" anywhere in its name; a key
            // containing more than one of these is handled by the first match in the order eb, cb,
            // sr.
            IDictionaryEnumerator l_objIdictionaryEnumerator = VContext.ControlValues.GetEnumerator();
            ArrayList l_arrControlKeys = new ArrayList();
            if (l_objIdictionaryEnumerator != null)
            {
                while (l_objIdictionaryEnumerator.MoveNext())
                {
                    if (l_objIdictionaryEnumerator.Key.ToString().IndexOf("eb") != -1
                        || l_objIdictionaryEnumerator.Key.ToString().IndexOf("cb") != -1
                        || l_objIdictionaryEnumerator.Key.ToString().IndexOf("sr") != -1)
                    {

                        // Keys are copied to a list first and values are set in a second loop, so
                        // the dictionary is not being enumerated while values are changed.
                        l_arrControlKeys.Add(l_objIdictionaryEnumerator.Key.ToString());
                    }

                }
                foreach (Object l_objkey in l_arrControlKeys)
                {
                    if (l_objkey.ToString().IndexOf("eb") != -1)
                    {
                        // Plain assignment instead of +=, so each set replaces the result, and the
                        // loop stops at the first failure.
                        l_objresult = SetControlValue((string)l_objkey, "");

                    }
                    else if (l_objkey.ToString().IndexOf("cb") != -1)
                    {
                        l_objresult = SetControlValue((string)l_objkey, false);
                    }
                    else
                    {
                        // For a search range, each EditBox among its items is emptied by sending a
                        // client command with the box's ID.
                        SearchRange l_srControl = GetControlValue((string)l_objkey) as SearchRange;
                        foreach (object l_objSearchRangeControl in l_srControl.Items)
                        {
                            if (l_objSearchRangeControl is EditBox)
                            {
                                Page.AddCommand(new CmdSetControlValue(((EditBox)l_objSearchRangeControl).ID, ""));
                            }
                        }
                    }
                    if (!l_objresult.IsSuccess)
                    {
                        break;
                    }

                }
            }
            object l_oDDBStatus = GetDecoratedName(m_ddbStatus);
            object l_oDDBNSFType = GetDecoratedName("ddbNSFType");
            object l_oFilePAth = GetDecoratedName(m_ebFILEPATH);
            if (l_oDDBStatus != null)
            {
                // The status and NSF type drop-downs are set back to their first entry, 0.
                l_objresult += SetControlValueContaining(m_ddbStatus, 0);
            }
            if (l_oDDBStatus != null)
            {
                l_objresult += SetControlValueContaining("ddbNSFType", 0);
            }
            if (l_oFilePAth != null)
            {
                INSFImportSetup l_objNSFIportSetup = this.CompList.GetByID(m_INSFImportSetup) as INSFImportSetup;
                if (l_objNSFIportSetup != null)
                {
                    // The file path box gets back the folder stored in the setup component rather
                    // than staying empty.
                    l_objresult += SetControlValueContaining(m_ebFILEPATH, l_objNSFIportSetup.NSFFilePath);
                }
            }
            return l_objresult;
        }


        #endregion


        #region Private Methods

        /// <summary>
        /// Assigns the color to each cell depending on the reurncode
        /// </summary>
        /// <param name="gdCategoryGrid"></param>
        /// <param name="dtNSFImportActivityDetails"></param>
        /// <param name="gsCategoryGridState"></param>
        /// <returns></returns>
        private Result AssignColorToNSFGrid(Grid gdCategoryGrid, ref DataTable dtNSFImportActivityDetails, GridState gsCategoryGridState)
        {

            // Colors each row's return-code cell with the background and text colors of the
            // reversal reason stored for that code.
            Result l_objresult = Result.Success;
            //Assigning color for reurn reason code column
            IPaymentReversalReason objPaymentReversalReason =
                    ServerApplication.NewComponent("Welririx.Billing.PaymentReversalReason", CurrentUser) as
                    IPaymentReversalReason;
            if (objPaymentReversalReason != null)
            {
                // DefaultView.Table is the table itself, so every row is colored, including rows
                // the current RowFilter hides.
                foreach (DataRow l_objDataRow in dtNSFImportActivityDetails.DefaultView.Table.Rows)
                {
                    // The reason component is cleared and loaded again for each row by the row's
                    // gcReturnCode.
                    l_objresult += objPaymentReversalReason.Clear();
                    if (l_objresult.IsSuccess)
                    {
                        objPaymentReversalReason.Code = Converter.CastToString(l_objDataRow["gcReturnCode"]);
                        l_objresult += objPaymentReversalReason.LoadByKey();
                    }
                    if (l_objresult.IsSuccess)
                    {
                        // A Grid, when given, takes priority over the GridState; callers pass one
                        // of them and null for the other.
                        if (gdCategoryGrid != null)
                        {
                            l_objresult += gdCategoryGrid.SetCellBackground(Converter.CastToString(l_objDataRow["gcImportAcitvityDetailsKey"]), "gcReturnCode", objPaymentReversalReason.ReturnReasonCodeBackgroundColor);
                            l_objresult += gdCategoryGrid.SetCellForeground(Converter.CastToString(l_objDataRow["gcImportAcitvityDetailsKey"]), "gcReturnCode", objPaymentReversalReason.ReturnReasonCodeTextColor);
                        }
                        else if (gsCategoryGridState != null)
                        {
                            l_objresult += gsCategoryGridState.SetCellBackground(Converter.CastToString(l_objDataRow["gcImportAcitvityDetailsKey"]), "gcReturnCode", objPaymentReversalReason.ReturnReasonCodeBackgroundColor);
                            l_objresult += gsCategoryGridState.SetCellForeground(Converter.CastToString(l_objDataRow["gcImportAcitvityDetailsKey"]), "gcReturnCode", objPaymentReversalReason.ReturnReasonCodeTextColor);
                        }

                    }
                    // The first failing clear, load or color call stops the loop.
                    if (!l_objresult.IsSuccess)
                    {
                        break;
                    }

                }
            }
            else
            {
                l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Null PaymentReversalReason component in AssignColorToNSFGrid().");
            }

            return l_objresult;
        }

        private Result DisplayMessage(string p_sMsgID, CmdShowMessageBox.MessageBoxType p_msgType, string p_sMessageValues)
        {
            string l_sMsgString;
            Result l_objresult = Result.Success;
            // The message ID doubles as the text shown when no localized string is loaded.
            l_sMsgString = p_sMsgID;
            //if condition is added to avoid WindowProcessChildren while entering into the landing page
            if (ServerApplication.Strings != null)
            {
                l_objresult += LoadLocalString(ref l_sMsgString, p_sMsgID);
            }
            if (!p_sMessageValues.Equals(NullDefault.StringDefault))
            {
                // The localized text is used as a format string with one argument; for example, a
                // text holding {0} with value "2" shows 2 in its place.
                l_sMsgString = String.Format(l_sMsgString, p_sMessageValues);
            }
            if (l_objresult.IsSuccess && l_sMsgString != null && l_sMsgString.Length > 0)
            {
                // Nothing is shown when loading failed or the text ended up empty; otherwise the
                // box is 500 by 200.
                l_objresult += OpenMessageBox(l_sMsgString, p_msgType, 500, 200, true);
            }
            return l_objresult;
        }

        /// <summary>
        /// Displaying the group area at the begining with the total records found and
        /// its retrun reason codes detail records.
        /// </summary>
        /// <param name="dtNSFImportActivityDetails"></param>
        /// <param name="enType"></param>
        /// <returns></returns>
        private Result DisplaySummaryNSFImportActivityDetails(ref DataTable dtNSFImportActivityDetails, TabType enType, bool p_bShowReviewed)
        {
            Result l_objresult = Result.Success;
            // The summary control is swapped into "ucc" + tab type + "Summary", for example
            // "uccUnresolvedSummary"; both group areas are then emptied, so repeated calls do not
            // stack rows.
            l_objresult += SwapView("ucc" + enType + "Summary", PagePath + m_ASCXGROUPAREA);
            GroupArea l_gaSummaryGroupArea = (GroupArea)FindControl("gaDetailsSummary");
            l_gaSummaryGroupArea.Controls.Clear();

            GroupArea l_gaSummaryInnerGroupArea = (GroupArea)FindControl("gaDetailsSummaryInner");
            l_gaSummaryInnerGroupArea.Controls.Clear();
            if (l_objresult.IsSuccess)
            {

                DynamicGUI l_objDynamicGUI = new DynamicGUI(l_gaSummaryGroupArea);
                l_objDynamicGUI.SetToDefaultParent();
                string l_sCriteriaSummary = NullDefault.StringDefault;
                // The same criteria as the tab RowFilters are used, so the counts match the rows
                // the grid shows.
                if (enType == TabType.Resolved)
                {
                    l_sCriteriaSummary = "gcIsResolved = 'Y' ";
                }
                else if (enType == TabType.Unresolved)
                {
                    if (p_bShowReviewed)
                    {
                        // gcException already holds the descriptive text at this point, which is
                        // why the compare goes through DescriptiveEnumString.
                        l_sCriteriaSummary = "gcIsResolved = 'N'  AND gcException <>'" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.FileHeaderRecordMissing)) + "'";
                    }
                    else
                    {
                        l_sCriteriaSummary = "gcIsResolved = 'N' AND  gcIsReviewed='N' AND gcException <>'" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.FileHeaderRecordMissing)) + "'";
                    }
                }
                else if (enType == TabType.Exceptions)
                {
                    l_sCriteriaSummary = "gcException ='" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.FileHeaderRecordMissing)) + "'";
                }
                DataRow[] l_drSelectedGroupSummary = dtNSFImportActivityDetails.Select(l_sCriteriaSummary);
                // The header row shows the total; in the header branch
                // DisplayReturnReasonCodesSummaryRow builds its own "There are N ..." text and
                // does not use this caption.
                l_objresult += DisplayReturnReasonCodesSummaryRow(l_objDynamicGUI,
                    Converter.CastToString(l_drSelectedGroupSummary.Length) + " " + Converter.CastToString(enType) + " Payments"
                                                          , string.Empty, "gaDetailsSummary", true, enType, l_drSelectedGroupSummary.Length);
                if (l_objresult.IsSuccess && l_drSelectedGroupSummary.Length > 0)
                {
                    if (enType != TabType.Exceptions)
                    {
                        // ToTable(true, "gcReturnCode") yields each distinct return code among the
                        // matching rows; for example, codes A, A and B give the rows A and B.
                        DataView l_dtNSFImportActivityDetailsSummary = new DataView(dtNSFImportActivityDetails, l_sCriteriaSummary, "", DataViewRowState.CurrentRows);
                        DataTable l_dtNSFImportActivityDetailsSummaryTable = l_dtNSFImportActivityDetailsSummary.ToTable(true, "gcReturnCode");
                        DynamicGUI l_objDynamicGUIInner = new DynamicGUI(l_gaSummaryInnerGroupArea);
                        foreach (DataRow l_dataRow in l_dtNSFImportActivityDetailsSummaryTable.Rows)
                        {
                            // Each code's count repeats the tab criteria and adds the code; with
                            // A, A and B, the child rows read 2 A and 1 B. The Exceptions tab
                            // shows only the header.
                            DataRow[] l_iCountPayments = dtNSFImportActivityDetails.Select(l_sCriteriaSummary + " AND gcReturnCode = '" + l_dataRow["gcReturnCode"] + "'");
                            l_objresult += DisplayReturnReasonCodesSummaryRow(l_objDynamicGUIInner, Converter.CastToString(l_dataRow["gcReturnCode"]), Converter.CastToString(l_dataRow["gcReturnCode"]), "gaDetailsSummaryInner", false, enType, l_iCountPayments.Length);
                        }
                    }
                }
            }
            return l_objresult;
        }
        /// <summary>
        /// Gets the Individual payments detail.
        /// </summary>
        /// <returns>The status result</returns>
        private Result GetIndividualPaymentsDetails()
        {
            Result l_objresult = Result.Success;
            DataTable l_objTable = new DataTable();
            // The drop-down values are read as strings; a value that is not a string becomes null,
            // which matches none of the status or type cases below.
            string l_sDDBStatus = GetControlValueContaining(m_ddbStatus) as string;
            string l_sDDBNSFType = GetControlValueContaining("ddbNSFType") as string;
            DBOperativeCollection l_cDBOperativeCollection = new DBOperativeCollection();


            INSFImportActivityDetails l_objNSFImportActivityDetails = CompList.GetByID(m_NSFIMPORTACTIVITY) as INSFImportActivityDetails;
            INSFImportActivityDetailsCollection l_objNSFImportActivityDetailsCollection = CompList.GetByID(m_NSFIMPORTACTIVITIES) as INSFImportActivityDetailsCollection;
            if (l_objNSFImportActivityDetails != null)
            {
                // Both dates are converted from the boxes, and each bound is added only when it
                // differs from the default date.
                var ldtFromDate = Convert.ToDateTime(GetControlValueContaining("ebReceivedDateFrom"));
                var ldtToDate = Convert.ToDateTime(GetControlValueContaining("ebReceivedDateTo"));
                // An account identifier and an employee ID together are rejected with a warning,
                // and no search runs.
                if (l_objNSFImportActivityDetails.AccountIdentifier != NullDefault.StringDefault
                    && l_objNSFImportActivityDetails.Employee.EmployeeID != NullDefault.StringDefault)
                {
                    l_objresult += DisplayMessage("InvalidSearchCriteria", CmdShowMessageBox.MessageBoxType.Warning, NullDefault.StringDefault);
                }
                else
                {
                    if (ldtFromDate != NullDefault.DateTimeDefault)
                    {
                        l_cDBOperativeCollection.Add(
                            new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.TRANSACTIONDATE", ComparisonOperator.GreaterThanEquals, ldtFromDate));
                    }
                    if (ldtToDate != NullDefault.DateTimeDefault)
                    {
                        l_cDBOperativeCollection.Add(
                            new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.TRANSACTIONDATE", ComparisonOperator.LessThanEquals, ldtToDate));
                    }
                    if (l_objNSFImportActivityDetails.AccountIdentifier != NullDefault.StringDefault)
                    {
                        // Account, return code, employee and check number filters all use
                        // StartsWith, so partial values match by prefix.
                        l_cDBOperativeCollection.Add(
                            new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.AccountIdentifier"
                                                                               , ComparisonOperator.StartsWith, l_objNSFImportActivityDetails.AccountIdentifier));
                    }
                    if (l_objNSFImportActivityDetails.ReturnReasonCode != NullDefault.StringDefault)
                    {
                        l_cDBOperativeCollection.Add(
                            new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.ReturnReasonCode"
                                                                            , ComparisonOperator.StartsWith, l_objNSFImportActivityDetails.ReturnReasonCode));
                    }

                    if (l_objNSFImportActivityDetails.Employee.EmployeeID != NullDefault.StringDefault)
                    {
                        l_cDBOperativeCollection.Add(
                            new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.Employee.EmployeeID"
                                                                            , ComparisonOperator.StartsWith, l_objNSFImportActivityDetails.Employee.EmployeeID));
                    }

                    if (l_objNSFImportActivityDetails.CheckNumber != NullDefault.StringDefault)
                    {
                        l_cDBOperativeCollection.Add(
                            new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.CheckNumber"
                                                                            , ComparisonOperator.StartsWith, l_objNSFImportActivityDetails.CheckNumber));
                    }

                    double ldFromAmount = NullDefault.DoubleDefault;
                    double ldToAmount = NullDefault.DoubleDefault;
                    ldFromAmount = Converter.CastToDouble(GetControlValueContaining("ebPayAmountFrom"));
                    ldToAmount = Converter.CastToDouble(GetControlValueContaining("ebPayAmountTo"));
                    // Both amount bounds are inclusive, as the date bounds are.
                    if (ldFromAmount != NullDefault.DoubleDefault)
                    {
                        l_cDBOperativeCollection.Add(
                        new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.Amount"
                                                                               , ComparisonOperator.GreaterThanEquals, ldFromAmount));
                    }
                    if (ldToAmount != NullDefault.DoubleDefault)
                    {
                        l_cDBOperativeCollection.Add(
                        new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.Amount"
                                                                               , ComparisonOperator.LessThanEquals, ldToAmount));
                    }
                    if (Converter.CastToInt(GetControlValueContaining("ebNSFActivity")) > 1)
                    {
                        // The same activity-key rule as GetImportFileDetails: only values above 1
                        // add a filter.
                        l_cDBOperativeCollection.Add(
                        new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.NSFImportActivity.NSFImportActivityKey"
                                                                               , ComparisonOperator.Equals, Converter.CastToInt(GetControlValueContaining("ebNSFActivity"))));
                    }
                    // The count is tested before the status and type filters are added, so those
                    // two filters never decide whether a search runs.
                    if (l_cDBOperativeCollection.Count != NullDefault.IntDefault)
                    {
                        // Status "0" keeps resolved rows; "1" and "2" keep unresolved rows that
                        // are not yet reviewed or already reviewed.
                        if (l_sDDBStatus == "0")
                        {
                            l_cDBOperativeCollection.Add(
                                new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.IsResolved", ComparisonOperator.Equals, "Y"));
                        }
                        else if (l_sDDBStatus == "1")
                        {
                            l_cDBOperativeCollection.Add(
                                new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.IsResolved", ComparisonOperator.Equals, "N"));
                            l_cDBOperativeCollection.Add(
                                new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.IsReviewed", ComparisonOperator.Equals, "N"));
                        }
                        else if (l_sDDBStatus == "2")
                        {
                            l_cDBOperativeCollection.Add(
                                new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.IsResolved", ComparisonOperator.Equals, "N"));
                            l_cDBOperativeCollection.Add(
                                new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.IsReviewed", ComparisonOperator.Equals, "Y"));
                        }
                        // Type "1" keeps IsAuto = Y, type "2" keeps IsAuto = N, and any other
                        // value adds no filter.
                        if (l_sDDBNSFType == "1")
                        {
                            l_cDBOperativeCollection.Add(
                                 new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.IsAuto", ComparisonOperator.Equals, "Y"));
                        }
                        else if (l_sDDBNSFType == "2")
                        {
                            l_cDBOperativeCollection.Add(
                                 new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.IsAuto", ComparisonOperator.Equals, "N"));
                        }
                        // The grid control is swapped in before the query, because its buttons and
                        // grid are found below with FindControl.
                        l_objresult += SwapView(m_DISPLAYGRIDCONTAINER, PagePath + "/" + m_INDIVIDUALPAYMENTDETAILGRIDCONTROL);
                        if (l_objresult.IsSuccess)
                        {
                            Button l_btnReRun = FindControl("btnReRun_IndividualPayments") as Button;
                            Button l_btnReviwed = FindControl("btReviewed_IndividualPayments") as Button;
                            // Resolved rows cannot be rerun or reviewed, so both buttons are
                            // hidden; already reviewed rows only lose the Reviewed button.
                            if (l_sDDBStatus == "0")
                            {
                                l_btnReRun.Visible = false;
                                l_btnReviwed.Visible = false;
                            }
                            else if (l_sDDBStatus == "2")
                            {
                                l_btnReviwed.Visible = false;
                            }
                            //Loading the Grid.
                            l_objresult += l_objNSFImportActivityDetailsCollection.LoadImportActivityDetails(ref l_objTable, l_cDBOperativeCollection);
                            if (l_objresult.IsSuccess && l_objTable != null)
                            {
                                // Enum names in the exception and payment type columns become
                                // their descriptive text, which the row filters and
                                // AssignColorToNSFGrid compare against.
                                l_objresult += SetEnumStringForPaymentTypeAndExceptionType(ref l_objTable);
                                if (l_objresult.IsSuccess)
                                {
                                    Grid l_grdImportIndividualPaymentsDetails = (Grid)FindControl("gdIndividualPaymentsDetails");
                                    if (l_grdImportIndividualPaymentsDetails != null)
                                    {
                                        l_objresult += l_grdImportIndividualPaymentsDetails.AddData(l_objTable);
                                        if (l_objresult.IsSuccess)
                                        {
                                            l_objresult += AssignColorToNSFGrid(l_grdImportIndividualPaymentsDetails, ref l_objTable, null);
                                            // The table is saved only after binding and coloring
                                            // succeed; UpdateRecordsInNSFImportActivityDataTable
                                            // patches this saved copy after a rerun.
                                            SaveStateValue(m_dtIMPORTFILEDATATABLE, l_objTable);
                                        }
                                    }
                                    else
                                    {
                                        l_objresult += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Information, "DataGrid could not be found.");
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        l_objresult += DisplayMessage("SelectCriteria", CmdShowMessageBox.MessageBoxType.Warning, NullDefault.StringDefault);
                    }
                }
            }
            return l_objresult;
        }

        private Result FilterDataTableForTabType(string p_sProcessGridName, TabType p_eTabType, bool p_bShowReviewed)
        {
            Result l_objResult = Result.Success;
            // The saved table only has to exist; the filter itself is set on the table bound to
            // the grid.
            GridState l_grdDataTableGrid = GetControlValueContaining(GetDecoratedName(p_sProcessGridName)) as GridState;
            object l_objTableNSFImportActivity = GetStateValue(m_dtIMPORTFILEDATATABLE);
            if (l_objTableNSFImportActivity != null)
            {
                DataTable l_dtNSFImportActivity = l_grdDataTableGrid.Data.Table;
                if (p_eTabType == TabType.Resolved)
                {
                    l_dtNSFImportActivity.DefaultView.RowFilter = "gcIsResolved = 'Y' ";
                }
                else if (p_eTabType == TabType.Unresolved)
                {
                    if (p_bShowReviewed)
                    {
                        l_dtNSFImportActivity.DefaultView.RowFilter = "gcIsResolved = 'N'  AND gcException <>'" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.FileHeaderRecordMissing)) + "'";
                    }
                    else
                    {
                        l_dtNSFImportActivity.DefaultView.RowFilter = "gcIsResolved = 'N' AND  gcIsReviewed='N' AND gcException <>'" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.FileHeaderRecordMissing)) + "'";
                    }
                }
                else if (p_eTabType == TabType.Exceptions)
                {
                    l_dtNSFImportActivity.DefaultView.RowFilter = "gcException ='" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.FileHeaderRecordMissing)) + "'";
                }
                // Already converted values contain spaces and are skipped, so running the
                // conversion again on the same table changes nothing.
                l_objResult += SetEnumStringForPaymentTypeAndExceptionType(ref l_dtNSFImportActivity);
                l_objResult += DisplaySummaryNSFImportActivityDetails(ref l_dtNSFImportActivity, p_eTabType, p_bShowReviewed);
            }
            return l_objResult;
        }
        private Result LoadImportFileDetails(string p_sProcessGridName, TabType p_eTabType)
        {
            Result l_objresult = Result.Success;
            var l_objtable = GetStateValue(m_dtIMPORTFILEDATATABLE);
            bool l_bShowReviewed = NullDefault.BoolDefault;
            if (l_objtable != null)
            {
                // Filtering and conversion work on a copy, so the table saved in state keeps its
                // rows and values as they are.
                DataTable l_dtNSFImportActivity = ((DataTable)l_objtable).Copy();
                if (l_objresult.IsSuccess)
                {
                    l_objresult += SetEnumStringForPaymentTypeAndExceptionType(ref l_dtNSFImportActivity);
                }
                if (p_eTabType == TabType.Resolved)
                {
                    l_dtNSFImportActivity.DefaultView.RowFilter = "gcIsResolved = 'Y' ";
                }
                else if (p_eTabType == TabType.Unresolved)
                {
                    // The check box value wins; without it the remembered state is used, and
                    // without either the default applies.
                    object l_oShowReviewed = GetControlValueContaining(m_cbSHOWREVIEWED);
                    if (l_oShowReviewed != null)
                    {
                        l_bShowReviewed = Converter.StringToBoolean(Converter.CastToString(l_oShowReviewed));
                    }
                    else
                    {
                        object l_bShowReviewedFlagState = GetStateValue(m_SVShowReviewdFlag);
                        if (l_bShowReviewedFlagState != null)
                        {
                            l_bShowReviewed = (bool)l_bShowReviewedFlagState;
                        }
                    }
                    CheckBox l_cbShowReviewed = FindControl(m_cbSHOWREVIEWED) as CheckBox;
                    if (l_cbShowReviewed != null)
                    {
                        // The check box is set to the choice actually used, so the page shows the
                        // filter in force.
                        l_cbShowReviewed.Checked = l_bShowReviewed;
                    }
                    if (l_bShowReviewed)
                    {
                        l_dtNSFImportActivity.DefaultView.RowFilter = "gcIsResolved = 'N' AND gcException <>'" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.FileHeaderRecordMissing)) + "'";
                    }
                    else
                    {
                        l_dtNSFImportActivity.DefaultView.RowFilter = "gcIsResolved = 'N' AND  gcIsReviewed='N' AND gcException <>'" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.FileHeaderRecordMissing)) + "'";
                    }
                }
                else if (p_eTabType == TabType.Exceptions)
                {
                    l_dtNSFImportActivity.DefaultView.RowFilter = "gcException ='" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.FileHeaderRecordMissing)) + "'";
                }
                // The summary is built from the filtered copy, before the grid is bound.
                l_objresult += DisplaySummaryNSFImportActivityDetails(ref l_dtNSFImportActivity, p_eTabType, l_bShowReviewed);
                //Display the import activity and its link to the import setup.
                if (l_objresult.IsSuccess)
                {
                    //Get the Gridstate control instance and assign the returned datatable to grid.
                    Grid l_grdImportFileDetails = (Grid)FindControl(p_sProcessGridName);
                    if (l_grdImportFileDetails != null)
                    {
                        // The grid is bound to the filtered copy, then its return-code cells are
                        // colored.
                        l_objresult += l_grdImportFileDetails.AddData(l_dtNSFImportActivity);
                        if (l_objresult.IsSuccess)
                        {
                            l_objresult += AssignColorToNSFGrid(l_grdImportFileDetails, ref l_dtNSFImportActivity, null);
                        }
                    }
                    else
                    {
                        l_objresult += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Information, "DataGrid could not be found.");
                    }
                }
            }
            else
            {
                l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "State value could not be retrieved");
            }
            return l_objresult;
        }
        /// <summary>
        /// Method which loads the NSFImport table detail and sets its value with its respective fields.
        /// </summary>
        /// <returns></returns>
        private Result LoadNSFImportSetup()
        {
            Result l_objresult = Result.Success;
            INSFImportSetupCollection l_objNSFImportSetupCollection = NewComponent(m_INSFImportSetupFieldsMoniker, CurrentUser) as INSFImportSetupCollection;
            if (l_objNSFImportSetupCollection != null)
            {
                // All setup records are loaded, but only the first is copied into the CompList
                // component; with none loaded, the component is left as it is and no result is
                // added.
                l_objresult += l_objNSFImportSetupCollection.Load();
                if (l_objresult.IsSuccess && l_objNSFImportSetupCollection.Count>NullDefault.IntDefault)
                {
                    INSFImportSetup l_objNSFImportSetup = CompList.GetByID(m_INSFImportSetup) as INSFImportSetup;
                    if (l_objNSFImportSetup != null)
                    {
                        l_objresult += l_objNSFImportSetup.CopyFrom(l_objNSFImportSetupCollection[0]);
                    }
                    else
                    {
                        l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Null objINSFImportSetup Object in complist in RenderNSFImportPageControls");
                    }
                }
            }
            else
            {
                l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Null objNSFImportSetupCollection Object in RenderNSFImportPageControls");
            }
            return l_objresult;
        }
        /// <summary>
        /// Method sets the effective string value from enum for paymentType and ExceptionType.
        /// </summary>
        /// <param name="p_dtNSFImportActivityDetails"></param>
        /// <returns></returns>
        private Result SetEnumStringForPaymentTypeAndExceptionType(ref DataTable p_dtNSFImportActivityDetails)
        {
            Result l_objResult = Result.Success;
            foreach (DataRow l_objDataRow in p_dtNSFImportActivityDetails.Rows)
            {
                // A value is parsed only when it is non-empty and has no space, so rows already
                // turned into descriptive text are left alone.
                NSFProcessException l_eNSFProcessException;
                NSFPaymentType l_eNSFPaymentType;
                ////Setting display string for enum exception type.
                if (Converter.CastToString(l_objDataRow["gcException"]) != null
                    && Converter.CastToString(l_objDataRow["gcException"]) != NullDefault.StringDefault
                    && Converter.CastToString(l_objDataRow["gcException"]).IndexOf(" ") < 0)
                {
                    // Enum.Parse needs the column to hold an exact member name of the enum.
                    l_eNSFProcessException = (NSFProcessException)Enum.Parse(typeof(NSFProcessException), Converter.CastToString(l_objDataRow["gcException"]));
                    l_objDataRow["gcException"] = DescriptiveEnumString(Converter.CastToString(l_eNSFProcessException));
                }
                ////Setting display string for enum payment type.
                if (Converter.CastToString(l_objDataRow["gcPaymentType"]) != null
                    && Converter.CastToString(l_objDataRow["gcPaymentType"]).IndexOf(" ") < 0
                    && Converter.CastToString(l_objDataRow["gcPaymentType"]) != NullDefault.StringDefault)
                {
                    l_eNSFPaymentType = (NSFPaymentType)Enum.Parse(typeof(NSFPaymentType), Converter.CastToString(l_objDataRow["gcPaymentType"]));
                    l_objDataRow["gcPaymentType"] = DescriptiveEnumString(Converter.CastToString(l_eNSFPaymentType));
                }
            }
            return l_objResult;
        }
        /// <summary>
        /// This method returns the string comprising of seperated words for the recieved concatenated string.
        /// </summary>
        /// <param name="p_sEnumName"></param>
        /// <returns></returns>
        private string DescriptiveEnumString(string p_sEnumName)
        {
            string l_sEnumDescriptiveName = NullDefault.StringDefault;
            // The name is compared with its upper-cased copy character by character, so a space
            // goes in before every character after the first that is unchanged by ToUpper:
            // capitals, and also digits and punctuation. For example "FileHeaderRecordMissing"
            // becomes "File Header Record Missing". A name with no such character, or of length 0
            // or 1, is returned unchanged.
            string l_sUpperCaseEnumName = p_sEnumName.ToUpper();
            // i counts the spaces inserted so far, so position j of the original name sits at j +
            // i in the built string.
            int i = 0;
            for (int j = 1; j < p_sEnumName.Length; j++)
            {
                if (p_sEnumName[j] == l_sUpperCaseEnumName[j])
                {
                    if (l_sEnumDescriptiveName != NullDefault.StringDefault)
                    {
                        // For example, "FileHeaderRecord" first becomes "File HeaderRecord" with i
                        // = 1; at j = 10, Substring(0, 11) keeps "File Header", and " Record" is
                        // added.
                        l_sEnumDescriptiveName = l_sEnumDescriptiveName.Substring(0, j + i) + " " + p_sEnumName.Substring(j);
                        i = i + 1;
                    }
                    else
                    {
                        l_sEnumDescriptiveName = p_sEnumName.Substring(0, j) + " " + p_sEnumName.Substring(j);
                        i = i + 1;
                    }
                }
            }
            // When no space was inserted, the original name is returned.
            return l_sEnumDescriptiveName != NullDefault.StringDefault ? l_sEnumDescriptiveName : p_sEnumName;
        }
        /// <summary>
        /// This method will update the datatable bound to grid with the updated value.
        /// </summary>
        /// <param name="p_objNSFImportActivityDetails"></param>
        /// <returns></returns>
        private Result UpdateRecordsInNSFImportActivityDataTable(INSFImportActivityDetails p_objNSFImportActivityDetails)
        {
            Result l_objresult = Result.Success;
            // The rerun row is patched in the Resolved grid, the Unresolved grid, the saved state
            // table and the individual payments grid in that order; each later step runs only
            // after success.
            GridState l_gsResolvedGridState = GetControlValueContaining(m_gdRESOLVEDIMPORTFILESGrid) as GridState;
            if (l_gsResolvedGridState != null)
            {
                DataView l_dvGridNSFImportActivityDetails = l_gsResolvedGridState.Data.Table.DefaultView;
                // Rows are matched by their numeric key; a grid without that key just has no rows
                // to patch.
                DataRow[] l_dtDtNSFImportActivityDetailsRows = l_dvGridNSFImportActivityDetails.Table.Select("gcImportAcitvityDetailsKey=" + p_objNSFImportActivityDetails.NSFImportActivityDetailsKey);
                l_objresult += SetRerunUpdatedValueInDataRow(ref l_dtDtNSFImportActivityDetailsRows, p_objNSFImportActivityDetails);
            }

            if (l_objresult.IsSuccess)
            {
                GridState l_gsUnresolvedGridState = GetControlValueContaining("gdUnresolvedFileDetails") as GridState;
                if (l_gsUnresolvedGridState != null)
                {
                    DataView l_dvGridNSFImportActivityDetails = l_gsUnresolvedGridState.Data.Table.DefaultView;
                    DataRow[] l_dtDtNSFImportActivityDetailsRows = l_dvGridNSFImportActivityDetails.Table.Select("gcImportAcitvityDetailsKey=" + p_objNSFImportActivityDetails.NSFImportActivityDetailsKey);
                    l_objresult += SetRerunUpdatedValueInDataRow(ref l_dtDtNSFImportActivityDetailsRows, p_objNSFImportActivityDetails);
                }
            }

            if (l_objresult.IsSuccess)
            {
                var l_objtable = GetStateValue(m_dtIMPORTFILEDATATABLE);
                if (l_objtable != null)
                {
                    DataTable l_dtNSFImportActivity = (DataTable)l_objtable;

                    DataRow[] l_dtDtNSFImportActivityDetailsRows = l_dtNSFImportActivity.Select("gcImportAcitvityDetailsKey=" + p_objNSFImportActivityDetails.NSFImportActivityDetailsKey);
                    l_objresult += SetRerunUpdatedValueInDataRow(ref l_dtDtNSFImportActivityDetailsRows, p_objNSFImportActivityDetails);

                    // The saved table's changes are committed before it is stored back in state.
                    l_dtNSFImportActivity.AcceptChanges();
                    SaveStateValue(m_dtIMPORTFILEDATATABLE, l_dtNSFImportActivity);

                }


            }

            if (l_objresult.IsSuccess)
            {
                GridState l_gsIndividualGridState = GetControlValueContaining("gdIndividualPaymentsDetails") as GridState;
                if (l_gsIndividualGridState != null)
                {
                    DataView l_dvGridNSFImportActivityDetails = l_gsIndividualGridState.Data.Table.DefaultView;
                    DataRow[] l_dtDtNSFImportActivityDetailsRows = l_dvGridNSFImportActivityDetails.Table.Select("gcImportAcitvityDetailsKey=" + p_objNSFImportActivityDetails.NSFImportActivityDetailsKey);
                    l_objresult += SetRerunUpdatedValueInDataRow(ref l_dtDtNSFImportActivityDetailsRows, p_objNSFImportActivityDetails);
                    // In the individual payments grid, rows resolved by the rerun are hidden at
                    // once.
                    l_dvGridNSFImportActivityDetails.RowFilter = "gcIsResolved ='N'";
                }
            }
            return l_objresult;
        }
        /// <summary>
        /// Method Set the value for a specific data row
        /// </summary>
        /// <param name="p_dtDtNSFImportActivityDetailsRows"></param>
        /// <param name="p_objNSFImportActivityDetails"></param>
        /// <returns></returns>
        private Result SetRerunUpdatedValueInDataRow(ref DataRow[] p_dtDtNSFImportActivityDetailsRows, INSFImportActivityDetails p_objNSFImportActivityDetails)
        {
            Result l_objresult = Result.Success;
            // The payment is loaded by the details' PaymentIdentifier to get its trace number and
            // account key; the other columns come from the details component.
            IPayment l_objPayment = ServerApplication.NewComponent("Welririx.Billing.Payment", CurrentUser) as IPayment;
            foreach (DataRow l_dtDtNSFImportActivityDetailsRow in p_dtDtNSFImportActivityDetailsRows)
            {
                l_objresult += l_objPayment.Clear();
                l_objPayment.PaymentKey = p_objNSFImportActivityDetails.PaymentIdentifier;
                l_objresult += l_objPayment.LoadByKey();
                if (l_objPayment != null)
                {
                    l_dtDtNSFImportActivityDetailsRow["gcPaymentBatchIdentifier"] = p_objNSFImportActivityDetails.PaymentBatch.Number;
                    l_dtDtNSFImportActivityDetailsRow["gcPaymentBatchKey"] = p_objNSFImportActivityDetails.PaymentBatch.BatchKey;
                    l_dtDtNSFImportActivityDetailsRow["gcPaymentIdentifier"] = p_objNSFImportActivityDetails.PaymentIdentifier;
                    l_dtDtNSFImportActivityDetailsRow["gcPaymentTrace"] = l_objPayment.TraceNumber;
                    l_dtDtNSFImportActivityDetailsRow["gcAmount"] = p_objNSFImportActivityDetails.Amount;
                    l_dtDtNSFImportActivityDetailsRow["gcAccountKey"] = l_objPayment.Account.AccountKey;
                    l_dtDtNSFImportActivityDetailsRow["gcAccountIdentifier"] = p_objNSFImportActivityDetails.AccountIdentifier;
                    l_dtDtNSFImportActivityDetailsRow["gcDateOfTransaction"] = p_objNSFImportActivityDetails.TransactionDate.Date;
                    l_dtDtNSFImportActivityDetailsRow["gcComment"] = p_objNSFImportActivityDetails.Notes;
                    // Flags are written as "Y" or "N" because the tab and grid filters compare
                    // against those letters.
                    l_dtDtNSFImportActivityDetailsRow["gcIsCashering"] = p_objNSFImportActivityDetails.IsCasheringBased ? "Y" : "N";
                    l_dtDtNSFImportActivityDetailsRow["gcCheckNumner"] = p_objNSFImportActivityDetails.CheckNumber;
                    l_dtDtNSFImportActivityDetailsRow["gcNSFCreated"] = p_objNSFImportActivityDetails.IsNSFCreated ? "Y" : "N";
                    l_dtDtNSFImportActivityDetailsRow["gcPaymentReversed"] = p_objNSFImportActivityDetails.IsReversed ? "Y" : "N";
                    l_dtDtNSFImportActivityDetailsRow["gcReviewDate"] = p_objNSFImportActivityDetails.ReviewDate.Date;
                    l_dtDtNSFImportActivityDetailsRow["gcIsReviewed"] = p_objNSFImportActivityDetails.IsReviewed ? "Y" : "N";
                    l_dtDtNSFImportActivityDetailsRow["gcReturnCode"] = p_objNSFImportActivityDetails.ReturnReasonCode;
                    // Exception and payment type are written as descriptive text so that the rerun
                    // row matches the same filters as the loaded rows.
                    l_dtDtNSFImportActivityDetailsRow["gcException"] = DescriptiveEnumString(p_objNSFImportActivityDetails.NSFProcessException.ToString());
                    l_dtDtNSFImportActivityDetailsRow["gcEmployee"] = p_objNSFImportActivityDetails.Employee.EmployeeID;
                    l_dtDtNSFImportActivityDetailsRow["gcPaymentType"] = DescriptiveEnumString(Converter.CastToString(p_objNSFImportActivityDetails.NSFImportActivity.PaymentType));
                    l_dtDtNSFImportActivityDetailsRow["gcPaymentWriter"] = NullDefault.StringDefault;
                    l_dtDtNSFImportActivityDetailsRow["gcRerun"] = p_objNSFImportActivityDetails.IsRerun ? "Y" : "N";
                    l_dtDtNSFImportActivityDetailsRow["gcExceptionDescription"] = p_objNSFImportActivityDetails.ExceptionDescription;
                    l_dtDtNSFImportActivityDetailsRow["gcIsResolved"] = p_objNSFImportActivityDetails.IsResolved ? "Y" : "N";
                    l_dtDtNSFImportActivityDetailsRow["gcDataRow"] = p_objNSFImportActivityDetails.DataRow;
                }
            }
            return l_objresult;
        }


        private Result DisplayReturnReasonCodesSummaryRow(DynamicGUI p_objDynamicGUI, string p_sLabelCaption, string p_sReturnResonCode, string p_gaSummeryDetails, bool p_bParentSummery, TabType p_enTabType, int p_sRecordsCount)
        {
            Result l_objresult = Result.Success;
            // A count of 0 adds nothing, so empty tabs and codes get no summary row.
            if (p_sRecordsCount > 0)
            {
                p_objDynamicGUI.SetParent(p_gaSummeryDetails);
                if (p_bParentSummery)
                {
                    if (p_enTabType == TabType.Resolved)
                    {
                        // Resolved rows get a one-field template of width 300 holding only the
                        // count label; the other tabs get three fields of width 500 for the label,
                        // Select All and Clear All.
                        p_objDynamicGUI.AddTextTemplate("ttTemplate" + p_enTabType, "{img:Billing/Payment/NSFImport/Bullet.gif}{0}", 300, false);
                    }
                    else
                    {
                        p_objDynamicGUI.AddTextTemplate("ttTemplate" + p_enTabType, "{img:Billing/Payment/NSFImport/Bullet.gif}{0}{1}{2}", 500, false);
                    }
                    p_objDynamicGUI.SetParent("ttTemplate" + p_enTabType);
                    l_objresult += p_objDynamicGUI.AddLabel("lblTotalPayments" + p_enTabType, "&nbsp&nbsp;There are " + p_sRecordsCount + " " + p_enTabType + " Payments", string.Empty, true, DynamicGUI.ControlAlignment.Left, false, 250);
                    if (l_objresult.IsSuccess && p_enTabType != TabType.Resolved)
                    {
                        // The handler names are passed as strings and the label IDs carry the tab
                        // type, which OnTotalSelectClick and OnTotalClearClick read back from the
                        // source ID; renaming either side breaks the link.
                        l_objresult += p_objDynamicGUI.AddLabel("lblTotalSelectAll_" + p_enTabType, "Select All", "OnTotalSelectClick", true, DynamicGUI.ControlAlignment.Center, false, 75);
                    }
                    if (l_objresult.IsSuccess && p_enTabType != TabType.Resolved)
                    {
                        l_objresult += p_objDynamicGUI.AddLabel("lblTotalClearAll_" + p_enTabType, "Clear All", "OnTotalClearClick", true, DynamicGUI.ControlAlignment.Right, false, 75);
                    }
                }
                else
                {
                    if (p_enTabType == TabType.Resolved)
                    {
                        p_objDynamicGUI.AddTextTemplate("ttChildTemplate" + p_enTabType + p_sLabelCaption, "{img:Billing/Payment/NSFImport/Bullet2.gif}{0}", 300, false);
                    }
                    else
                    {
                        p_objDynamicGUI.AddTextTemplate("ttChildTemplate" + p_enTabType + p_sLabelCaption, "{img:Billing/Payment/NSFImport/Bullet2.gif}{0}{1}{2}", 500, false);
                    }
                    p_objDynamicGUI.SetParent("ttChildTemplate" + p_enTabType + p_sLabelCaption);
                    // The child label reads, for example, "2 A" for two rows with code A.
                    l_objresult += p_objDynamicGUI.AddLabel("lblReturn" + p_enTabType + p_sLabelCaption, " &nbsp;&nbsp;" + p_sRecordsCount + " " + p_sLabelCaption, string.Empty, true, DynamicGUI.ControlAlignment.Left, false, 210);
                    if (p_enTabType != TabType.Resolved)
                    {
                        if (l_objresult.IsSuccess)
                        {
                            // The label ID puts the return code and then the tab type after the
                            // prefix, the order that OnReasonCodeSelectClick and
                            // OnReasonCodeClearClick expect when they split the source ID.
                            l_objresult += p_objDynamicGUI.AddLabel("lblReasonCodeSelectAll_" + p_sLabelCaption + "_" + p_enTabType, "Select All", "OnReasonCodeSelectClick", true, DynamicGUI.ControlAlignment.Center, false, 75);
                        }
                        if (l_objresult.IsSuccess)
                        {
                            l_objresult += p_objDynamicGUI.AddLabel("lblReasonCodeClearAll_" + p_sLabelCaption + "_" + p_enTabType, "Clear All", "OnReasonCodeClearClick", true, DynamicGUI.ControlAlignment.Right, false, 75);
                        }
                    }
                }
            }
            return l_objresult;
        }
        private Result ReviewPayments(GridState p_gsNSFImportActivityDetailsGrid)
        {
            Result l_objresult = Result.Success;
            if (p_gsNSFImportActivityDetailsGrid != null)
            {
                if (p_gsNSFImportActivityDetailsGrid.SelectedRows.Count > 0)
                {
                    INSFImportActivityDetails l_objNSFImportActivityDetails = NewComponent(m_NSFIMPORTACTIVITYDETAILSMoniker, CurrentUser) as INSFImportActivityDetails;
                    if (l_objNSFImportActivityDetails != null)
                    {
                        // When a row fails to update, the failure is counted and the result is
                        // reset to success, so the loop moves on; one warning gives the total.
                        int l_iNotReviewedPaymentsCount = NullDefault.IntDefault;
                        for (int i = 0; i < p_gsNSFImportActivityDetailsGrid.SelectedRows.Count; i++)
                        {
                            // The key is read from the first cell of each selected row, so the key
                            // column has to stay first in these grids.
                            l_objNSFImportActivityDetails.NSFImportActivityDetailsKey = Converter.CastToInt(p_gsNSFImportActivityDetailsGrid.SelectedRows[i].Cells[0].Value);
                            l_objresult += l_objNSFImportActivityDetails.LoadByKey();
                            if (l_objresult.IsSuccess)
                            {
                                l_objNSFImportActivityDetails.IsReviewed = true;
                                // The review date is the date part of the server's current time.
                                l_objNSFImportActivityDetails.ReviewDate = ServerApplication.GetDateNow().Date;
                                l_objresult += l_objNSFImportActivityDetails.Update();
                                if (l_objresult.IsSuccess)
                                {
                                    DataView l_dtv = p_gsNSFImportActivityDetailsGrid.Data.Table.DefaultView;
                                    // The matching rows in the grid's table get the same review
                                    // date and flag, so the view can hide them without a new
                                    // query.
                                    DataRow[] l_objDataRows = l_dtv.Table.Select("gcImportAcitvityDetailsKey ='" + p_gsNSFImportActivityDetailsGrid.SelectedRows[i].Cells[0].Value + "'");
                                    foreach (DataRow l_objDataRow in l_objDataRows)
                                    {
                                        l_objDataRow["gcReviewDate"] = l_objNSFImportActivityDetails.ReviewDate.Date;
                                        l_objDataRow["gcIsReviewed"] = "Y";
                                    }
                                    l_dtv.Table.AcceptChanges();
                                }
                                if (!l_objresult.IsSuccess)
                                {
                                    l_iNotReviewedPaymentsCount += 1;
                                    l_objresult = Result.Success;
                                }
                            }


                        }
                        // For example, two rows failing to update show "PaymentsNotReviewed"
                        // formatted with "2".
                        if (l_objresult.IsSuccess && l_iNotReviewedPaymentsCount > 0)
                        {
                            l_objresult += DisplayMessage("PaymentsNotReviewed", CmdShowMessageBox.MessageBoxType.Warning, Converter.CastToString(l_iNotReviewedPaymentsCount));
                        }
                        if (l_objresult.IsSuccess)
                        {
                            // Refresh runs only when no message step failed and sends the changed
                            // rows to the page.
                            l_objresult += p_gsNSFImportActivityDetailsGrid.Refresh(true);
                        }
                    }
                    else
                    {
                        l_objresult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Information, "Null objNSFImportActivityDetails Object  in OnClickReviewed");
                    }

                }
            }
            else
            {
                l_objresult += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Information, "Null gsCategoryResolved Object in  OnClickReviewed");
            }
            return l_objresult;
        }
        #endregion

        /// <summary>
        /// Member names are built into control IDs and captions, such as "uccUnresolvedSummary",
        /// "lblTotalSelectAll_Unresolved" and "5 Unresolved Payments", and the select handlers
        /// parse them back into grid names such as gdUnresolvedFileDetails; renaming a member
        /// changes all of these.
        /// </summary>
        public enum TabType
        {
            Resolved,
            Unresolved,
            Exceptions
        }
    }
}
