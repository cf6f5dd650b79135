/*
 * Declares, for a serializable user control, a grid with nineteen column fields plus a check box
 * and a button. Page_Load is empty, so this class binds no data, sets no column properties and
 * attaches no handlers; the protected fields only let code reach the controls.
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
    /// Class NSFImportFileDetailsUnresolvedTab
    /// </summary>
    [Serializable()]
    [WelririxCodeGen(CodeGenTypes.WithDesigner)]
    public class NSFImportFileDetailsUnresolvedTab : System.Web.UI.UserControl
    {
        #region Controls

        /// <summary>
        /// The grid and its column fields are only declared here; no data source, key column, width
        /// or format is set on them in this class.
        /// </summary>
        protected Grid gdUnresolvedFileDetails;
        protected GridColumn gcImportAcitvityDetailsKey;
        protected GridColumn gcPaymentBatchIdentifier;
        protected GridColumn gcPaymentIdentifier;
        protected GridColumn gcAmount;
        protected GridColumn gcAccountIdentifier;
        protected GridColumn gcDateOfTransaction;
        protected GridColumn gcComment;
        protected GridColumn gcIsCashering;
        protected GridColumn gcCheckNumner;
        protected GridColumn gcNSFCreated;
        protected GridColumn gcPaymentReversed;
        protected GridColumn gcReviewDate;
        protected GridColumn gcReturnCode;
        protected GridColumn gcException;
        protected GridColumn gcExceptionDescription;
        protected GridColumn gcEmployee;
        protected GridColumn gcPaymentType;
        protected GridColumn gcPaymentWriter;
        protected GridColumn gcRerun;
        /// <summary>
        /// The check box and button get no event handlers and no initial state from this class.
        /// </summary>
        protected CheckBox cbShowReviewed;
        protected Button btReviewed;

        #endregion//#region Controls

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        #endregion//#region Events

    }
}
