/*
 * Declares an ASP.NET user control whose Page_Load handler is empty, so it adds nothing beyond the
 * UserControl base and its markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace Welririx.Billing
{
    public class NSFCreateImportCriteria : System.Web.UI.UserControl
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
    
}
