using System;
using System.Web;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	/// <summary>
	/// NSF Return Reason Lookup
	/// </summary>
	public class NSFReturnReasonLookup : System.Web.UI.UserControl
	{	

		/// <summary>
		/// Page Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
