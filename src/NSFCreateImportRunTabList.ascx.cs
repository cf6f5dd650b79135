/*
 * Code-behind that declares the same nineteen GridColumn field names as
 * NSFImportFileDetailsExceptionsTab, but on a grid named gdIndividualPaymentsDetails. It holds no
 * logic, since Page_Load is empty.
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
    public class NSFImportIndividualPaymentsDetailsGrid : System.Web.UI.UserControl
    {
        /// <summary>
        /// ASP.NET fills this field and the column fields below from markup controls with matching
        /// IDs. A field whose ID is missing from the markup stays null, so any code added to
        /// Page_Load should not assume every column exists.
        /// </summary>
        protected Grid gdIndividualPaymentsDetails;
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
