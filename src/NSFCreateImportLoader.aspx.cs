using System;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;

using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using System.Security.Cryptography;

namespace Welririx.Billing
{
    /// <summary>
    /// Code-behind for the loader page. It derives from the Welririx.UI.Web.Controls.Page base, not
    /// directly from System.Web.UI.Page.
    /// </summary>
    public class NSFCreateImport : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// Nothing runs on load, so any page behaviour comes from the base class.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
