/*
 * Code-behind for a search-options user control. It declares a group area, four edit boxes and one
 * drop-down as protected fields, which are bound from matching markup IDs. Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public class NSFImportIndividualPaymentsSearchOptions : System.Web.UI.UserControl
    {
        protected GroupArea gaSearchIndividualPayments;
        protected EditBox ebAccountNumber;
        protected EditBox ebReason;
        protected EditBox ebEmployeeName;
        protected DropDownBox ddbStatus;
        protected EditBox ebCheckNumber;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
