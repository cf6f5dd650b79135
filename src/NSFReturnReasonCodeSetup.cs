/*
 * Code-behind for a serializable page deriving from Page; its only member, Page_Load, is empty, so
 * the page sets no control values and handles no events in this class.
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
    /// Class NSFReturnReasonCodeSetup
    /// </summary>
    [Serializable()]
    [WelririxCodeGen(CodeGenTypes.WithDesigner)]
    public class NSFReturnReasonCodeSetup : Page
    {
        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        #endregion//#region Events
    }    
    
}
