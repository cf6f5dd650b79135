/*
 * Defines a page on the Welririx.UI.Web.Controls.Page base class, adding only an empty load
 * handler.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.UI.Web.Controls;
using System.Data.SqlClient;

namespace Welririx.Billing
{
	public class NSFImportLookup : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Takes no action on first load or postback, whatever the request carries.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
		}


	}
}
