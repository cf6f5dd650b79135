using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Search;

namespace Welririx.Billing
{

    /// <summary>
    /// This is a search applet that has the searchable properties for ReturnReasonCode.
    /// </summary>
    public class NSFReturnReasonLookupApplet : SearchApplet
    {
        #region Class Constants
        private const string m_PAYMENTREVERSALREASONMoniker = "Welririx.Billing.PaymentReversalReason"; 
        private const string m_PAYMENTREVERSALREASONSMoniker = "Welririx.Billing.PaymentReversalReasonCollection";
        private const string m_RETURNREASONCODESETUPApplet = "Welririx.Billing.NSFReturnReasonCodeSetupApplet";
        private const string m_SVPAYMENTREVERSALREASON = "PaymentReversalReason";
        private const string m_SVISCHILDAPPLET = "IsChildApplet";
        private const string m_SVPAYMENTREVERSALTYPE = "PaymentReversalType";
        private const string m_PAGE = "NSFReturnReasonLookup.ascx";
        private const string m_RETURNREASONGrid = "gdReturnReasonCode";
        private const string m_PRODUCTFAMILY = "Billing";
        #endregion

        #region Applet Result Codes
        public struct AppletResultCodes
        {
            public static long NULLComponent = 0;
            public static long FAILEDOperation = 1;
            public static long FAILEDLoad = 2;
            public static long NOTFOUNDData = 3;
            public static long NULLGridState = 4;
            public static long NOTFOUNDControl = 5;
        }
        #endregion

        #region Applet Initial

        protected override string PageUrl
        {
            get { return this.PagePath + "/" + m_PAGE; }
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // The three applet-specific state values are cleared along with the base state, so a
            // new launch starts from fresh values set by InitView.
            this.ClearStateValue(m_SVISCHILDAPPLET);
            this.ClearStateValue(m_SVPAYMENTREVERSALREASON);
            this.ClearStateValue(m_SVPAYMENTREVERSALTYPE);
        }

        /// <summary>
        /// This function will be called if NSFReturnReasonLookupApplet is opened as a child applet.
        /// </summary>
        /// <returns></returns>
        public Result InitView(string p_sReturnReasonCode)
        {
            Result result = Result.Success;

            // The single-argument overload always treats the lookup as the NSF type.
            result += InitView(p_sReturnReasonCode, true);

            return result;
        }

        /// <summary>
        /// This function will be called if NSFReturnReasonLookupApplet is opened as a child applet.
        /// </summary>
        /// <returns></returns>
        public Result InitView(string p_sPaymentReversalReason, bool p_bIsNSFType)
        {
            Result result = Result.Success;

            // Child launch. The base InitView call comes first, then the child flag, type and
            // preselected code are saved to state for InitialLoad and PerformSearch to read.
            result += base.InitView(true, true, this.PageUrl);

            // Mark this applet as a child applet.
            this.SaveStateValue(m_SVISCHILDAPPLET, true);

            // Set the payment reversal type.
            this.SaveStateValue(m_SVPAYMENTREVERSALTYPE, (p_bIsNSFType ? PaymentReversalReasonType.NSF : PaymentReversalReasonType.Reversal));

            // Set the payment reversal reason.
            this.SaveStateValue(m_SVPAYMENTREVERSALREASON, p_sPaymentReversalReason);

            return result;
        }

        /// <summary>
        /// This function will be called if NSFReturnReasonLookupApplet is launched from the desktop.
        /// </summary>
        /// <returns></returns>
        public override Result InitView()
        {            
            Result result = Result.Success;

            // Desktop launch. The type is saved as Both and the code as empty, so no code is
            // pre-filled and both reason types are listed.
            result += base.InitView(true, this.PageUrl);

            // Mark this applet as not a child applet.
            this.SaveStateValue(m_SVISCHILDAPPLET, false);

            // We are launching from desktop, retrieve the reversal reasons for NSF and Reversal.
            this.SaveStateValue(m_SVPAYMENTREVERSALTYPE, PaymentReversalReasonType.Both);

            // Set the payment reversal reason.
            this.SaveStateValue(m_SVPAYMENTREVERSALREASON, NullDefault.StringDefault);

            return result;
        }
        #endregion

        #region Applet Initializations
        /// <summary>
        /// Initial load for the applet.
        /// </summary>
        /// <returns>Returns the Result.</returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            result += base.InitialLoad();

