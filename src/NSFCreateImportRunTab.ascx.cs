/*
 * User control code-behind with no fields and an empty Page_Load, so it contributes nothing beyond
 * its markup and the UserControl base.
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
    public class NSFImportActivityDetailSummary : System.Web.UI.UserControl
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {
                   
        }
    }
}
