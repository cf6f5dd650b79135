/*
 * Code-behind for a user control that declares a Grid and nineteen GridColumn fields and has no
 * logic of its own, since Page_Load does nothing. ASP.NET assigns protected fields like these from
 * controls in the markup whose IDs match the field names.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.Billing;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public class NSFImportFileDetailsExceptionsTab : System.Web.UI.UserControl
    {
        /// <summary>
        /// The field names are tied to control IDs in the markup, so renaming any field here needs
        /// the same change to the matching ID there, or the field stays null.
        /// </summary>
        protected Grid gdExceptionsFileDetails;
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
        

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
