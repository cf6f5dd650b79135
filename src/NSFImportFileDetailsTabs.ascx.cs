/*
 * Serializable web user control code-behind with no fields and an empty Page_Load, so this class
 * adds no server-side logic to the control.
 */
#region U S I N G(s)
using System;
using Welririx.Core;

using Welririx.UI.Web.Controls;
#endregion U S I N G(s)

namespace Welririx.Billing
{
    /// <summary>
    /// Class NSFImportFileDetailsTabs
    /// </summary>
    [Serializable()]
    [WelririxCodeGen(CodeGenTypes.WithDesigner)]
    public class NSFImportFileDetailsTabs : System.Web.UI.UserControl
    {
        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        #endregion//#region Events
    }    
}