            if (result.IsSuccess)
            {
                // This cast needs the IsChildApplet state value to have been saved by one of the
                // InitView overloads. If the value is absent, the cast to bool throws.
                bool bIsChildApplet = (bool)this.GetStateValue(m_SVISCHILDAPPLET);
                // Launched from the desktop, the applet is used for maintenance, not picking. The
                // Select button is hidden and grid double-click is switched off.
                if (!bIsChildApplet)
                {
                    if (result.IsSuccess)
                    {
                        result += SetNavigationBarButtons();
                        result += DiasbleGridDoubleClick();
                    }
                }
                else 
                {
                    // Retrieve the payment reversal reason.
                    string sPaymentReversalReason = (string)this.GetStateValue(m_SVPAYMENTREVERSALREASON);

                    // Set the control value.
                    if (sPaymentReversalReason != NullDefault.StringDefault)
                    {
                        result += SetReturnReasonCode(sPaymentReversalReason);
                    }
                }
            }

            // The grid is rendered whenever the steps above succeeded, for both desktop and child
            // launches.
            if (result.IsSuccess)
            {
                // Render the grid effectively based on the payment reversal type.
                result += RenderReversalReasonGrid();
            }
            return result;
        }

        /// <summary>
        /// Sets the default values for the applet.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            result += base.SetDefaultValues();

