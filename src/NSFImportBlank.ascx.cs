/*
 * Defines a web user control whose code-behind holds only a load handler, and that handler does
 * nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Welririx.Billing
{
	public class NSFImportBlank : System.Web.UI.UserControl
	{

		#region Page Events

		/// <summary>
		/// Runs on each load, postbacks included, and changes no state.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
		}
		#endregion
	}

}
