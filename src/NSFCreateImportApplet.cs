using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System.Web.UI;
using System.Drawing;

namespace Welririx.Billing
{
  /// <summary>
  /// Applet containing the business logic for NSF Import APplet.
  /// </summary>
  public partial class NSFCreateImportApplet : VisualApplet
  {
    /// <summary>
    /// Enum for CategoryType for NSF Import Activity Grid
    /// </summary>
    public enum CategoryType
    {
      /// <summary>
      /// Resolved
      /// </summary>
      Resolved = 'R', //R

      /// <summary>
      /// Unresolved
      /// </summary>
      Unresolved = 'U', //U

      /// <summary>
      /// Exceptions tab
      /// </summary>
      Exceptions = 'E', //E

    }

    /// <summary>
    /// Result codes used by this applet
    /// </summary>
    public struct ResultCodesApplet
    {
      public const long NULLComponent = 0L;
      public const long NOTFOUNDControl = 1L;
      public const long NULLCODE = 2L;
      public const long FAILEDLoad = 3L;
      public const long NULLSAVESTATE = 4L;
      public const long FAILEDOperation = 5L;
    }

    #region Constants

    /// <summary>
    /// Page name constant used for NSF Create Import Page
    /// </summary>
    private const string m_PAGE = "NSFCreateImport.aspx";

    /// <summary>
    /// Default directory to be passed for folder directory applet
    /// </summary>
    private const string m_DEFAULTDIRECTORY = @"C:\";

    /// <summary>
    /// String variable to be get the directory path
    /// </summary>
    private const string m_DIRECTROYPATH = "RELATIVEPATH";

    #region Constants for Ascx page custom controls

    /// <summary>
    /// Constant for User Control Tab Page[NSFImportFileDetailsResolvedTab.ascx]
    /// </summary>
    private const string m_ASCXCATEGORYRESOLVED = "/NSFImportFileDetailsResolvedTab.ascx";

    /// <summary>
    /// Constant for User Control Tab Page[NSFImportFileDetailsUnresolvedTab.ascx]
    /// </summary>
    private const string m_ASCXCATEGORYUnresolveD = "/NSFImportFileDetailsUnresolvedTab.ascx";

    /// <summary>
    /// Constant for User Control Tab Page[NSFImportFileDetailsExceptionsTab.ascx]
    /// </summary>
    private const string m_ASCXCATEGORYERROR = "/NSFImportFileDetailsExceptionsTab.ascx";

    /// <summary>
    /// Constant for User Control Tab Page[NSFImportFileDetailsTabs.ascx]
    /// </summary>
    private const string m_ASCXTABPAN = "/NSFImportFileDetailsTabs.ascx";

    /// <summary>
    /// Constant for User Control Group Area Page[NSFImportActivityDetailSummary.ascx]
    /// </summary>
    private const string m_ASCXGROUPAREA = "/NSFImportActivityDetailSummary.ascx";

    /// <summary>
    /// Constant for User Control Page[NSFCreateImportCriteria.ascx]
    /// </summary>
    private const string m_ASCXNSFIMPORTSETUPSECTION = "/NSFCreateImportCriteria.ascx";

    /// <summary>
    /// Constant for User Control Page to make blank page.[NSFImportBlank.ascx] 
    /// </summary>
    private const string M_BLANKPAGE = "/NSFImportBlank.ascx";

    #endregion
    #region Constants(INSF Component)
    /// <summary>
    /// Constant for INSFImportSetup Component
    /// </summary>
    private const string m_INSFImportSetup = "INSFImportSetup";

    /// <summary>
    /// Constant for INSFImportActivity Component
    /// </summary>
    private const string m_INSFImportActivity = "INSFImportActivitry";
    #endregion
    #region Applet Monikers(INSF Monikers)

    /// <summary>
    /// Moniker for NSF(File Serach Applet)
    /// </summary>
    private const string m_FIleDirectoryApplet = "Welririx.Core.DataInput.DirectoryFileSearchApplet";

    /// <summary>
    ///  Constant for folder Directory applet
    /// </summary>
    private const string m_FolderDirectoryApplet = "Welririx.Core.DataOutput.DirectoryFolderPathSearchApplet";

    /// <summary>
    /// Moniker of  Edit Comments applet to Show all information about Comments
    /// </summary>
    private const string m_EDITCommentsApplet = "Welririx.Billing.NSFImportUpdateActivityDetailCommentsApplet";

    /// <summary>
    ///Constant for INSF Activity
    /// </summary>
    private const string m_INSFNSFImportActivityMoniker = "Welririx.Billing.NSFImportActivity";
    /// <summary>
    /// Constant for INSF Activity fields
    /// </summary>
    private const string m_INSFNSFImportActivityFieldsMoniker = "Welririx.Billing.NSFImportActivityCollection";
    /// <summary>
    /// Constant for INSF Setup
    /// </summary>
    private const string m_INSFImportSetupMoniker = "Welririx.Billing.NSFImportSetup";
    /// <summary>
    /// Constant for INSF Setup fields
    /// </summary>
    private const string m_INSFImportSetupFieldsMoniker = "Welririx.Billing.NSFImportSetupCollection";
    /// <summary>
    /// Constant for Gets All Records in NSFImportActivityDetail Table.
    /// </summary>
    private const string m_NSFIMPORTACTIVITYDETAILSCOLLECTIONMoniker = "Welririx.Billing.NSFImportActivityDetailsCollection";


    #endregion
    #region Control Names of Navigation Bar

    /// <summary>
    /// Constant for configured DropDown NSFTemplate
    /// </summary>
    private const string m_DropDownNSFImportTemplate = "ddNSFImportTemplate";

    #endregion
    #region Common (Controle Names)

    /// <summary>
    /// Constant for configured ebNSFFileName
    /// </summary>
    private const string m_EBFILENAME = "ebFileName";

    /// <summary>
    ///  Constant for configured User Control Container[uccTabPan] for UserControl Pages.
    /// </summary>
    private const string m_UCTABPAN = "uccTabPan";

    /// <summary>
    ///  Constant for configured User Control Container[uccSetupSection] for UserControl Pages.
    /// </summary>
    private const string m_UCNSFIMPORTSETUPSECTION = "uccSetupSection";

    /// <summary>
    /// Constant for configured Grid Name m_UCCATEGORYRESOLVED
    /// </summary>
    private const string m_GDCATEGORYRESOLVED = "gdResolvedFileDetails";

    /// <summary>
    /// Constant for configured cbSHOWREVIEWED Checkbox.
    /// </summary>
    private const string m_cbSHOWREVIEWED = "cbShowReviewed";

    #endregion

    #endregion
    #region State Variables

    /// <summary>
    /// State variable to hold the datatable of All ImportActivityDetail Records
    /// </summary>
    private const string m_SVdtNSFImportActivityDetails = "SVdtNSFImportActivityDetails";

    /// <summary>
    /// Constant for SVbNSFImportActivityRerunFlag
    /// </summary>
    private const string m_SVbNSFImportActivityRerunFlag = "m_SVbNSFImportActivityRerunFlag";

    /// <summary>
    /// Constant for ShowReviewdFlag
    /// </summary>
    private const string m_SVShowReviewdFlag = "ShowReviewdFlag";
    #endregion
    #region Overridden VisualApplet Methods

    /// <summary>
    /// Method to override the default implementation SetDefaultValues of Base Class VisualApplet.
    /// </summary>
    protected override Result SetDefaultValues()
    {
      Result returnResult = Result.Success;

      returnResult += base.SetDefaultValues();

      INSFImportSetup objNSFIportSetup = NewComponent(m_INSFImportSetupMoniker, CurrentUser) as INSFImportSetup;
      if (objNSFIportSetup != null)
      {
        CompList.Add(objNSFIportSetup, m_INSFImportSetup); //Create,Add new instance of NSFImportSetup in the compList Collection with Key Name m_INSFIMPORT.
      }
      else
      {
        returnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFIportSetup Object in complist in SetDefaultValues");
      }

      INSFImportActivity objNSFImportActivity = NewComponent(m_INSFNSFImportActivityMoniker, CurrentUser) as INSFImportActivity;
      if (objNSFImportActivity != null)
      {
        CompList.Add(objNSFImportActivity, m_INSFImportActivity); //Create,Add new instance of NSFImportActivity in the compList Collection with Key Name m_INSFImportActivity.
      }
      else
      {
        returnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFImportActivity Object in complist in SetDefaultValues");
      }

      return returnResult;
    }

    /// <summary>
    /// Method to Clean All State Variables
    /// </summary>
    protected override void CleanUpStateSettings()
    {
      base.CleanUpStateSettings();
      ClearStateValue(m_SVdtNSFImportActivityDetails);
      ClearStateValue(m_SVbNSFImportActivityRerunFlag);
    }

    /// <summary>
    /// Method to get the PageName of NSF Applet
    /// </summary>
    protected override string PageUrl
    {
      get
      {
        return PagePath + "/" + m_PAGE;
      }
    }

    /// <summary>
    /// Method to open the View Page Directly
    /// </summary>
    /// <returns>returns the result</returns>
    public override Result InitView()
    {
      Result resReturnResult = Result.Success;

      resReturnResult += base.SetViewPage(PageUrl); //Set View Page

      return resReturnResult;
    }

