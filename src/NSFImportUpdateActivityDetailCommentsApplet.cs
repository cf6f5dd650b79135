using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.Billing
{
    #region Code Behind

    /// <summary>
    /// Summary description for NSFImportUpdateActivityDetailComments.aspx.
    /// </summary>
    public class NSFImportUpdateActivityDetailComments : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// The fields below are bound to the controls on
        /// NSFImportUpdateActivityDetailComments.aspx.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected HTMLComments htcComments;
        protected NavigationBar nbNSFImportSetup;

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
    /// NSFImportUpdateActivityDetailCommentsApplet provides interface to update notes for the associated NSFImportActivityDetails
    /// </summary>	
    public class NSFImportUpdateActivityDetailCommentsApplet : ChildVisualApplet
    {
        #region Local Const Fields
        /// <summary>
        ///  Name of the component NSFImportActivityDetails
        /// </summary>
        private const string m_NSFIMPORTACTIVITYDETAILS = "NSFImportActivityDetails";

        /// <summary>
        ///  Moniker of the component NSFImportActivityDetails
        /// </summary>
        private const string m_NSFIMPORTACTIVITYDETAILSMoniker = "Welririx.Billing.NSFImportActivityDetails";

        /// <summary>
        /// Name of the xml page if there's no control below it
        /// </summary>
        private const string m_PAGE = "NSFImportUpdateActivityDetailComments.aspx";

        #endregion

        #region Component Collection

        /// <summary>
        /// Method override to setup all components
        /// </summary>
        protected override Result SetDefaultValues()
        {
            // Base defaults run first; the activity detail component is registered only when they
            // succeed.
            Result result = Result.Success;
            result += base.SetDefaultValues();

            if (result.IsSuccess)
            {
                // Create a New NSFImportActivityDetails Component 
                INSFImportActivityDetails objNSFImportActivityDetails = NewComponent(m_NSFIMPORTACTIVITYDETAILSMoniker, this.CurrentUser) as INSFImportActivityDetails;
                // If creation fails nothing is registered, and later lookups report NULLComponent.
                if (objNSFImportActivityDetails != null)
                {
                    // Add to Comp List
                    this.CompList.Add(objNSFImportActivityDetails, m_NSFIMPORTACTIVITYDETAILS);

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
                return this.PagePath + "/" + m_PAGE;
            }
        }
        #endregion

        #region InitView

        /// <summary>
        /// Method invoke to Init View
        /// </summary>
        /// <returns></returns>
        public Result InitView(int p_iNSFActivityDetailsKey)
        {
            Result result = Result.Success;

            // Set the NSFImportActivityDetailsKey
            INSFImportActivityDetails objNSFImportActivityDetails =
                CompList.GetByID(m_NSFIMPORTACTIVITYDETAILS) as INSFImportActivityDetails;
            if (objNSFImportActivityDetails != null)
            {
                // The key is stored before the window opens, so that InitialLoad can load the
                // matching record by this key.
                objNSFImportActivityDetails.NSFImportActivityDetailsKey = p_iNSFActivityDetailsKey;
            }
            else
            {
                // AppletResultCodes.NULLComponent is a static field that is never assigned, so it
                // always holds 0.
                result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Could not retrieve NSFImportActivityDetails component from complist in InitView().");
            }

            // Open the modal window
            if (result.IsSuccess)
            {
                // The modal is 600 by 536; its title comes from the "Comments" resource string.
                result += this.OpenModalWindow(this.PageUrl, 600, 536, ServerApplication.Strings.LoadLocalString("Comments", this));
            }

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

            result += base.InitialLoad();

            // set the tab title
            if (result.IsSuccess)
            {
                result += this.SetViewTabTitle("Comments");
            }

            // Fill the HTML Editor
            if (result.IsSuccess)
            {
                // The editor is filled on the first load of the page from the record whose key was
                // set in InitView.
                result += this.FillHTMLEditor();
            }

            return result;

        }

        #endregion

        #region OnSaveComments

        /// <summary>
        /// Event Handle for save comments button
        /// </summary>
        /// <returns></returns>
        public Result OnSaveComments()
        {
            Result result = Result.Success;

            // Get NSFImportActivityDetails from compList
            INSFImportActivityDetails objNSFImportActivityDetails =
                CompList.GetByID(m_NSFIMPORTACTIVITYDETAILS) as INSFImportActivityDetails;
            if (objNSFImportActivityDetails != null)
            {
                // The cast throws if the control value is not a string. A null value is stored as
                // null notes.
                objNSFImportActivityDetails.Notes = (string)GetControlValueContaining("htcComments");
                // update the component
                result += objNSFImportActivityDetails.Update();
            }
            else
            {
                result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Could not retrieve NSFImportActivityDetails component from complist in OnSaveComments().");
            }

            // Close the modal window and return back the result
            if (result.IsSuccess)
            {
                // The key and notes are handed back to the caller so it can refresh its row
                // without reloading. If the component is null, result is already a failure, so
                // this line is not reached.
                result += this.CloseModalView(objNSFImportActivityDetails.NSFImportActivityDetailsKey,
                                            objNSFImportActivityDetails.Notes);
            }

            return result;
        }
        #endregion

        #region FillHTMLEditor
        /// <summary>
        /// Method invoke to fill HTMLEditor
        /// </summary>
        /// <returns></returns>
        private Result FillHTMLEditor()
        {
            Result result = Result.Success;

            // Get NSFImportActivityDetails from compList
            INSFImportActivityDetails objNSFImportActivityDetails =
                CompList.GetByID(m_NSFIMPORTACTIVITYDETAILS) as INSFImportActivityDetails;

            if (objNSFImportActivityDetails != null)
            {
                result += objNSFImportActivityDetails.LoadByKey();
            }
            else
            {
                result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Could not retrieve NSFImportActivityDetails component from complist in FillHTMLEditor().");
            }

            if (result.IsSuccess)
            {
                // populate the html edit control
                result += this.SetControlValue(GetDecoratedName("htcComments"), objNSFImportActivityDetails.Notes);
            }

            return result;
        }
        #endregion
          
     
        #region Local Structs
        /// <summary>
        /// Collection of result codes which may be returned from this applet.
        /// </summary>
        public struct AppletResultCodes
        {
            /// <summary>
            /// Null Component from comp list
            /// </summary>
            public static long NULLComponent;
        }
        #endregion

    }

    #endregion
}
