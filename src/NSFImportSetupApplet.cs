using System;
using System.Data;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.Billing
{
	#region Code Behind

	/// <summary>
	/// Summary description for NSFImportSetupPage.
	/// </summary>
	public class NSFImportSetupPage : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Event for pre Page_Load.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
            
		}
	}

	#endregion
    
	#region Main Applet

    /// <summary>
    /// NSFImportSetupApplet provides interface for ad NSF Import Setup
    /// </summary>	
	public class NSFImportSetupApplet : VisualApplet
	{
        #region Local Const Fields
        /// <summary>
        /// The decorated name of the component.
        /// </summary>
        private const string m_NSFIMPORTSETUP = "NSFImportSetup";

        /// <summary>
        /// Moniker String for NSFImportSetup.
        /// </summary>
        private const string m_NSFIMPORTSETUPMoniker = "Welririx.Billing.NSFImportSetup";

        /// <summary>
        /// Moniker String for the scollection of NSFImportSetups
        /// </summary>
        private const string m_NSFIMPORTSETUPSMoniker = "Welririx.Billing.NSFImportSetupCollection";

        /// <summary>
        /// Child Applet Name 
        /// </summary>
        private const string m_FILEDIRECTORYApplet = "Welririx.Core.DataOutput.DirectoryFolderPathSearchApplet";
        
        /// <summary>
        /// Name of the xml page if there's no control below it
        /// </summary>
        private const string m_PAGE = "NSFImportSetupPage.aspx";

        /// <summary>
        /// Name of the Dropdown control in the html page
        /// </summary>
        private const string m_DropDownNSFImportTemplate = "ddNSFImportTemplate";

        /// <summary>
        /// Name of the default directory
        /// </summary>
        private const string m_DEFAULTDIRECTORY = @"C:\";

        #endregion

        #region Local Structs
        /// <summary>
        /// Collection of result codes which may be returned from this applet.
        /// </summary>
        public struct ResultCodesApplet
        {
            /// <summary>
            /// Result codes reported by this applet; NULLComponent is used when the setup component
            /// is missing from the component list.
            /// </summary>
            public const long NULLComponent = 0;
            public const long FAILEDLoad = 3;
            public const long FAILEDOperation = 5;
        }
        #endregion

        #region Component Collection

        /// <summary>
        /// Method override to setup all components
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            // Base defaults run first; the setup component is only created and registered if they
            // succeed.
            result += base.SetDefaultValues();

            if (result.IsSuccess)
            {
                INSFImportSetup objNSFImportSetup = NewComponent(m_NSFIMPORTSETUPMoniker, this.CurrentUser) as INSFImportSetup;

                // If the component cannot be created nothing is registered, and later lookups by
                // m_NSFIMPORTSETUP return null and report NULLComponent.
                if (objNSFImportSetup != null)
                {
                    // Add to Comp List
                    this.CompList.Add(objNSFImportSetup, m_NSFIMPORTSETUP);

                }
            }

            return result;
        }
        #endregion

        #region Clean up StateSettings

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }
        #endregion
        
        #region Page Url

		/// <summary>
		/// Override property to specify page url for the applet vis layer.
		/// </summary>
		/// <value></value>
		protected override string PageUrl
		{
			get
			{
				// Example: a PagePath of "Billing" gives "Billing/NSFImportSetupPage.aspx".
				return this.PagePath + "/" + m_PAGE;
			}
		}
		#endregion

        #region InitView
        /// <summary>
        /// Method invoke to Init View
        /// </summary>
        /// <returns></returns>
        public override Result InitView()
		{
            Result result = Result.Success;
            
            // Only the view page is set here; data loading happens in InitialLoad.
            result += base.SetViewPage(this.PageUrl);
            
            return result;
        
        }
		#endregion

        #region InitialLoad

        /// <summary>
        /// Override method for InitialLoad 
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            // Each later step runs only if every earlier step succeeded, so the dropdown is filled
            // only after the setup record has been copied into the component.
            result += base.InitialLoad();

            // set the tab title
            if (result.IsSuccess)
            {
                result += this.SetViewTabTitle("NSF Import Setup");
            }

            if (result.IsSuccess)
            {
                result += this.RenderNSFImportSetupPageControls();
            }

            // Populate NSF ImportTemplate Dropdown List
            if (result.IsSuccess)
            {
                // This must follow RenderNSFImportSetupPageControls because the selected template
                // is read from the loaded component's Template value.
                result += this.PopulateNSFImportTemplateDropDownBox();
            }

            return result;
        
        }

        #endregion

        #region OnImportFolderPathPop

        /// <summary>
        /// Method invoke to refresh the pop window with the changes made to Import Location
        /// </summary>
        public Result OnImportFolderPathPop()
        {
            Result result = Result.Success;

            INSFImportSetup objNSFImportSetup = CompList.GetByID(m_NSFIMPORTSETUP) as INSFImportSetup;
            if (objNSFImportSetup != null)
            {
                // With no saved path yet, the folder browser opens at m_DEFAULTDIRECTORY instead
                // of at an empty path.
                if (objNSFImportSetup.NSFFilePath.Equals(NullDefault.StringDefault))
                {
                    // OnCloseImportFolderPathPop receives the chosen folder when the child applet
                    // closes.
                    result += this.CallChildApplet(m_FILEDIRECTORYApplet, new EventDelegate(this.OnCloseImportFolderPathPop), m_DEFAULTDIRECTORY);
                }
                else
                {
                    result += this.CallChildApplet(m_FILEDIRECTORYApplet, new EventDelegate(this.OnCloseImportFolderPathPop), objNSFImportSetup.NSFFilePath);
                }
            }
           
            return result;
        }

        /// <summary>
        /// Method to set value in the Import Location TextBox
        /// </summary>
        /// <param name="p_objFolderInfo"></param>
        /// <returns></returns>
        public Result OnCloseImportFolderPathPop(params object[] p_objFolderInfo)
        {
            Result result = Result.Success;

            // The folder browser may close with no arguments or an empty folder; in that case the
            // text box is left unchanged.
            if (p_objFolderInfo != null && p_objFolderInfo.Length > NullDefault.IntDefault && Converter.CastToString(p_objFolderInfo[0]).Length > 0)
            {
                string strFolderName = Converter.CastToString(p_objFolderInfo[0]);

                string strLastChar = strFolderName.Substring(strFolderName.Length - 1);

                // A trailing "\" is appended unless the path already ends in "\" or "/". For
                // example, "D:\NSF" becomes "D:\NSF\" and "D:\NSF\" is left as it is.
                if (strLastChar != "\\" && strLastChar != "/")
                {
                    strFolderName = strFolderName + "\\";
                }

                // Only the text box is set here; the component's NSFFilePath is updated by
                // CheckForBackorFrontSlash when the text changes or on save.
                result += SetControlValueContaining("ebImportFilePath", strFolderName);
            }

            return result;
        }
        #endregion

        #region OnImportFilePathTextChanged
        /// <summary>
        /// Event Handle for a change in the File Path textbox
        /// </summary>
        /// <returns></returns>
        public Result OnImportFilePathTextChanged()
        {
            Result result = Result.Success;
            // Normalises the trailing separator as soon as the path changes, so the component and
            // the text box stay in step.
            result += CheckForBackorFrontSlash();
            return result;
        }
        #endregion

        #region OnSaveNSFImportSetup

        /// <summary>
        /// Method invoke to save all the data for the NSF ImportSetup
        /// </summary>
        /// <returns></returns>
        public Result OnSaveNSFImportSetup()
        {
            Result result = Result.Success;

            // Validate client-side controls
            if (this.ValidatePageControls())
            {
                // The path is normalised and copied into the component before it is saved, so the
                // stored path always ends in a separator when it is not empty.
                result += CheckForBackorFrontSlash();

                if (result.IsSuccess)
                {
                    // Get NSFImportSetup from compList
                    INSFImportSetup objNSFImportSetup = CompList.GetByID(m_NSFIMPORTSETUP) as INSFImportSetup;

                    if (objNSFImportSetup != null)
                    {
                        // Set NSFImportSetupKey = 1 in the web page
                        if (objNSFImportSetup.NSFImportSetupKey <= 1)
                        {
                            result += objNSFImportSetup.Add();
                        }
                        else
                        {
                            result += objNSFImportSetup.Update();
                        }

                        // close the view
                        if (result.IsSuccess)
                        {
                            // The view closes only after a successful save, so on failure the user
                            // stays on the page.
                            result += this.CloseView();
                        }
                    }
                    else
                    {
                        result += new Result(this, NSFImportSetupApplet.ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFIportSetup object in CompList in OnSaveNSFImportSetup().");
                    }

                }
            }

            return result;
        }
        #endregion
        
        #region RenderNSFImportSetupPageControls
        /// <summary>
        /// Method to render all the NSF Import Setup details in the webpage
        /// </summary>
        /// <returns></returns>
        private Result RenderNSFImportSetupPageControls()
        {
            Result result = Result.Success;

            INSFImportSetupCollection objNSFImportSetupColl = NewComponent(m_NSFIMPORTSETUPSMoniker, this.CurrentUser) as INSFImportSetupCollection;
         
            if (objNSFImportSetupColl != null)
            {
                // Load component 
                result += objNSFImportSetupColl.Load();

                // Only the first setup record is used; if the collection is empty the component
                // keeps its defaults and no error is raised.
                if (result.IsSuccess && objNSFImportSetupColl.Count > 0)
                {
                    INSFImportSetup objNSFImportSetup = CompList.GetByID(m_NSFIMPORTSETUP) as INSFImportSetup;
                    if (objNSFImportSetup != null)
                    {
                        // The component is given the first record's values before Load, so Load
                        // has that record's key to work with.
                        result += objNSFImportSetup.CopyFrom(objNSFImportSetupColl[0]);

                        result += objNSFImportSetup.Load();
                    }
                    else
                    {
                        result += new Result(this, NSFImportSetupApplet.ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Could not retrieve NSFImportSetup component from complist in RenderNSFImportSetupPageControls().");
                    }

                }
            }
            else
            {
                result += new Result(this, NSFImportSetupApplet.ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null NSFImportSetupCollection component in RenderNSFImportSetupPageControls().");
            }

            return result;
        }
        #endregion

        #region PopulateNSFImportTemplateDropDownBox
        /// <summary>
        /// Method invoke to populate the ImportTemplate Dropdown list
        /// </summary>
        /// <returns></returns>
        private Result PopulateNSFImportTemplateDropDownBox()
        {
            Result result = Result.Success;

            if (result.IsSuccess)
            {
                // fill in the template DropDown Box
                DropDownBox ddNSFImportTemplate = (DropDownBox)FindControl(m_DropDownNSFImportTemplate);
                
                // Get NSFImportSetup from compList
                INSFImportSetup objNSFImportSetup = CompList.GetByID(m_NSFIMPORTSETUP) as INSFImportSetup;
                // The dropdown is cast without a null check, so a missing ddNSFImportTemplate
                // control throws inside this block.
                if (objNSFImportSetup != null)
                {
                    DataTable dtTemplateList = new DataTable();

                    result += objNSFImportSetup.LoadNSFImportTemplateList(ref dtTemplateList);

                    if (result.IsSuccess)
                    {
                        foreach (DataRow dr in dtTemplateList.Rows)
                        {
                            // Each row supplies "id" as the item value and "value" as the
                            // displayed text.
                            ddNSFImportTemplate.Items.Add(new DropDownItem(Converter.CastToString(dr["id"]),
                                                           Converter.CastToString(dr["value"]), String.Empty));
                        }


                        // When no template has been saved (the integer default), the item with
                        // value "1" is preselected.
                        if (objNSFImportSetup.Template == NullDefault.IntDefault)
                        {
                            ddNSFImportTemplate.SelectedValue = "1";
                        }
                        else
                        {
                            ddNSFImportTemplate.SelectedValue = Converter.CastToString(objNSFImportSetup.Template);
                        }
                    }
                }
                else
                {
                    // Here result still holds Success, because nothing above has changed it, so
                    // the FILENOTFOUND branch is never taken from this point.
                    if (result.Code == ServerCodes.FILENOTFOUND)
                    {
                        result = DisplayMessage("FILENOTFOUND", CmdShowMessageBox.MessageBoxType.Error);
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "General Error to Populate NSFImportTemplate in PopulateNSFImportTemplateDropDownBox().");
                    }
                }
            }

            return result;
        }
        #endregion

        #region CheckForBackorFrontSlash
        /// <summary>
        /// Method invoke to check whether there exists a \ at the end of the path. if not it will be added automatically
        /// </summary>
        /// <returns></returns>
        private Result CheckForBackorFrontSlash()
        {
            Result result = Result.Success;

            // The value is read through the decorated name but written back by its plain name
            // through SetControlValueContaining.
            Object objFolderName = GetControlValueContaining(GetDecoratedName("ebImportFilePath"));

            if (objFolderName != null)
            {
                string strFolderName = Converter.CastToString(objFolderName);
                
                // An empty path is left as it is and not copied into the component, so a blank
                // entry never becomes a lone "\".
                if (strFolderName.Length > 0)
                {
                    string strLastChar = strFolderName.Substring(strFolderName.Length - 1);

                    if (strLastChar != "\\" && strLastChar != "/")
                    {
                        strFolderName = strFolderName + "\\";
                    }

                    result += SetControlValueContaining("ebImportFilePath", strFolderName);

                    // Get NSFImportSetup from compList
                    INSFImportSetup objNSFImportSetup = CompList.GetByID(m_NSFIMPORTSETUP) as INSFImportSetup;
                    if (objNSFImportSetup != null)
                    {
                        // This keeps the component in step with the normalised text shown on the
                        // page.
                        objNSFImportSetup.NSFFilePath = strFolderName;
                    }
                    else
                    {
                        result += new Result(this, NSFImportSetupApplet.ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFIportSetup in CheckForBackorFrontSlash().");
                    }
                }
            } 

            return result;
        }
        #endregion

        #region Display Message

        /// <summary>
		/// Method to display message from resource file
		/// </summary>
		/// <param name="p_sMsgID">Resource key as message id</param>
        /// <param name="p_msgType">message type</param>
		/// <returns></returns>
		private Result DisplayMessage(string p_sMsgID, CmdShowMessageBox.MessageBoxType p_msgType)
		{
			Result result = Result.Success;

            // Load local resources and find the message ID and Set the Message
			string sMessage = p_sMsgID;

			// If no string resources are loaded, the message ID itself is shown as the text.
			if (ServerApplication.Strings != null)
			{
				// Load the box message from String Resources file
				result += this.LoadLocalString( ref sMessage, p_sMsgID );
			}

			// Display message
			if (result.IsSuccess && sMessage != null && sMessage.Length > 0)
			{
				// The message box is 500 by 200.
				result += OpenMessageBox(sMessage, p_msgType, 500, 200, true, "", "");
			}

			return result;
		}
		#endregion
		
	}

    #endregion
}