            return result;
        }
        #endregion

        public override Result PerformSearch()
        {
            Result result = Result.Success;

            // Create a DBOperativeCollection to hold the details of the search to perform.
            DBOperativeCollection dCollection = new DBOperativeCollection();

            // See if we should only return effective ones.
            object oValue = base.GetControlValueContaining("SearchCheck_ckEffectiveOnly");
            if (oValue != null && (bool)oValue)
            {
                // Add filter for effective date and expire date.
                DBOperativeCollection dNestEffectiveDate = new DBOperativeCollection();
                // The two effective-date operatives form one nested group, so that a null date or
                // a date on or before today both pass. Adding them straight to dCollection would
                // AND the two conditions, and reasons with no effective date would be dropped.
                dNestEffectiveDate.Add(new IDOperativeByCommonID(NSFReturnReasonLookupApplet.m_PRODUCTFAMILY, "PaymentReversalReason.EffectiveDate", ComparisonOperator.IsNull, DBNull.Value));
                dNestEffectiveDate.Add(new IDOperativeByCommonID(NSFReturnReasonLookupApplet.m_PRODUCTFAMILY, "PaymentReversalReason.EffectiveDate", ComparisonOperator.LessThanEqualTo, ServerApplication.GetDateToday()));
                dCollection.Add(new IDOpNestCollection(dNestEffectiveDate, Concatinator.And, Concatinator.Null));

                DBOperativeCollection dNestExpireDate = new DBOperativeCollection();
                // The expire-date group mirrors the effective-date group: a null expire date or
                // one on or after today both pass. A reason expiring today still counts as
                // effective.
                dNestExpireDate.Add(new IDOperativeByCommonID(NSFReturnReasonLookupApplet.m_PRODUCTFAMILY, "PaymentReversalReason.ExpireDate", ComparisonOperator.IsNull, DBNull.Value));
                dNestExpireDate.Add(new IDOperativeByCommonID(NSFReturnReasonLookupApplet.m_PRODUCTFAMILY, "PaymentReversalReason.ExpireDate", ComparisonOperator.GreaterThanEqualTo, ServerApplication.GetDateToday()));
                dCollection.Add(new IDOpNestCollection(dNestExpireDate, Concatinator.And, Concatinator.Null));
            }

            // Retrieve the payment reversal reason type.
            object oPaymentReversalReasonType = this.GetStateValue(NSFReturnReasonLookupApplet.m_SVPAYMENTREVERSALTYPE);
            // The type is saved by every InitView overload. A null here means state was lost or
            // cleared, and the search is not run at all.
            if (oPaymentReversalReasonType != null)
            {
                // Cast the value to the payment reversal reason type.
                PaymentReversalReasonType enumPaymentReversalReasonType = (PaymentReversalReasonType)oPaymentReversalReasonType;
                // For Both, no IsNSFType filter is added, so reasons of both types are returned.
                // Only NSF and Reversal narrow the search, to "Y" and "N" respectively.
                switch (enumPaymentReversalReasonType)
                {
                    case PaymentReversalReasonType.NSF:
                        dCollection.Add(new IDOperativeByCommonID(NSFReturnReasonLookupApplet.m_PRODUCTFAMILY, "PaymentReversalReason.IsNSFType", ComparisonOperator.Equal, "Y"));
                        break;

                    case PaymentReversalReasonType.Reversal:
                        dCollection.Add(new IDOperativeByCommonID(NSFReturnReasonLookupApplet.m_PRODUCTFAMILY, "PaymentReversalReason.IsNSFType", ComparisonOperator.Equal, "N"));
                        break;
                }
            }
            else 
            {
                result += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Could not retrieve the state value in PerformSearch().");
            }

            if (result.IsSuccess)
            {
                result += base.PerformSearch(dCollection, false);
            }

            return result;
        }

        /// <summary>
        /// Call applet called when the "Add" button is clicked.
        /// </summary>
        /// <returns></returns>
        public Result OnClickAddReturnReasonCode()
        {
            Result result = Result.Success;

            // Retrieve the payment reversal reason type.
            object oPaymentReversalReasonType = this.GetStateValue(NSFReturnReasonLookupApplet.m_SVPAYMENTREVERSALTYPE);
            if (oPaymentReversalReasonType != null)
            {
                // Call NSFReturnReasonCodeSetupApplet applet to add a new record.
                result = base.CallChildApplet(NSFReturnReasonLookupApplet.m_RETURNREASONCODESETUPApplet, new EventDelegate(this.OnCloseReturnReasonCodeSetup), NullDefault.StringDefault, (PaymentReversalReasonType)oPaymentReversalReasonType);
            }
            else 
            {
                result += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Could not retrieve the state value in OnClickAddReturnReasonCode().");
            }

            return result;
        }

        /// <summary>
        /// Deletes a specific Payment Reversal Reason from the database.
        /// </summary>
        /// <returns></returns>
        public Result OnClickDeleteReturnReasonCode()
        {
            Result result = Result.Success;

            GridState gridState = base.GetControlValueContaining(m_RETURNREASONGrid) as GridState;
            
            if (gridState != null)
            {
                // With no deleted keys the method does nothing and returns success, and no search
                // is run.
                if (gridState.DeletedKeys.Count > 0)
                {
                    // Is the component created successfully.
                    IPaymentReversalReason paymentReversalReason = ServerApplication.NewComponent(m_PAYMENTREVERSALREASONMoniker, base.CurrentUser) as IPaymentReversalReason;
                    if (paymentReversalReason != null)
                    {
                        // Only the first deleted key is handled. Any further keys in DeletedKeys
                        // in the same postback are ignored.
                        paymentReversalReason.Code = Converter.CastToString(gridState.DeletedKeys[0]);

                        result += paymentReversalReason.LoadByKey();

                        if (result.IsSuccess)
                        {
                            // A load can succeed yet find no row. This case is reported as
                            // NOTFOUNDData rather than FAILEDLoad.
                            if (!result.IsNoDataFound)
                            {
                                // A reason flagged as the default is never deleted. The user gets
                                // a message, and the result stays successful, so the grid is still
                                // refreshed.
                                if (!paymentReversalReason.IsNSFDefault)
                                {
                                    result += paymentReversalReason.Delete();

                                    // Check for 6012 Sql error message. Show common message when cannot delete record.
                                    if (result.Code == ServerCodes.DELETEBLOCKED)
                                    {
                                        // Error code 6012 is turned into an informational message
                                        // box, and the result is reset to success. A blocked
                                        // delete then refreshes the grid instead of surfacing as
                                        // an error.
                                        string sMessage = LoadLocalString("ReasonCodeCantDeleteAssociatedRecordExists");

                                        // Open the message box component.
                                        base.OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.Information);

                                        result = Result.Success;
                                    }
                                }
                                else 
                                {
                                    base.OpenMessageBox("Default Payment Reversal Reason cannot be deleted."); 
                                }
                            }
                            else
                            {
                                result += new Result(this, AppletResultCodes.NOTFOUNDData, ResultSeverity.Error, "Record doesn't exist for the Code key.");
                            }
                        }
                        else
                        {
                            result += new Result(this, AppletResultCodes.FAILEDLoad, ResultSeverity.Error, "Object could not be loaded.");
                        }
                    }
                    else
                    {
                        result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Error in method OnClickDeleteReturnReasonCode()");
                    }

                    // The search is refreshed after a successful delete, a refused default delete,
                    // or a 6012 conflict. It is skipped when the component, load or lookup failed.
                    if (result.IsSuccess)
                    {
                        // Perform the search
                        result += PerformSearch();
                    }
                }
            }
            else
            {
                result += new Result(this, AppletResultCodes.NULLGridState, ResultSeverity.Error, "GridState could not be found.");
            }

            return result;
        }

        /// <summary>
        /// Call applet called when the "Update" button is clicked.
        /// </summary>
        /// <returns></returns>
        public Result OnClickUpdateReturnReasonCode(params object[] p_objReturnReasonCode)
        {
            Result result = Result.Success;

            // A null or empty argument list is a silent no-op that returns success. An empty code,
            // by contrast, is reported as an error.
            if (p_objReturnReasonCode != null && p_objReturnReasonCode.Length > 0)
            {
                // Retrieve the passed in value.
                string sReturnReasonCode = Converter.CastToString(p_objReturnReasonCode[0]);
                if (sReturnReasonCode != NullDefault.StringDefault)
                {
                    // Retrieve the payment reversal reason type.
                    object oPaymentReversalReasonType = this.GetStateValue(NSFReturnReasonLookupApplet.m_SVPAYMENTREVERSALTYPE);
                    if (oPaymentReversalReasonType != null)
                    {
                        // Call NSFReturnReasonCodeSetupApplet applet to edit the effective record.
                        result = base.CallChildApplet(NSFReturnReasonLookupApplet.m_RETURNREASONCODESETUPApplet, new EventDelegate(this.OnCloseReturnReasonCodeSetup), sReturnReasonCode, (PaymentReversalReasonType)oPaymentReversalReasonType);
                    }
                    else
                    {
                        result += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Could not retrieve the state value in OnClickUpdateReturnReasonCode().");
                    }
                }
                else
                {
                    result += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Error in method OnClickOnClickUpdateReturnReasonCode()");
                }
            }

            return result;
        }

        /// <summary>
        /// Call applet called when the applet is closed.
        /// </summary>
        /// <returns></returns>
        public Result OnCloseReturnReasonCodeSetup(params object[] p_objReturnReasonCode)
        {
            // Closing the setup applet always refreshes the search, so added or edited reasons
            // appear. The arguments passed back are not used.
            Result result = Result.Success;

            result += PerformSearch();

            return result;
        }

        /// <summary>
        /// Disables the grid double click action.
        /// </summary>
        /// <returns></returns>
        private Result DiasbleGridDoubleClick()
        {
            Result result = Result.Success;

            // Reference the grid.
            Grid gGridReturnReasonCode = base.FindControl(m_RETURNREASONGrid) as Grid;
            if (gGridReturnReasonCode != null)
            {
                //set the default rule id to empty to disable double click action
                gGridReturnReasonCode.OnDoubleClickRuleId = NullDefault.StringDefault;
            }

            return result;
        }

        /// <summary>
        /// Renders the grid based on the payment reversal type.
        /// </summary>
        private Result RenderReversalReasonGrid()
        {
            Result result = Result.Success;

            // Retrieve the payment reversal reason type.
            object oPaymentReversalReasonType = this.GetStateValue(NSFReturnReasonLookupApplet.m_SVPAYMENTREVERSALTYPE);
            if (oPaymentReversalReasonType != null)
            {
                // The NSF-type column is only useful when both types are listed. With a single
                // type, every row would hold the same value, so the column is hidden.
                if ((PaymentReversalReasonType)oPaymentReversalReasonType != PaymentReversalReasonType.Both)
                {
                    // Reference the grid.
                    Grid gReversalReason = base.FindControl(NSFReturnReasonLookupApplet.m_RETURNREASONGrid) as Grid;
                    if (gReversalReason != null)
                    {
                        gReversalReason.Columns["gcNSFType"].Visible = false;
                    }
                    else
                    {
                        result += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Could not find the search grid in RenderReversalReasonGrid().");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Hides the Select button of the navigation bar.
        /// </summary>
        private Result SetNavigationBarButtons()
        {
            Result result = Result.Success;

            // Retrieve the navigation bar control.
            NavigationBar navBar = base.FindControl("SearchDefaultNavBar") as NavigationBar;
            if (navBar != null)
            {
                // Loop through the controls in the Nav bar and hide the Select button.
                foreach (Button button in navBar.Controls)
                {
                    if (button.ID.Equals("SearchSelectButton"))
                    {
                        button.Visible = false;
                    }
                }
            }
            else
            {
                result += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Navigation Bar control [SearchDefaultNavBar] could not be referenced in SetNavigationBarButtons().");
            }

            return result;
        }

        /// <summary>
        /// Sets the return reason code.
        /// </summary>
        /// <param name="p_sReturnReasonCode">The return reason code.</param>
        private Result SetReturnReasonCode(string p_sReturnReasonCode)
        {
            Result result = Result.Success;

            // Set the control.
            result += base.SetControlValueContaining("SearchEdit_ebCode", p_sReturnReasonCode);

            return result;
        }
    }
}
