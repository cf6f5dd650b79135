/*
 * Web user control code-behind that derives straight from UserControl; its empty Page_Load gives
 * the control no server-side behaviour of its own.
 */
#region U S I N G(s)
using System;
#endregion U S I N G(s)

namespace Welririx.Billing
{
    /// <summary>
    /// Class NSFImportFileDetailsResolvedTab
    /// </summary>
    public class NSFImportFileDetailsResolvedTab : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
    
}