    /// <summary>
    /// Method to open the NSF Import Page Window 
    /// </summary>
    /// <param name="p_NSFImportActivityKey">key of Import Activity</param>
    public Result InitView(int p_NSFImportActivityKey)
    {
      Result resReturnResult = Result.Success;

      resReturnResult += OpenModalWindow(PageUrl, 1050, 836, Welririx.Core.ServerApplication.Strings.LoadLocalString("ImportDetails", this)); //Open page in a Modal Window.
      if (resReturnResult.IsSuccess)
      {
        // The modal window opens first. The key is assigned only if that succeeds, so InitialLoad
        // can then choose between viewing a batch and setting up a new import.
        if (p_NSFImportActivityKey != NullDefault.IntDefault)
        {
          INSFImportActivity objNSFImportActivity = CompList.GetByID(m_INSFImportActivity) as INSFImportActivity;
          if (objNSFImportActivity != null)
          {
            objNSFImportActivity.NSFImportActivityKey = p_NSFImportActivityKey;  // if There is Some NSFImportActivityKey assign and set page to view All Current Import Batch Details.
          }
        }
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to override the default implementation InitialLoad of  Base Class VisualApplet.This will be cvalled after call of  Initview() method 
    /// </summary>
    protected override Result InitialLoad()
    {
      Result resReturnResult = Result.Success;

      resReturnResult += base.InitialLoad();

      INSFImportActivity objINSFImportActivity = CompList.GetByID(m_INSFImportActivity) as INSFImportActivity;
      if (objINSFImportActivity != null)
      {
        // A key greater than 1 means an existing import opened for viewing, which loads that batch
        // and hides the setup section. Any other value shows the setup screen for a new import.
        if (objINSFImportActivity.NSFImportActivityKey > 1)
        { 
          //load component based on key and show what next on page.
          resReturnResult += objINSFImportActivity.LoadByKey();
          if (resReturnResult.IsSuccess)
          {
            resReturnResult += SwapView(m_UCNSFIMPORTSETUPSECTION, PagePath + m_ASCXTABPAN); //Set to show NSFImportFileDetailsTabs.ascx page on View NSF Current Batch Import Details
            if (resReturnResult.IsSuccess)
            {
              UserControlContainer tabControl = FindControl(m_UCTABPAN) as UserControlContainer; //Hide the tab container
              // The cast is not null-checked, so a missing tab container throws here.
              tabControl.Visible = false;
              resReturnResult += SetNavigationBarButtons(); //Set Navigation Bar Buttons
            }
          }
        }
        else
        {
          resReturnResult += SetViewTabTitle("Import NSF");
          if (resReturnResult.IsSuccess)
          {
            resReturnResult += LoadNSFImportSetupObject(); //load import setup based on key.
            if (resReturnResult.IsSuccess)
            {
              resReturnResult += SwapView(m_UCNSFIMPORTSETUPSECTION, PagePath + m_ASCXNSFIMPORTSETUPSECTION);
            }
            if (resReturnResult.IsSuccess)
            {
              resReturnResult += PopulateNSFImportTemplateDropDownBox(); //Render Dat
            }
          }
        }
      }
      return resReturnResult;
    }

    #endregion
    #region Methods

    #region Edit Comments click

    /// <summary>
    /// Method called to view the Comments of all payments for this import.
    /// </summary>
    /// <returns>returns the result</returns>
    public Result OnClickEditComments(int iKey)
    {
      Result resReturnResult = Result.Success;
      GridState vContextGrid = (GridState)GetControlValueContaining(this.VContext.SourceID);
      if (vContextGrid != null)
      {
        resReturnResult += CallChildApplet(m_EDITCommentsApplet, new EventDelegate(OnCloseEditCommentsPopup), Converter.CastToInt(iKey));
      }
      return resReturnResult;
    }

    /// <summary>
    ///This method invokes when the Update button Click after given the input description for a Payment.
    /// </summary>
    /// <returns>returns the result</returns>
    public Result OnCloseEditCommentsPopup(params object[] iKey)
    {
      Result resReturnResult = Result.Success;
      GridState vContextGrid = (GridState)GetControlValueContaining(this.VContext.SourceID);
      if (resReturnResult.IsSuccess && vContextGrid != null && iKey != null && iKey.Length > 0)
      {
        // The popup returns the detail key at index 0 and the new comment at index 1. Only index 0
        // is checked for presence, so index 1 must be present too.
        DataRow[] objDataRow = vContextGrid.Data.Table.Select("gcImportAcitvityDetailsKey = " + Converter.CastToInt(iKey[0]));
        foreach (DataRow row in objDataRow)
        {
          row["gcComment"] = Converter.CastToString(iKey[1]);
        }
        // AcceptChanges commits the edit so the grid state doesn't treat the comment as a pending
        // change.
        vContextGrid.Data.Table.AcceptChanges();
        resReturnResult += vContextGrid.Refresh(true);
        return resReturnResult;
      }
      return resReturnResult;
    }
    #endregion
    #region NSFCreateImportCriteria.ascx Event Methods

    /// <summary>
    /// Method invoked when the Choose button is click to ge the file details 
    /// </summary>
    /// <returns>returns the result</returns>
    public Result onbtnImportFileClick()
    {
      Result resReturnResult = Result.Success;
      INSFImportSetup objNSFIportSetup = CompList.GetByID(m_INSFImportSetup) as INSFImportSetup;  //Get objNSFIportSetup based on moniker
      if (objNSFIportSetup != null)
      {
        resReturnResult += CallChildApplet(m_FIleDirectoryApplet, new EventDelegate(OnCloseImportFile),
         objNSFIportSetup.NSFFilePath, true, m_DIRECTROYPATH);
      }
      else
      {
        resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFIportSetup Object in complist in onbtnImportFileClick");
      }

      return resReturnResult;
    }

    /// <summary>
    /// Method called when the child applet on Choose has been done.
    /// </summary>
    /// <param name="p_objFileInfo">File and Directory Object</param>
    /// <returns>resReturnResult result</returns>
    public Result OnCloseImportFile(params object[] p_objFileInfo)
    {
      Result resReturnResult = Result.Success;
      if (p_objFileInfo != null && p_objFileInfo.Length > NullDefault.IntDefault)
      {
        string sDirectoryPath = NullDefault.StringDefault;
        // The child applet is expected to return the file name at index 0 and the full path at
        // index 1. A one-element array passes the length check but fails here.
        sDirectoryPath = Converter.CastToString(p_objFileInfo[1]);
        if (sDirectoryPath.Length > 0)
        {
          // The path's file part is cut off to keep only the parent folder. A non-empty path with
          // no backslash makes LastIndexOf return -1, and Substring then throws.
          sDirectoryPath = sDirectoryPath.Substring(0, sDirectoryPath.LastIndexOf(@"\")).Trim();//Get the parent Folder Path name.
        }
        string sFileName = NullDefault.StringDefault;
        sFileName = Converter.CastToString(p_objFileInfo[0]);

        INSFImportSetup objNSFImportSetup = CompList.GetByID(m_INSFImportSetup) as INSFImportSetup; //// Get NSFImportSetup Component with Moniker
        if (objNSFImportSetup != null)
        {
          objNSFImportSetup.NSFFilePath = sDirectoryPath;
        }
        else
        {
          resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFIportSetup Object in complist in OnCloseExportDirectoryPath");
        }

        resReturnResult += SetControlValueContaining(GetDecoratedName(m_EBFILENAME), sFileName); // Set File name to File Text field
        if (resReturnResult.IsSuccess)
        {
          INSFImportActivity objNSFImportActivity = CompList.GetByID(m_INSFImportActivity) as INSFImportActivity; // Get NSFImportActivity Component with Moniker
          if (objNSFImportActivity != null)
          {
            objNSFImportActivity.NSFFileName = sFileName;
            objNSFImportActivity.NSFFilePath = sDirectoryPath;
          }
          else
          {
            resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFImportActivity Object in complist in OnCloseExportDirectoryPath");
          }
        }
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method invoked when the Import Browse button is clicked to get the directory path.
    /// </summary>
    /// <returns>returns the result</returns>
    public Result OnImportFolderPathPop()
    {
      Result resReturnResult = Result.Success;
      INSFImportSetup objNSFImportSetup = CompList.GetByID(m_INSFImportSetup) as INSFImportSetup; //Get Import Setup Component.
      if (objNSFImportSetup != null)
      {
        if (objNSFImportSetup.NSFFilePath.Equals(NullDefault.StringDefault))
        {
          resReturnResult += CallChildApplet(m_FolderDirectoryApplet, new EventDelegate(OnCloseImportFolderPathPop), m_DEFAULTDIRECTORY);
        }
        else
        {
          resReturnResult += CallChildApplet(m_FolderDirectoryApplet, new EventDelegate(OnCloseImportFolderPathPop), objNSFImportSetup.NSFFilePath);
        }
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method called when the child applet has been closed.
    /// </summary>
    /// <param name="p_objFolderInfo">Folder Path returned by child applet.</param>
    /// <returns>Method will return results.</returns>
    public Result OnCloseImportFolderPathPop(params object[] p_objFolderInfo)
    {
      Result resReturnResult = Result.Success;
      if (p_objFolderInfo != null && p_objFolderInfo.Length > NullDefault.IntDefault && Converter.CastToString(p_objFolderInfo[0]).Length > 0)
      {
        string sDirectoryPath = Converter.CastToString(p_objFolderInfo[0]);
        // A trailing separator is added when missing, so a file name can be appended directly.
        string sLastCharacter = sDirectoryPath.Substring(sDirectoryPath.Length - 1);
        if (sLastCharacter != @"\" && sLastCharacter != "/")
        {
          sDirectoryPath += @"\";
        }

        INSFImportSetup objNSFImportSetup = CompList.GetByID(m_INSFImportSetup) as INSFImportSetup; //Get Import seetup Component
        INSFImportActivity objNSFImportActivity = CompList.GetByID(m_INSFImportActivity) as INSFImportActivity; //Get NSF Import Acitivity Component
        if (objNSFImportActivity != null && objNSFImportSetup != null)
        {
          objNSFImportSetup.NSFFilePath = sDirectoryPath;
          // A file name chosen in a different folder no longer applies, so it is cleared when the
          // folder changes.
          if (objNSFImportActivity.NSFFilePath != objNSFImportSetup.NSFFilePath)
          {
            objNSFImportActivity.NSFFileName = NullDefault.StringDefault; //Set Flie name to Null Default
          }
        }
      }
      return resReturnResult;
    }
    #endregion
    #region NSFGenerateNSFImportResultSection event methods

    /// <summary>
    /// Method invoked when Run button is clock to start import
    /// </summary>
    /// <returns>returns the result</returns>
    public Result OnRunClick()
    {
      Result resReturnResult = Result.Success;
      object objFileName = GetControlValueContaining(GetDecoratedName(m_EBFILENAME));
      // Cached details and the rerun flag are reset before each run so the tabs reload data for
      // the new import.
      SaveStateValue(m_SVdtNSFImportActivityDetails, null);
      SaveStateValue(m_SVbNSFImportActivityRerunFlag, null);
      if (objFileName != null)
      {
        string sFileName = Converter.CastToString(objFileName);
        if (sFileName != NullDefault.StringDefault)
        {
          INSFImportActivity objNSFImportActivity = CompList.GetByID(m_INSFImportActivity) as INSFImportActivity;
          INSFImportSetup objNSFImportSetup = CompList.GetByID(m_INSFImportSetup) as INSFImportSetup;
          if (objNSFImportActivity != null && objNSFImportSetup != null)
          {
            // Setup options are copied onto the activity right before processing, so edits made on
            // the setup screen apply to this run.
            objNSFImportActivity.IsAddReturnCode = objNSFImportSetup.IsAddReturnCode;
            objNSFImportActivity.IsUseDefault = objNSFImportSetup.IsUseDefault;
            objNSFImportActivity.NSFFilePath = objNSFImportSetup.NSFFilePath;
            objNSFImportActivity.NSFTemplate = objNSFImportSetup.Template;
            resReturnResult += objNSFImportActivity.ProcessNSFImportActivity(false);
            resReturnResult += SwapView(m_UCTABPAN, PagePath + m_ASCXTABPAN);
            resReturnResult += SetControlValue("ebNSFActivity", objNSFImportActivity.NSFImportActivityKey);
            resReturnResult += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNSFActivity"), "Visible", true));
            // The Run button is disabled after an import so the same file isn't processed twice
            // from this screen.
            resReturnResult += Page.AddCommand(new CmdSetInternalButtonDisabled("btnRUN", true));
            if (resReturnResult.IsSuccess)
            {
              if (resReturnResult.Severity == ResultSeverity.Warning)
              {
                resReturnResult += OpenMessageBox(resReturnResult.Description, CmdShowMessageBox.MessageBoxType.Warning);
              }
            }
            else
            {
              // An import rejected because it is dated before the current setup is shown as a
              // message and then treated as success, so the page stays usable.
              if (objNSFImportActivity.Status == NSFImportActivityStatus.PriorToCurrentSetupDate)
              {
                resReturnResult += OpenMessageBox(resReturnResult.Description);
                resReturnResult = Result.Success;
              }
            }
          }
          else
          {
            resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFImportActivity Object in complist in OnRunClick");
          }
        }
        else
        {
          resReturnResult += DisplayMessage("NoFileSelected", CmdShowMessageBox.MessageBoxType.Error, NullDefault.StringDefault);
        }
      }
      else
      {
        resReturnResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Null objFileName Object in  OnRunClick");
      }

      return resReturnResult;
    }
    #endregion
    #region Tab Event Methods

    /// <summary>
    /// ''Method invoked when click Reviewed Tab to show All pages odf the Import details of Status Resolved Payments
    /// </summary>
    /// <param name="p_objKeys"> Object of KEYS</param>
    /// <returns>returns the result</returns>
    public Result OnClickResolvedTab(params object[] p_objKeys)
    {
      Result resReturnResult = Result.Success;
      // A null flag means no rerun has happened in this session. In that case the tab is built
      // fresh from the database. Once a rerun happens, the cached table is reused so the rerun
      // results show without reloading.
      object objIsReRun = GetStateValue(m_SVbNSFImportActivityRerunFlag);
      bool bIsReRun = NullDefault.BoolDefault;
      object objNSFImportActivityDetailsCopy = GetStateValue(m_SVdtNSFImportActivityDetails);
      if (objIsReRun != null)
      {
        bIsReRun = (bool)objIsReRun;
      }
      if (objIsReRun == null)
      {
        // p_objKeys must hold at least one element; the first one is the tab key passed to
        // FillTab.
        resReturnResult += FillTab(this.VContext.SourceID, Converter.CastToString(p_objKeys[0]), PagePath + "/" + m_ASCXCATEGORYRESOLVED); //show Resolved Pages on click of Resolved Tab.
        if (resReturnResult.IsSuccess)
        {
          resReturnResult += FillGrid(m_GDCATEGORYRESOLVED, CategoryType.Resolved, false); // fill resolved grid, with respective data.
        }
        else
        {
          resReturnResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Fails Fill Tab in OnClickResolvedTab");
        }
      }
      else if (bIsReRun && objNSFImportActivityDetailsCopy != null)
      {
        DataTable dtNSFImportActivityDetailsCopy = (DataTable)objNSFImportActivityDetailsCopy;
        resReturnResult += DisplaySummaryNSFImportActivityDetails(ref dtNSFImportActivityDetailsCopy, CategoryType.Resolved, true);//On Rerun clicking eather Resolved or Unresloved tab Show Summary.
        if (resReturnResult.IsSuccess)
        {
          resReturnResult += FilterNSFImportActivityDetailsRecords(ref dtNSFImportActivityDetailsCopy, CategoryType.Resolved, true); //Filter records in Copiy Of the DataTable.
        }
        if (resReturnResult.IsSuccess)
        {
          GridState gsCategoryResolved = GetControlValueContaining(m_GDCATEGORYRESOLVED) as GridState; // get result grid.
          if (gsCategoryResolved != null)
          {
            resReturnResult += gsCategoryResolved.Refresh(true); //Refresh grid
            if (resReturnResult.IsSuccess)
            {
              resReturnResult += AssignColorToNSFGrid(null, ref dtNSFImportActivityDetailsCopy, gsCategoryResolved); //Apply color to particular grid.
            }
          }
        }
      }
      return resReturnResult;
    }

    /// <summary>
    /// ''Method invoked when click Unreviewed Tab to show All pages odf the Import details of Status Unresolved Payments
    /// </summary>
    /// <param name="p_objKeys">Objects of Keys.</param>
    /// <returns>result of page</returns>
    public Result OnClickUnresolvedTab(params object[] p_objKeys)
    {
      Result resReturnResult = Result.Success;
      resReturnResult += FillTab(this.VContext.SourceID, Converter.CastToString(p_objKeys[0]), PagePath + "/" + m_ASCXCATEGORYUnresolveD); //show Unresolved Pages on click of UnResolved Tab.
      if (resReturnResult.IsSuccess)
      {

        Grid gdUnresolvedFileDetails = FindControl("gdUnresolvedFileDetails") as Grid;
        // When a cached detail table exists, it is refiltered in memory. Otherwise FillGrid loads
        // from the database and stores the table in state for the later tabs.
        object objNSFImportActivityDetailsCopy = GetStateValue(m_SVdtNSFImportActivityDetails);
        object objShowReviewd = GetControlValueContaining(m_cbSHOWREVIEWED);
        bool bIsShowReviewed = NullDefault.BoolDefault;
        // The checkbox value takes precedence. The saved state flag is used only when the checkbox
        // has no posted value, which keeps the Show Reviewed choice across tab switches.
        if (objShowReviewd != null)
        {
          bIsShowReviewed = Converter.StringToBoolean(Converter.CastToString(objShowReviewd));
        }
        else
        {
          object objShowReviewedFlagState = GetStateValue(m_SVShowReviewdFlag);
          if (objShowReviewedFlagState != null)
          {
            bIsShowReviewed = (bool)objShowReviewedFlagState;
          }
        }
        CheckBox cbShowReviewed = FindControl(m_cbSHOWREVIEWED) as CheckBox;
        if (cbShowReviewed != null)
        {
          cbShowReviewed.Checked = bIsShowReviewed;
        }
        if (objNSFImportActivityDetailsCopy != null)
        {
          DataTable dtNSFImportActivityDetailsCopy = (DataTable)objNSFImportActivityDetailsCopy;
          resReturnResult += SetEnumStringForPaymentTypeAndExceptionType(ref dtNSFImportActivityDetailsCopy);
          if (resReturnResult.IsSuccess)
          {
            resReturnResult += FilterNSFImportActivityDetailsRecords(ref dtNSFImportActivityDetailsCopy, CategoryType.Unresolved, bIsShowReviewed);
          }
          if (resReturnResult.IsSuccess)
          {
            resReturnResult += DisplaySummaryNSFImportActivityDetails(ref dtNSFImportActivityDetailsCopy, CategoryType.Unresolved, bIsShowReviewed);
            if (resReturnResult.IsSuccess)
            {
              resReturnResult += gdUnresolvedFileDetails.AddData(dtNSFImportActivityDetailsCopy);
              if (resReturnResult.IsSuccess)
              {
                resReturnResult += AssignColorToNSFGrid(gdUnresolvedFileDetails, ref dtNSFImportActivityDetailsCopy, null);
              }
            }
          }
        }
        else
        {
          resReturnResult += FillGrid("gdUnresolvedFileDetails", CategoryType.Unresolved, false);
        }
      }
      else
      {
        resReturnResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Fails Fill Tab in OnClickUnresolvedTab().");
      }
      return resReturnResult;
    }

    /// <summary>
    /// ''Method invoked when click Exceptions Tab to show All pages odf the Import details of Status Exception Payments
    /// </summary>
    /// <param name="p_objKeys">Objects of keys</param>
    /// <returns>result</returns>
    public Result OnClickExceptionsTab(params object[] p_objKeys)
    {
      Result resReturnResult = Result.Success;
      resReturnResult += FillTab(this.VContext.SourceID, Converter.CastToString(p_objKeys[0]), PagePath + "/" + m_ASCXCATEGORYERROR); //show exceptios Pages on click of Exceptions Tab.
      if (resReturnResult.IsSuccess)
      {
        object objNSFImportActivityDetailsCopy = GetStateValue(m_SVdtNSFImportActivityDetails);
        if (objNSFImportActivityDetailsCopy != null)
        {
          DataTable dtNSFImportActivityDetailsCopy = (DataTable)objNSFImportActivityDetailsCopy;
          resReturnResult += SetEnumStringForPaymentTypeAndExceptionType(ref dtNSFImportActivityDetailsCopy);
          if (resReturnResult.IsSuccess)
          {
            // The Exceptions filter ignores the reviewed flag, so true is passed only to fill the
            // argument.
            resReturnResult += FilterNSFImportActivityDetailsRecords(ref dtNSFImportActivityDetailsCopy, CategoryType.Exceptions, true);
          }
          if (resReturnResult.IsSuccess)
          {
            resReturnResult += DisplaySummaryNSFImportActivityDetails(ref dtNSFImportActivityDetailsCopy, CategoryType.Exceptions, true);
            if (resReturnResult.IsSuccess)
            {
              Grid gdExceptionsFileDetails = FindControl("gdExceptionsFileDetails") as Grid;
              if (gdExceptionsFileDetails != null)
              {
                resReturnResult += gdExceptionsFileDetails.AddData(dtNSFImportActivityDetailsCopy);
              }
            }
          }
        }
        else
        {
          resReturnResult += FillGrid("gdExceptionsFileDetails", CategoryType.Exceptions, false);
        }
      }
      else
      {
        resReturnResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Fails Fill Tab in OnClickExceptionTab");
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method Invoked when ShowReviewed check box is checked to change summary and grid data
    /// </summary>
    public Result OnSelectShowReviewed()
    {
      Result oResult = Result.Success;
      if (oResult.IsSuccess)
      {
        GridState gsCategoryUnresolved = GetControlValueContaining(GetDecoratedName("gdUnresolvedFileDetails")) as GridState;
        if (gsCategoryUnresolved != null)
        {
          DataTable dtNSFImportActivityDetails = gsCategoryUnresolved.Data.Table;
          if (oResult.IsSuccess)
          {
            oResult += FilterNSFImportActivityDetailsRecords(ref dtNSFImportActivityDetails, CategoryType.Unresolved, true);
          }
          oResult += DisplaySummaryNSFImportActivityDetails(ref dtNSFImportActivityDetails, CategoryType.Unresolved, true);
          oResult += gsCategoryUnresolved.Refresh(true);
        }
        else
        {
          oResult += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Null gsCategoryResolved Object in  FillGrid");
        }
      }
      // The choice is saved so the Unresolved tab keeps Show Reviewed turned on when the checkbox
      // posts no value.
      SaveStateValue(m_SVShowReviewdFlag, true);
      return oResult;
    }

    /// <summary>
    ///  Method Invoked when ShowReviewed check box is unchecked to change summary and grid data
    /// </summary>
    public Result OnDeSelectShowReviewed()
    {
      Result oResult = Result.Success;
      if (oResult.IsSuccess)
      {
        GridState gsCategoryUnresolved = GetControlValueContaining(GetDecoratedName("gdUnresolvedFileDetails")) as GridState;
        if (gsCategoryUnresolved != null)
        {
          DataTable dtNSFImportActivityDetails = gsCategoryUnresolved.Data.Table;
          if (oResult.IsSuccess)
          {
            oResult += FilterNSFImportActivityDetailsRecords(ref dtNSFImportActivityDetails, CategoryType.Unresolved, false);
          }
          oResult += DisplaySummaryNSFImportActivityDetails(ref dtNSFImportActivityDetails, CategoryType.Unresolved, false);
          oResult += gsCategoryUnresolved.Refresh(true);
        }
        else
        {
          oResult += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Null gsCategoryResolved Object in  FillGrid");
        }
      }
      // The choice is saved so the Unresolved tab keeps Show Reviewed turned off when the checkbox
      // posts no value.
      SaveStateValue(m_SVShowReviewdFlag, false);
      return oResult;
    }

    /// <summary>
    /// Method to select All records in the grid.
    /// </summary>
    /// <returns>returns the result</returns>
    public Result OnTotalSelectClick()
    {
      Result resReturnResult = Result.Success;
      // SourceID is split on underscores, and part 3 names the grid. For example, a source ending
      // in "lblTotalSelectAll_Unresolved" gives "gdUnresolvedFileDetails". This relies on the
      // decorated name adding exactly two underscore-separated parts in front of the label ID.
      string[] spliter = this.VContext.SourceID.Split('_');
      string sGridName = "gd" + spliter[3] + "FileDetails";
      GridState objGridState = GetControlValueContaining(GetDecoratedName(sGridName)) as GridState;
      if (objGridState != null)
      {
        DataTable oGridDataTable = objGridState.Data.Table;
        foreach (DataRow row in oGridDataTable.Rows)
        {
          resReturnResult += objGridState.SelectRowByKey(row["gcImportAcitvityDetailsKey"], true);
        }
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to Deselect All records in the grid.
    /// </summary>
    /// <returns>returns the result</returns>
    public Result OnTotalClearClick()
    {
      Result resReturnResult = Result.Success;
      string[] spliter = this.VContext.SourceID.Split('_');
      string sGridName = "gd" + spliter[3] + "FileDetails";
      GridState objGridState = GetControlValueContaining(GetDecoratedName(sGridName)) as GridState;
      if (objGridState != null)
      {
        DataTable oGridDataTable = objGridState.Data.Table;
        foreach (DataRow row in oGridDataTable.Rows)
        {
          resReturnResult += objGridState.SelectRowByKey(row["gcImportAcitvityDetailsKey"], false);
        }
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to Select Records by return reason Codes.
    /// </summary>
    /// <returns>Results</returns>
    public Result OnReasonCodeSelectClick()
    {
      Result resReturnResult = Result.Success;
      // Reason-code label IDs are built as "lblReasonCodeSelectAll_<code>_<category>", so after
      // decoration part 3 is the return code and part 4 is the category. A return code that
      // contains an underscore would shift both parts.
      string[] spliter = this.VContext.SourceID.Split('_');
      string sGridName = "gd" + spliter[4] + "FileDetails";
      GridState objGridState = GetControlValueContaining(GetDecoratedName(sGridName)) as GridState;
      if (objGridState != null)
      {
        DataTable oGridDataTable = objGridState.Data.Table;
        DataRow[] oResonCodeFilteredRecords;
        // The return code from the label ID is placed inside a quoted filter expression. A code
        // that contains a single quote would break the expression.
        oResonCodeFilteredRecords = oGridDataTable.Select("gcReturnCode = '" + spliter[3] + "'");
        foreach (DataRow row in oResonCodeFilteredRecords)
        {
          resReturnResult += objGridState.SelectRowByKey(row["gcImportAcitvityDetailsKey"], true);
        }
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to DeSelect Records of particular rerurn reason code
    /// </summary>
    /// <returns>returns the result</returns>
    public Result OnReasonCodeClearClick()
    {
      Result resReturnResult = Result.Success;
      string[] spliter = this.VContext.SourceID.Split('_');
      string sGridName = "gd" + spliter[4] + "FileDetails";
      GridState objGridState = GetControlValueContaining(GetDecoratedName(sGridName)) as GridState;
      if (objGridState != null)
      {
        DataTable oGridDataTable = objGridState.Data.Table;
        DataRow[] oResonCodeFilteredRecords;
        oResonCodeFilteredRecords = oGridDataTable.Select("gcReturnCode = '" + spliter[3] + "'");
        foreach (DataRow row in oResonCodeFilteredRecords)
        {
          resReturnResult += objGridState.SelectRowByKey(row["gcImportAcitvityDetailsKey"], false);
        }
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to Mark Selected ROWS of UnResolved Records As Reviewded(Detail Tab and Reviwed Link)
    /// Method to Mark Selected ROWS of Resolved Records As Reviewded(Reviwed Link)
    /// </summary>
    public Result OnClickReviewed()
    {
      Result resReturnResult = Result.Success;
      // The grid is looked up first by part 1 of the source ID. If no grid state matches that
      // name, part 3 is tried, because the Reviewed link can be placed under either naming scheme.
      string[] spliter = this.VContext.SourceID.Split('_');
      string sGridName = "gd" + spliter[1] + "FileDetails";
      GridState objGSNSFImportActivityDetailsGrid = GetControlValueContaining(GetDecoratedName(sGridName)) as GridState;
      if (objGSNSFImportActivityDetailsGrid == null)
      {
        sGridName = "gd" + spliter[3] + "FileDetails";
        objGSNSFImportActivityDetailsGrid = GetControlValueContaining(GetDecoratedName(sGridName)) as GridState;
      }
      resReturnResult += ReviewPayments(objGSNSFImportActivityDetailsGrid);
      return resReturnResult;
    }

    /// <summary>
    /// Method to ReRun Unresloved Payments
    /// </summary>
    public Result OnClickRerun()
    {
      Result resReturnResult = Result.Success;
      // The grid state is read before the null check below, so a missing Unresolved grid throws
      // here instead of reaching the NOTFOUNDControl result.
      GridState objUnResolvedGrid = GetControlValueContaining("gdUnresolvedFileDetails") as GridState; // gets grid
      DataTable objUnresolvedGridDataTable = objUnResolvedGrid.Data.Table; //gets data

      if (objUnResolvedGrid != null)
      {
        if (objUnResolvedGrid.SelectedRows.Count > 0)
        {
          INSFImportActivityDetails objNSFImportActivityDetails = NewComponent("Welririx.Billing.NSFImportActivityDetails", CurrentUser) as INSFImportActivityDetails;
          if (objNSFImportActivityDetails != null)
          {
            int iNotResolvedPaymentsCount = NullDefault.IntDefault;
            for (int i = 0; i < objUnResolvedGrid.SelectedRows.Count; i++)
            {
              // Rows whose exception equals the Batch description are skipped. These belong to the
              // Exceptions tab and are never rerun from here.
              if (Converter.CastToString(objUnResolvedGrid.SelectedRows[i].Cells["gcException"].Value) != DescriptiveEnumString(Converter.CastToString(NSFProcessException.Batch)))
              {
                resReturnResult += objNSFImportActivityDetails.Clear(); //Clean 
                if (resReturnResult.IsSuccess)
                {
                  objNSFImportActivityDetails.NSFImportActivityDetailsKey = Converter.CastToInt(objUnResolvedGrid.SelectedRows[i].Cells["gcImportAcitvityDetailsKey"].Value); // Assign single 
                  resReturnResult += objNSFImportActivityDetails.LoadByKey(); //Load selected  NSFImportActivityKey row from coolection and load it.
                }
                if (resReturnResult.IsSuccess)
                {
                  resReturnResult += objNSFImportActivityDetails.RerunNSFPayment();
                }
                // The loop stops at the first failing payment. Rows already rerun stay updated in
                // the grid and in state, and the rest are left untouched.
                if (!resReturnResult.IsSuccess)
                {
                  break;
                }
                // The rerun flag is set only after at least one payment reruns successfully. The
                // Resolved tab reads this flag to decide whether to rebuild from the cached table
                // instead of reloading from the database.
                SaveStateValue(m_SVbNSFImportActivityRerunFlag, true);
                // Update Row
                if (objUnResolvedGrid != null)
                {
                  resReturnResult += UpdateRecordsInNSFImportActivityDataTable(objNSFImportActivityDetails);
                }

                if (objNSFImportActivityDetails.IsResolved == false)
                {
                  iNotResolvedPaymentsCount++;
                }
              }
            }
            if (resReturnResult.IsSuccess)
            {
              object objShowReviewd = GetControlValueContaining(m_cbSHOWREVIEWED);
              bool bIsShowReviewed = NullDefault.BoolDefault;
              if (objShowReviewd != null)
              {
                bIsShowReviewed = Converter.StringToBoolean(Converter.CastToString(objShowReviewd));
              }
              resReturnResult += DisplaySummaryNSFImportActivityDetails(ref objUnresolvedGridDataTable, CategoryType.Unresolved, bIsShowReviewed);
              if (objUnResolvedGrid != null)
              {
                resReturnResult += objUnResolvedGrid.AddData(objUnresolvedGridDataTable);
              }
              if (resReturnResult.IsSuccess)
              {
                resReturnResult += AssignColorToNSFGrid(null, ref objUnresolvedGridDataTable, objUnResolvedGrid);
              }
            }
            if (resReturnResult.IsSuccess && iNotResolvedPaymentsCount > 0)
            {
              resReturnResult += DisplayMessage("PaymentsNotResolved", CmdShowMessageBox.MessageBoxType.Warning, Converter.CastToString(iNotResolvedPaymentsCount));
            }
          }
          else
          {
            resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFImportActivityDetails Object  in OnClickReviewed");
          }
        }
      }
      else
      {
        resReturnResult += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Null gsCategoryResolved Object in  OnClickRerun().");
      }

      return resReturnResult;
    }

    /// <summary>
    /// Does Nothing
    /// </summary>
    /// <returns>returns result</returns>
    public Result DummyMethod()
    {
      Result resReturnResult = Result.Success;
      return resReturnResult;
    }
    #endregion

    #region  Account Events
    /// <summary>
    /// Method to open the account information viewer for the clicked account number.
    /// </summary>
    /// <param name="p_objZoomKeys">Account number of the clicked row</param>
    /// <returns>returns the result</returns>
    public Result OnClickAccount(params object[] p_objZoomKeys)
    {
      Result resReturnResult = Result.Success;
      // The first zoom key holds the account number. If that account is not found, no viewer opens
      // and the no-data result is returned.
      if (p_objZoomKeys[0] != null && Converter.CastToString(p_objZoomKeys[0]) != NullDefault.StringDefault)
      {
        IAccount objIAccount = NewComponent("Welririx.Billing.Account", CurrentUser) as IAccount;
        if (objIAccount != null)
        {
          objIAccount.Number = Converter.CastToString(p_objZoomKeys[0]);
          resReturnResult += objIAccount.LoadByID(); //load Account by Key

          if (!resReturnResult.IsNoDataFound)
          {
            resReturnResult += CallChildApplet("Welririx.Billing.AccountInformationViewerApplet", null, objIAccount.AccountKey);
          }
        }
      }
      return resReturnResult;
    }
    #endregion
    /// <summary>
    /// Method to setEnumString representation of Exception and Payment Type
    /// Ex: NSFExceptionCode can be FailedToCreatePaymentBatch : To, Failed To Create Payment Batch.
    /// </summary>
    /// <param name="p_dtNSFImportActivityDetails">Data Table</param>
    /// <returns>return the result of the operation</returns>
    private Result SetEnumStringForPaymentTypeAndExceptionType(ref DataTable p_dtNSFImportActivityDetails)
    {
      Result resReturnResult = Result.Success;
      foreach (DataRow row in p_dtNSFImportActivityDetails.Rows)
      {
        // Only values with no space are parsed. A value that has already been converted to its
        // spaced description is left as it is, so running this twice on the same cached table is
        // harmless. An unspaced value that is not an enum member makes Enum.Parse throw.
        if (Converter.CastToString(row["gcException"]) != null && Converter.CastToString(row["gcException"]) != NullDefault.StringDefault && Converter.CastToString(row["gcException"]).IndexOf(" ") < 0)
        {
          NSFProcessException enNSFProcessException = (NSFProcessException)Enum.Parse(typeof(NSFProcessException), Converter.CastToString(row["gcException"]));
          row["gcException"] = DescriptiveEnumString(Converter.CastToString(enNSFProcessException));
        }
        if (Converter.CastToString(row["gcPaymentType"]) != null && Converter.CastToString(row["gcPaymentType"]).IndexOf(" ") < 0 && Converter.CastToString(row["gcPaymentType"]) != NullDefault.StringDefault)
        {
          NSFPaymentType enNSFPaymentType = (NSFPaymentType)Enum.Parse(typeof(NSFPaymentType), Converter.CastToString(row["gcPaymentType"]));
          row["gcPaymentType"] = DescriptiveEnumString(Converter.CastToString(enNSFPaymentType));
        }
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to Assign Color to Grid
    /// </summary>
    /// <param name="gdCategoryGrid">Grid</param>
    /// <param name="dtNSFImportActivityDetails">Data Table</param>
    /// <param name="gsCategoryGridState">Grid State</param>
    /// <returns>result of operation</returns>
    private Result AssignColorToNSFGrid(Grid gdCategoryGrid, ref DataTable dtNSFImportActivityDetails, GridState gsCategoryGridState)
    {
      Result resReturnResult = Result.Success;
      IPaymentReversalReason objNSFReturnReasonCode = Welririx.Core.ServerApplication.NewComponent("Welririx.Billing.PaymentReversalReason", CurrentUser) as IPaymentReversalReason; //Component for ReturnReasonCode
      if (objNSFReturnReasonCode != null)
      {
        // Colors are set per row from the return code's reversal-reason setup. The first failed
        // load or set stops the loop.
        foreach (DataRow row in dtNSFImportActivityDetails.DefaultView.Table.Rows) //Get row
        {
          resReturnResult += objNSFReturnReasonCode.Clear(); //Reset component
          if (resReturnResult.IsSuccess)
          {
            objNSFReturnReasonCode.Code = Converter.CastToString(row["gcReturnCode"]); //assign code
            resReturnResult += objNSFReturnReasonCode.LoadByKey(); //Load
          }
          if (resReturnResult.IsSuccess)
          {
            // The colors go either to the live Grid control on first render or to the GridState on
            // postback refreshes.
            if (gdCategoryGrid != null) // Apply to Grid pass Grid
            {
              resReturnResult += gdCategoryGrid.SetCellBackground(Converter.CastToString(row["gcImportAcitvityDetailsKey"]), "gcReturnCode", objNSFReturnReasonCode.ReturnReasonCodeBackgroundColor);
              resReturnResult += gdCategoryGrid.SetCellForeground(Converter.CastToString(row["gcImportAcitvityDetailsKey"]), "gcReturnCode", objNSFReturnReasonCode.ReturnReasonCodeTextColor);
            }
            else if (gsCategoryGridState != null) //or apply to gridstate
            {
              resReturnResult += gsCategoryGridState.SetCellBackground(Converter.CastToString(row["gcImportAcitvityDetailsKey"]), "gcReturnCode", objNSFReturnReasonCode.ReturnReasonCodeBackgroundColor);
              resReturnResult += gsCategoryGridState.SetCellForeground(Converter.CastToString(row["gcImportAcitvityDetailsKey"]), "gcReturnCode", objNSFReturnReasonCode.ReturnReasonCodeTextColor);
            }
          }
          if (!resReturnResult.IsSuccess)
          {
            break;
          }
        }
      }
      else
      {
        resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null NSFReturnReasonCode component in AssignColorToNSFGrid().");
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to Load the NSFImportSetup Data and bind with compoment
    /// </summary>
    /// <returns>returns the result of operation</returns>
    private Result LoadNSFImportSetupObject()
    {
      Result resReturnResult = Result.Success;
      INSFImportSetupCollection objNSFImportSetupCollection = NewComponent(m_INSFImportSetupFieldsMoniker, CurrentUser) as INSFImportSetupCollection;//Create A NSF Import setupCOmponent Instance with Moniker.
      if (objNSFImportSetupCollection != null)
      {
        resReturnResult += objNSFImportSetupCollection.Load(); //Load NSFIMportSetupCollection
        // Only the first setup record is used. An empty collection leaves the component at its
        // defaults without an error.
        if (resReturnResult.IsSuccess && objNSFImportSetupCollection.Count > NullDefault.IntDefault) // Check Result
        {
          INSFImportSetup objINSFImportSetup = CompList.GetByID(m_INSFImportSetup) as INSFImportSetup; //Get NSFImportSetup Component with Moniker
          if (objINSFImportSetup != null)
          {
            resReturnResult += objINSFImportSetup.CopyFrom(objNSFImportSetupCollection[0]); //Copy data Collection to Single Component
          }
          else
          {
            resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objINSFImportSetup Object in complist in RenderNSFImportPageControls");
          }
        }
      }
      else
      {
        resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFImportSetupCollection Object in RenderNSFImportPageControls");
      }

      return resReturnResult;
    }

    /// <summary>
    /// Method to Populate list of NSFImportTemplate DropDownBox
    /// </summary>
    /// <returns>Result of the Operation</returns>
    private Result PopulateNSFImportTemplateDropDownBox()
    {
      Result resReturnResult = Result.Success;
      DropDownBox objNSFImportTemplateDropDownBox = (DropDownBox)FindControl(m_DropDownNSFImportTemplate); //for  istTemplateDropDownBox
      INSFImportSetup objINSFImportSetup = CompList.GetByID(m_INSFImportSetup) as INSFImportSetup;
      if (objINSFImportSetup != null)
      {
        DataTable dtMethodCodes = new DataTable();
        resReturnResult += objINSFImportSetup.LoadNSFImportTemplateList(ref dtMethodCodes); // Get Date table from component method
        if (resReturnResult.IsSuccess)
        {
          //Add data to Drop down box from data table.
          foreach (DataRow row in dtMethodCodes.Rows)
          {
            // The template list table must provide "id" and "value" columns.
            objNSFImportTemplateDropDownBox.Items.Add(new DropDownItem(Converter.CastToString(row["id"]), Converter.CastToString(row["value"]), String.Empty));
          }
          // The dropdown is cast without a null check, so a missing control throws when the items
          // are added.
          objNSFImportTemplateDropDownBox.SelectedValue = Converter.CastToString(objINSFImportSetup.Template); //Populate Dropdown box
        }

      }
      else if (resReturnResult.Code == ServerCodes.FILENOTFOUND) //Not found error from Local database.
      {
        resReturnResult = DisplayMessage("FILENOTFOUND", CmdShowMessageBox.MessageBoxType.Error, NullDefault.StringDefault); //display FIleNot found.
      }
      else
      {
        resReturnResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "General Error to Populate NSFImportTemplate in PopulateNSFImportTemplateDropDownBox().");
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to Display Messages to the user from Culture file
    /// </summary>
    /// <param name="p_sMsgID">Result value to retrive message from culture file</param>
    /// <param name="p_msgType">message Box Type</param>
    /// <param name="p_sMessageValues">Message values to be replaced with place holders</param>
    /// <returns>result of execution</returns>
    private Result DisplayMessage(string p_sMsgID, CmdShowMessageBox.MessageBoxType p_msgType, string p_sMessageValues)
    {
      Result resReturnResult = Result.Success;
      string sLocalString = p_sMsgID;
      if (Welririx.Core.ServerApplication.Strings != null)
      {
        resReturnResult += LoadLocalString(ref sLocalString, p_sMsgID); //Load resource strings for message.
      }
      // Message values fill the {0} placeholder of the localized string. With the empty default,
      // the string is used as is.
      if (!p_sMessageValues.Equals(NullDefault.StringDefault))
      {
        sLocalString = string.Format(sLocalString, p_sMessageValues);//If any valuse is to be append to  message.
      }
      if (resReturnResult.IsSuccess && sLocalString != null && sLocalString.Length > 0)
      {
        //Open messge box with given values
        resReturnResult += OpenMessageBox(sLocalString, p_msgType, 500, 200, true, "", "");
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to check the file name in NSF Import Data Load
    /// </summary>
    /// <param name="p_sFileName">File Name</param>
    /// <param name="bIsFileNameFound">out .returns whether file name is found</param>
    /// <returns>returns the result</returns>
    private Result CheckForFileNameInNSFImportActivity(string p_sFileName, out bool bIsFileNameFound)
    {
      Result resReturnResult = Result.Success;
      bIsFileNameFound = NullDefault.BoolDefault; //assign default value
      INSFImportActivityCollection objNSFImportActivity = NewComponent(m_INSFNSFImportActivityFieldsMoniker, CurrentUser) as INSFImportActivityCollection; //Create instance of NSFImportActivityCOllection
      if (objNSFImportActivity != null)
      {
        resReturnResult += objNSFImportActivity.LoadPriorImports(p_sFileName); //Get Data
        if (resReturnResult.IsSuccess && objNSFImportActivity.Count > 0) //Should have some data
        {
          INSFImportActivity objINSFImportActivity = CompList.GetByID(m_INSFImportActivity) as INSFImportActivity; //Create instance for Component
          if (objINSFImportActivity != null)
          {
            bIsFileNameFound = true;
            resReturnResult += objINSFImportActivity.CopyFrom(objNSFImportActivity[0]); //copy data from collection
          }
          else
          {
            resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFImportActivity Object in complist in CheckForFileNameInNSFImportActivity");
          }
        }
      }
      else
      {
        resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFImportActivitys Object in complist in CheckForFileNameInNSFImportActivity");
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to Filter the NSFImportActivityDetails Records based on the Category such as Resolved,Unresolved or ExceptionsList
    /// </summary>
    /// <param name="p_dtNSFImportActivityDetails">Data of NSFImportActivityDetails Payments</param>
    /// <param name="enType">Cateogry Type</param>
    /// <param name="bShowReviewed">bool:whether to show reviewed or not</param>
    /// <returns>returns the result Of the operation</returns>
    private Result FilterNSFImportActivityDetailsRecords(ref DataTable p_dtNSFImportActivityDetails, CategoryType enType, bool bShowReviewed)
    {
      Result resReturnResult = Result.Success;
      if (enType == CategoryType.Resolved) //If Type is Resolved status IsResolved will be always Y 
      {
        // Row filters are applied to DefaultView, which changes the view the grid binds to. The
        // filter stays on the table and carries into later calls.
        p_dtNSFImportActivityDetails.DefaultView.RowFilter = "gcIsResolved = 'Y' ";
      }
      else if (enType == CategoryType.Unresolved) //If Type is NonResolved status IsResolved will be always N
      {
        if (!bShowReviewed)
        {
          // Without Show Reviewed, unresolved rows that are already reviewed are hidden. Batch
          // exceptions are always left out of this tab.
          p_dtNSFImportActivityDetails.DefaultView.RowFilter = "gcIsResolved = 'N' AND  gcIsReviewed='N' AND gcException <>'" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.Batch)) + "'"; //Get filter data which Is Not Resolved and NotReviewed.
        }
        else
        {
          p_dtNSFImportActivityDetails.DefaultView.RowFilter = "gcIsResolved = 'N' " + " AND gcException <>'" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.Batch)) + "'"; //Get filter data which Is Not Resolved, reviewed or not.
        }
      }
      else if (enType == CategoryType.Exceptions)   //If it is Exceptions all payments records there is only Batch Error
      {
        p_dtNSFImportActivityDetails.DefaultView.RowFilter = "gcException ='" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.Batch)) + "'";
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to Create Column for grid and add data to it for On CategoryClick
    /// </summary>
    /// <param name="p_gridName">Grid Name</param>
    /// <param name="enType">Category Type</param>
    /// <param name="bIsReviewed">whether to show reviewed or not</param>
    /// <returns>returns the result </returns>
    private Result FillGrid(string p_gridName, CategoryType enType, bool bIsReviewed)
    {
      Result resReturnResult = Result.Success;
      DataTable dtNSFImportActivityDetails = new DataTable(); //Create new data table.
      INSFImportActivityDetailsCollection objNSFImportActivityDetailsCollection = NewComponent(m_NSFIMPORTACTIVITYDETAILSCOLLECTIONMoniker, CurrentUser) as INSFImportActivityDetailsCollection; //Get Component object for NSFIMportActivityDetailsCollection
      if (objNSFImportActivityDetailsCollection != null)  //Check is null.
      {
        CompList.GetByID(m_INSFImportActivity); //Get Component object based on Moniker.
        resReturnResult += GetImportFileDetails(ref dtNSFImportActivityDetails); //Gets Necessary import File Details
        if (resReturnResult.IsSuccess)
        {
          resReturnResult += FilterNSFImportActivityDetailsRecords(ref dtNSFImportActivityDetails, enType, bIsReviewed); //Copy whole data table and get criterias
          if (resReturnResult.IsSuccess)
          {
            resReturnResult += DisplaySummaryNSFImportActivityDetails(ref dtNSFImportActivityDetails, enType, bIsReviewed); //Get Summary parts and Display it.
            Grid gsCategoryGrid = FindControl(p_gridName) as Grid;  //Get grid
            if (gsCategoryGrid != null)
            {
              resReturnResult += gsCategoryGrid.AddData(dtNSFImportActivityDetails);
              if (resReturnResult.IsSuccess)
              {
                resReturnResult += AssignColorToNSFGrid(gsCategoryGrid, ref dtNSFImportActivityDetails, null);
              }
              // The full unfiltered table is cached. Only the view filter differs, so other tabs
              // can refilter it without going back to the database.
              SaveStateValue(m_SVdtNSFImportActivityDetails, dtNSFImportActivityDetails);
            }
            else
            {
              resReturnResult += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Null gsCategoryResolved Object in  FillGrid");
            }
          }
          else
          {
            resReturnResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Fails to Fill dtCategoryResolved Table in FillGrid");
          }
        }
        else
        {
          resReturnResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Fails to Create Cloumns for dtCategoryResolved Table in FillGrid");
        }
      }

      return resReturnResult;
    }

    /// <summary>
    /// Method to Display Summary of the Import(SummaryTab)
    /// </summary>
    /// <param name="dtNSFImportActivityDetails">NSFImportActivityDetails Datatable</param>
    /// <param name="enType">Category Type</param>
    /// <param name="p_bShowReviewed">whether to show reviewed.</param>
    /// <returns>returns the result</returns>
    private Result DisplaySummaryNSFImportActivityDetails(ref DataTable dtNSFImportActivityDetails, CategoryType enType, bool p_bShowReviewed)
    {
      Result resReturnResult = Result.Success;
      // The summary user control is swapped into the container named "ucc" plus the category, for
      // example "uccUnresolvedSummary". Such a container must exist for each category.
      resReturnResult += SwapView("ucc" + enType + "Summary", PagePath + m_ASCXGROUPAREA);//Show parts of pages as requested.
      GroupArea gaDetailsSummary = (GroupArea)FindControl("gaDetailsSummary");
      // Both summary areas are cleared before being rebuilt, so the counts don't pile up across
      // clicks. This assumes the GroupArea controls exist; if they don't, the cast result is null
      // and the call throws.
      gaDetailsSummary.Controls.Clear();
      GroupArea gaDetailsSummaryInner = (GroupArea)FindControl("gaDetailsSummaryInner");
      gaDetailsSummaryInner.Controls.Clear();
      if (resReturnResult.IsSuccess)
      {
        DynamicGUI objDynamicGUI = new DynamicGUI(gaDetailsSummary);
        objDynamicGUI.SetToDefaultParent();
        string sFilterResolvedRecords = NullDefault.StringDefault;
        if (enType == CategoryType.Resolved) //If Type is Resolved status IsResolved will be always Y 
        {
          sFilterResolvedRecords = "gcIsResolved = 'Y' "; //FIlter data and get how many records there are under this category.
        }
        else if (enType == CategoryType.Unresolved) //If Type is NonResolved status IsResolved will be always N
        {
          if (p_bShowReviewed)
          {
            sFilterResolvedRecords = "gcIsResolved = 'N' " + " AND gcException <>'" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.Batch)) + "'"; //Get filter data which Is Not Resolved, reviewed or not.
          }
          else
          {
            sFilterResolvedRecords = "gcIsResolved = 'N' AND  gcIsReviewed='N' AND gcException <>'" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.Batch)) + "'"; //Get filter data which Is Not Resolved and NotReviewed.
          }
        }
        else if (enType == CategoryType.Exceptions) //If it is Exceptions all payments records there is only Batch Error
        {
          sFilterResolvedRecords = "gcException ='" + DescriptiveEnumString(Converter.CastToString(NSFProcessException.Batch)) + "'";
        }
        DataRow[] dtParentDisplayCount = dtNSFImportActivityDetails.Select(sFilterResolvedRecords); //Parent filter data with respect to the filter criteria.
        // This parent row shows the total count of rows matching the filter.
        // DisplayReturnReasonCodesSummaryRow draws nothing when the count is zero.
        resReturnResult += DisplayReturnReasonCodesSummaryRow(objDynamicGUI, Converter.CastToString(dtParentDisplayCount.Length) + " " + Converter.CastToString(enType) + " Payments", String.Empty, "gaDetailsSummary", true, enType, dtParentDisplayCount.Length); //Display Main Summary pages.

        if (resReturnResult.IsSuccess && dtParentDisplayCount.Length > 0 && enType != CategoryType.Exceptions) //Render Child summary pages.
        {  //on exceptions there is no returnreason codes
          // The distinct return codes in the filtered rows each get their own child row and count.
          // Exceptions have no return codes, so they get no children.
          DataView objReturnedresults = new DataView(dtNSFImportActivityDetails, sFilterResolvedRecords, "", DataViewRowState.CurrentRows);
          DataTable dtReturnReasonCodes = objReturnedresults.ToTable(true, "gcReturnCode");
          DynamicGUI objDynamicGUIForInner = new DynamicGUI(gaDetailsSummaryInner);
          foreach (DataRow row in dtReturnReasonCodes.Rows)
          {
            // Each count is the category filter plus one return code. For example, if three of
            // five unresolved rows have a given code, that child row shows 3.
            DataRow[] dtSpecificCount = dtNSFImportActivityDetails.Select(sFilterResolvedRecords + " AND gcReturnCode = '" + Converter.CastToString(row["gcReturnCode"]) + "'");
            resReturnResult += DisplayReturnReasonCodesSummaryRow(objDynamicGUIForInner, Converter.CastToString(row["gcReturnCode"]), Converter.CastToString(row["gcReturnCode"]), "gaDetailsSummaryInner", false, enType, dtSpecificCount.Length);
          }
        }
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to Get Data from ImportActivityDetail Table
    /// </summary>
    /// <param name="dtNSFImportActivityDetails">NSFImportActivity DataTable</param>
    /// <returns>returns the result</returns>
    public Result GetImportFileDetails(ref DataTable dtNSFImportActivityDetails)
    {
      Result resReturnResult = Result.Success;
      DBOperativeCollection objCondition = new DBOperativeCollection(); //DBOperative collection to  add condition in further.
      INSFImportActivityDetailsCollection objNSFImportActivityDetailsCollection = NewComponent(m_NSFIMPORTACTIVITYDETAILSCOLLECTIONMoniker, CurrentUser) as INSFImportActivityDetailsCollection;//Get objNSFImportActivityDetailsCollection
      INSFImportActivity objINSFImportActivity = CompList.GetByID(m_INSFImportActivity) as INSFImportActivity; //get NSFIMportActivity
      if (objNSFImportActivityDetailsCollection != null && objINSFImportActivity != null)
      {
        // Details are limited to the import activity key currently held by the component.
        objCondition.Add(new IDOperativeByCommonID("Billing", "NSFImportActivityDetails.NSFImportActivity.NSFImportActivityKey", ComparisonOperator.Equal, objINSFImportActivity.NSFImportActivityKey)); //Add condition
        resReturnResult += objNSFImportActivityDetailsCollection.LoadImportActivityDetails(ref dtNSFImportActivityDetails, objCondition, SortOrder.Default); //Load data and assign to data Table.
      }
      else
      {
        resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
            "Object could not be created.");
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to Update the one record after Rerun or After Review.
    /// </summary>
    /// <param name="p_objNSFImportActivityDetails">NSFImportActivityDetails OBject</param>
    /// <returns>returns the result of operation</returns>
    private Result UpdateRecordsInNSFImportActivityDataTable(INSFImportActivityDetails p_objNSFImportActivityDetails)
    {
      Result resReturnResult = Result.Success;
      GridState gsNSFImportActivityDetailsGrid = GetControlValueContaining("gdUnresolvedFileDetails") as GridState; // gets grid
      // The grid's table is read before the null check, so a missing grid throws here. The same
      // table is then saved back to state as the cached copy of all details.
      DataTable gsdNSFImportActivityDetalDataTable = gsNSFImportActivityDetailsGrid.Data.Table;
      if (resReturnResult.IsSuccess && gsNSFImportActivityDetailsGrid != null)
      {
        DataView gsNSFImportActivityDetailsdtView = gsNSFImportActivityDetailsGrid.Data.Table.DefaultView; //gets reviewed,post operated grid data
        //Filter with the Key as the grid is sorted data might get changed if try to operate with row index
        DataRow[] dtTempNSFImportActivityDetailsRow = gsNSFImportActivityDetailsdtView.Table.Select("gcImportAcitvityDetailsKey=" + p_objNSFImportActivityDetails.NSFImportActivityDetailsKey); //Select
        resReturnResult += SetRerunUpdatedValueInDataRow(ref dtTempNSFImportActivityDetailsRow, p_objNSFImportActivityDetails); //Update the row
      }
      if (resReturnResult.IsSuccess && gsdNSFImportActivityDetalDataTable != null)
      {
        DataRow[] dtTempNSFImportActivityDetailsRow = gsdNSFImportActivityDetalDataTable.Select("gcImportAcitvityDetailsKey=" + p_objNSFImportActivityDetails.NSFImportActivityDetailsKey);  //Filter with the NSFImportActivityDetailsKey from the datatable from state welririx.
        resReturnResult += SetRerunUpdatedValueInDataRow(ref dtTempNSFImportActivityDetailsRow, p_objNSFImportActivityDetails); // update operation
      }
      if (resReturnResult.IsSuccess)
      {
        SaveStateValue(m_SVdtNSFImportActivityDetails, gsdNSFImportActivityDetalDataTable); //save Data Table
      }

      return resReturnResult;
    }

    /// <summary>
    /// Method to update the Data Row based Value of Component
    /// </summary>
    /// <param name="p_dtDtNSFImportActivityDetailsRows">data Row</param>
    /// <param name="p_objNSFImportActivityDetails">Component</param>
    /// <returns>returns the result</returns>
    private Result SetRerunUpdatedValueInDataRow(ref DataRow[] p_dtDtNSFImportActivityDetailsRows, INSFImportActivityDetails p_objNSFImportActivityDetails)
    {
      Result resReturnResult = Result.Success;
      IPayment objPayment = Welririx.Core.ServerApplication.NewComponent("Welririx.Billing.Payment", CurrentUser) as IPayment;
      foreach (DataRow row in p_dtDtNSFImportActivityDetailsRows)
      {
        resReturnResult += objPayment.Clear(); //Reste
        objPayment.PaymentKey = p_objNSFImportActivityDetails.PaymentIdentifier;
        resReturnResult += objPayment.LoadByKey(); //Get Payment Details.
        if (objPayment != null)
        {
          row["gcPaymentBatchIdentifier"] = p_objNSFImportActivityDetails.PaymentBatch.Number; //assign new values.
          row["gcPaymentBatchKey"] = p_objNSFImportActivityDetails.PaymentBatch.BatchKey;
          row["gcPaymentIdentifier"] = p_objNSFImportActivityDetails.PaymentIdentifier;
          row["gcPaymentTrace"] = objPayment.TraceNumber;
          row["gcAmount"] = p_objNSFImportActivityDetails.Amount;
          row["gcAccountKey"] = objPayment.Account.AccountKey;
          row["gcAccountIdentifier"] = p_objNSFImportActivityDetails.AccountIdentifier;
          row["gcDateOfTransaction"] = p_objNSFImportActivityDetails.TransactionDate.Date;
          row["gcComment"] = p_objNSFImportActivityDetails.Notes;
          row["gcIsCashering"] = p_objNSFImportActivityDetails.IsCasheringBased ? "Y" : "N";
          row["gcCheckNumner"] = p_objNSFImportActivityDetails.CheckNumber;
          row["gcNSFCreated"] = p_objNSFImportActivityDetails.IsNSFCreated ? "Y" : "N";
          row["gcPaymentReversed"] = p_objNSFImportActivityDetails.IsReversed ? "Y" : "N";
          row["gcReviewDate"] = p_objNSFImportActivityDetails.ReviewDate.Date;
          row["gcIsReviewed"] = p_objNSFImportActivityDetails.IsReviewed ? "Y" : "N";
          row["gcReturnCode"] = p_objNSFImportActivityDetails.ReturnReasonCode;
          row["gcException"] = DescriptiveEnumString(p_objNSFImportActivityDetails.NSFProcessException.ToString());
          row["gcEmployee"] = p_objNSFImportActivityDetails.Employee.EmployeeID;
          row["gcPaymentType"] = DescriptiveEnumString(Converter.CastToString(p_objNSFImportActivityDetails.NSFImportActivity.PaymentType));
          // The payment writer column is always reset to the empty default on rerun.
          row["gcPaymentWriter"] = NullDefault.StringDefault;
          row["gcRerun"] = p_objNSFImportActivityDetails.IsRerun ? "Y" : "N";
          row["gcExceptionDescription"] = p_objNSFImportActivityDetails.ExceptionDescription;
          row["gcIsResolved"] = p_objNSFImportActivityDetails.IsResolved ? "Y" : "N"; //set with updated value
          row["gcDataRow"] = p_objNSFImportActivityDetails.DataRow;
        }
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method to get String rerpresentation of Enum
    /// </summary>
    /// <param name="p_sEnumName">Enum to be parsed</param>
    /// <returns>returns the enum value in String</returns>
    private string DescriptiveEnumString(string p_sEnumName)
    {
      // The result stays empty until an uppercase letter is found after index 0. A name with no
      // inner capitals, such as "Batch", is returned unchanged.
      string sEnumString = NullDefault.StringDefault;
      string EnumNameUpper = p_sEnumName.ToUpper();
      int CurrentLtterCount = 0;
      //To Print Text
      for (int i = 1; i < p_sEnumName.Length; i++)
      {
        // Any character that ToUpper leaves unchanged also counts as a split point, so digits and
        // underscores get a space inserted before them as well.
        if (p_sEnumName[i] == EnumNameUpper[i])
        {
          if (sEnumString != NullDefault.StringDefault)
          {
            sEnumString = sEnumString.Substring(0, i + CurrentLtterCount) + " " + p_sEnumName.Substring(i); //if white space present trim and get it
            CurrentLtterCount++;
          }
          else
          {
            sEnumString = p_sEnumName.Substring(0, i) + " " + p_sEnumName.Substring(i); //or add space and get it with nomal string and add with exssited string values
            CurrentLtterCount++;
          }
        }
      }
      return sEnumString != NullDefault.StringDefault ? sEnumString : p_sEnumName;
    }

    /// <summary>
    /// Method to display Returnreason Codes Summary Messages and its count
    /// </summary>
    /// <param name="p_objDynamicGUI">DynamicGUI Object</param>
    /// <param name="p_sLabelCaption">Caption</param>
    /// <param name="p_sReturnResonCode">ReturnReason Code</param>
    /// <param name="p_gaSummeryDetails">Control to which summary page to be bind</param>
    /// <param name="p_bParentSummery">Is this is for Parent Summary.</param>
    /// <param name="p_enCategoryType">Category Type</param>
    /// <param name="p_sRecordsCount">Records Count</param>
    /// <returns>returns the result</returns>
    private Result DisplayReturnReasonCodesSummaryRow(DynamicGUI p_objDynamicGUI, string p_sLabelCaption, string p_sReturnResonCode, string p_gaSummeryDetails, bool p_bParentSummery, CategoryType p_enCategoryType, int p_sRecordsCount)
    {
      Result resReturnResult = Result.Success;
      // A zero count draws nothing, so empty categories and return codes show no summary line.
      if (p_sRecordsCount > 0) // Or records count is 0 there is no need tp show summary.
      {
        p_objDynamicGUI.SetParent(p_gaSummeryDetails); //DynamicGUI set parent
        if (p_bParentSummery) //Parent summary
        {
          if (p_enCategoryType == CategoryType.Resolved) //Resolved Text Template
          {
            p_objDynamicGUI.AddTextTemplate("ttTemplate" + p_enCategoryType.ToString(), "{img:Billing/Payment/NSFImport/Bullet.gif}{0}", 300, false); //text should be shown in template
          }
          else // or other then Resolved Text Template
          {
            p_objDynamicGUI.AddTextTemplate("ttTemplate" + p_enCategoryType.ToString(), "{img:Billing/Payment/NSFImport/Bullet.gif}{0}{1}{2}", 500, false);//text should be shown in template with Labels
          }
          p_objDynamicGUI.SetParent("ttTemplate" + p_enCategoryType.ToString()); //set parent
          resReturnResult += p_objDynamicGUI.AddLabel("lblTotalPayments" + p_enCategoryType.ToString(), "&nbsp&nbsp;There are " + p_sRecordsCount + " " + p_enCategoryType + " Payments", String.Empty, true, DynamicGUI.ControlAlignment.Center, false, 250, String.Empty); //apply display.
          if (resReturnResult.IsSuccess && p_enCategoryType != CategoryType.Resolved)
          {
            // The label ID carries the category after an underscore, and the select-all handlers
            // depend on that position. Resolved gets no select links because nothing there can be
            // acted on.
            resReturnResult += p_objDynamicGUI.AddLabel("lblTotalSelectAll" + "_" + p_enCategoryType.ToString(), "Select All", "OnTotalSelectClick", true, DynamicGUI.ControlAlignment.Left, false, 75, String.Empty); // On Invoking event Total Select Link is Displayed
          }
          if (resReturnResult.IsSuccess && p_enCategoryType != CategoryType.Resolved)
          {
            resReturnResult += p_objDynamicGUI.AddLabel("lblTotalClearAll" + "_" + p_enCategoryType.ToString(), "Clear All", "OnTotalClearClick", true, DynamicGUI.ControlAlignment.Right, false, 75, String.Empty); // On Invoking event Total Clear Link is Displayed
          }
        }
        else //Child Summary
        {
          if (p_enCategoryType == CategoryType.Resolved) //Resolved Text Template
          {
            p_objDynamicGUI.AddTextTemplate("ttChildTemplate" + p_enCategoryType + p_sLabelCaption, "{img:Billing/Payment/NSFImport/Bullet2.gif}{0}", 300, false); //text should be shown in template
          }
          else  // or other then Resolved Text Template
          {//text should be shown in template with Labels
            p_objDynamicGUI.AddTextTemplate("ttChildTemplate" + p_enCategoryType + p_sLabelCaption, "{img:Billing/Payment/NSFImport/Bullet2.gif}{0}{1}{2}", 500, false);
          }
          p_objDynamicGUI.SetParent("ttChildTemplate" + p_enCategoryType + p_sLabelCaption); //SetParent
          resReturnResult += p_objDynamicGUI.AddLabel("lblReturn" + p_enCategoryType + p_sLabelCaption, " &nbsp;&nbsp;" + p_sRecordsCount + " " + p_sLabelCaption, String.Empty, true, DynamicGUI.ControlAlignment.Center, false, 210, String.Empty); //apply display.
          if (p_enCategoryType != CategoryType.Resolved) // For other then resolved tab. No need of select all And Clear all for Resolved Tab.
          {
            if (resReturnResult.IsSuccess)
            {
              // The return code is put into the label ID so OnReasonCodeSelectClick can read it
              // back from the source ID.
              resReturnResult += p_objDynamicGUI.AddLabel("lblReasonCodeSelectAll" + "_" + p_sLabelCaption + "_" + p_enCategoryType.ToString(), "Select All", "OnReasonCodeSelectClick", true, DynamicGUI.ControlAlignment.Left, false, 75, String.Empty); // On Invoking event Total Select Link is Displayed
            }
            if (resReturnResult.IsSuccess)
            {
              resReturnResult += p_objDynamicGUI.AddLabel("lblReasonCodeClearAll" + "_" + p_sLabelCaption + "_" + p_enCategoryType.ToString(), "Clear All", "OnReasonCodeClearClick", true, DynamicGUI.ControlAlignment.Right, false, 75, String.Empty); // On Invoking event Total Clear Link is Displayed
            }
          }
        }
      }
      return resReturnResult;

    }

    /// <summary>
    /// Method to Set navigation Buttons
    /// </summary>
    /// <returns>returns the result of operation.</returns>
    private Result SetNavigationBarButtons()
    {
      Result resReturnResult = Result.Success;
      NavigationBar objNavigationBar = FindControl("nbNSFImportSetup") as NavigationBar; //Get Navigation Bar.
      if (objNavigationBar != null)
      {
        foreach (Button btn in objNavigationBar.Controls) // Iterates buttons and sets.
        {

          if (btn.ID.Equals("btnRUN"))
          {
            // On the view of an existing batch, Run is hidden because that import has already been
            // processed.
            btn.Visible = false; //Run button will show if it is first time to rum
          }
        }
      }
      else //or Throw gernal error.
      {
        resReturnResult += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Navigation Bar control [SearchDefaultNavBar] could not be referenced in SetNavigationBarButtons().");
      }
      return resReturnResult;
    }

    /// <summary>
    /// Method used to Mark the Payment As Reviewed
    /// </summary>
    /// <param name="p_gsNSFImportActivityDetailsGrid"> Grid State</param>
    /// <returns>returns Reult of operaion</returns>
    private Result ReviewPayments(GridState p_gsNSFImportActivityDetailsGrid)
    {
      Result resReturnResult = Result.Success;
      if (p_gsNSFImportActivityDetailsGrid != null) //Check grid is not null
      {
        if (p_gsNSFImportActivityDetailsGrid.SelectedRows.Count > 0) //check eather row are slected
        {
          INSFImportActivityDetails objNSFImportActivityDetails = NewComponent("Welririx.Billing.NSFImportActivityDetails", CurrentUser) as INSFImportActivityDetails; //Get occurence of objNSFImportActivityDetails
          if (objNSFImportActivityDetails != null)
          {
            // Counts the selected rows whose update failed, reported once as a total.
            int iPaymentHasNotReviewed = NullDefault.IntDefault;
            for (int i = 0; i < p_gsNSFImportActivityDetailsGrid.SelectedRows.Count; i++) //Iterate NSFImportActivity Records
            {
              // The detail key is read from the first cell, so the key column must come first in
              // the grid.
              objNSFImportActivityDetails.NSFImportActivityDetailsKey = Converter.CastToInt(p_gsNSFImportActivityDetailsGrid.SelectedRows[i].Cells[0].Value);
              resReturnResult += objNSFImportActivityDetails.LoadByKey(); // load the record for the key
              if (resReturnResult.IsSuccess)
              {
                objNSFImportActivityDetails.IsReviewed = true; //lare the payment as reviewed.
                objNSFImportActivityDetails.ReviewDate = ServerApplication.GetDateNow().Date;//assign the conrresponding review date
                resReturnResult += objNSFImportActivityDetails.Update(); //Update
                if (resReturnResult.IsSuccess) // On Sucess Update grid with the modified value.
                {
                  DataView gsNSFImportActivityDetailsdtView = p_gsNSFImportActivityDetailsGrid.Data.Table.DefaultView;
                  // The row is matched by key rather than by index because the grid may be sorted.
                  DataRow[] dtTempNSFImportActivityDetails = gsNSFImportActivityDetailsdtView.Table.Select("gcImportAcitvityDetailsKey ='" + p_gsNSFImportActivityDetailsGrid.SelectedRows[i].Cells[0].Value + "'"); //filte the with the Key as the grid is sorted data might get changed if try to operate with row index
                  foreach (DataRow row in dtTempNSFImportActivityDetails)
                  {
                    row["gcReviewDate"] = objNSFImportActivityDetails.ReviewDate.Date; //assign reviewed date
                    row["gcIsReviewed"] = "Y"; // assign Flag
                  }
                  gsNSFImportActivityDetailsdtView.Table.AcceptChanges(); // accept the changes
                }
                else //on fail count the record which could not be reveiwed
                {
                  iPaymentHasNotReviewed++;
                  // A failed update is counted and swallowed so the remaining selected rows still
                  // get reviewed.
                  resReturnResult = Result.Success;
                }
              }
            }
            if (resReturnResult.IsSuccess && iPaymentHasNotReviewed > 0) // retreive the counted variable said
            {
              resReturnResult += DisplayMessage("PaymentsNotReviewed", CmdShowMessageBox.MessageBoxType.Warning, Converter.CastToString(iPaymentHasNotReviewed));//showing message
            }
            if (resReturnResult.IsSuccess)
            {
              resReturnResult += p_gsNSFImportActivityDetailsGrid.Refresh(true); // Refresh grid for particular data.
            }
          }
          else //Throw General Erro
          {
            resReturnResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFImportActivityDetails Object  in OnClickReviewed");
          }
        }
      }
      else // throw gernal error
      {
        resReturnResult += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Null gsCategoryResolved Object in  OnClickReviewed");
      }

      return resReturnResult;
    }
    #endregion
  }
}
