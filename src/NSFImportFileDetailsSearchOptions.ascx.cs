/*
 * Code-behind for a serializable web user control that declares a group area, two edit boxes, a
 * label and a button as protected fields. Page_Load is empty, so this class fills none of those
 * controls and attaches no handlers to the button.
 */
#region U S I N G(s)
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;

using Welririx.UI.Web.Controls;
#endregion U S I N G(s)

namespace Welririx.Billing
{
    /// <summary>
    /// Class NSFImportFileDetailsSearchOptions
    /// </summary>
    [Serializable()]
    [WelririxCodeGen(CodeGenTypes.WithDesigner)]
    public class NSFImportFileDetailsSearchOptions : System.Web.UI.UserControl
    {
        #region Controls

        /// <summary>
        /// These fields only expose the controls to code; nothing in this class reads or sets them.
        /// </summary>
        protected GroupArea gaImportLookupSearch;
        protected EditBox ebFilePath;
        protected Label lbImportFile;
        protected Button btnImportFile;
        protected EditBox ebFileName;

        #endregion//#region Controls

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        
        #endregion//#region Events
    }
}
