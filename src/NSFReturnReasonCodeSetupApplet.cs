using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{   
	#region Main Applet

    /// <summary>
    /// NSFReturnReasonCodeSetupApplet provides interface to setup NSF Return Reaons,In addition it also provides interace to setup Payment Reversal Reasons
    /// </summary>	
	public class NSFReturnReasonCodeSetupApplet : ChildVisualApplet
	{
        #region Local Const Fields
        /// <summary>
        /// The decorated name of the component.
        /// </summary>
        private const string m_PAYMENTREVERSALREASON = "PaymentReversalReason";

        /// <summary>
        /// Moniker String for PaymentReversalReason.
        /// </summary>
        private const string m_PAYMENTREVERSALREASONMoniker = "Welririx.Billing.PaymentReversalReason";

        /// <summary>
        /// Moniker String for the scollection of PaymentReversalReason
        /// </summary>
        private const string m_PAYMENTREVERSALREASONSMoniker = "Welririx.Billing.PaymentReversalReasonCollection";

        /// <summary>
        /// Session value for the the mode of Applet (Add/Update)
        /// </summary>
        private const string m_SVADDUPDATEMODENAME = "Mode";

        /// <summary>
        /// Saved state name for the PaymentReversalReason Type
        /// </summary>
        private const string m_SVPAYMENTREVERSALTYPE = "PaymentReversalType";

        /// <summary>
        /// Name of the xml page if there's no control below it
        /// </summary>
        private const string m_PAGE = "NSFReturnReasonCodeSetup.aspx";

        /// <summary>
        /// Name of the html control to handle return reason code
        /// </summary>
        private const string m_EBCode  ="ebCode";

        /// <summary>
        /// Name of the html control to handle return reason code description
        /// </summary>
        private const string  m_EBDescription = "ebDescription";

        /// <summary>
        /// Name of the chkbox to set the NSF return code is default
        /// </summary>
        private const string  m_CBDefault = "cbDefault";

        /// <summary>
        /// Constant represents hte Mode of operation (Add)
        /// </summary>
        private const string m_ADDMode = "ADD";

        /// <summary>
        /// Constant represents the Mode of operation (Update)
        /// </summary>
        private const string m_UPDATEMode = "UPDATE";

        /// <summary>
        /// Constant which represents the color code for White
        /// </summary>
        private const int WhiteColor = -1;

        /// <summary>
        /// Constant which represents the color code for Black
        /// </summary>
        private const int BlackColor = 1;

        #endregion

        #region Local Structs
        /// <summary>
        /// Collection of result codes which may be returned from this applet.
        /// </summary>
        public struct ResultCodesApplet
        {
            /// <summary>
            /// These codes are local to this applet; their values overlap with the import setup
            /// applet's codes, so a code's meaning depends on the applet that returned it.
            /// </summary>
            public const long NULLComponent = 0;
            public const long FAILEDLoad = 1;
            public const long FAILEDOperation = 2;
        }
        #endregion

        #region Component Collection

        /// <summary>
        /// Method override to setup all components
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            result += base.SetDefaultValues();

            if (result.IsSuccess)
            {
                // This is the working reason record, which is edited through the page bindings and
                // saved in OnSaveNSFReturnReasonCode.
                IPaymentReversalReason objPaymentReversalReason = NewComponent(m_PAYMENTREVERSALREASONMoniker, this.CurrentUser) as IPaymentReversalReason;

                if (objPaymentReversalReason != null)
                {
                    // Add to Comp List
                    this.CompList.Add(objPaymentReversalReason, m_PAYMENTREVERSALREASON);

                }
            }

            return result;
        }
        #endregion

        #region Clean up StateSettings

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            
            // Mode and type are cleared so that the next opening of this child applet does not
            // reuse the previous Add/Update choice.
            this.ClearStateValue(m_SVADDUPDATEMODENAME);
            this.ClearStateValue(m_SVPAYMENTREVERSALTYPE);
        }
        #endregion
        
        #region Page Url

		/// <summary>
		/// Override property to specify page url for the applet vis layer.
		/// </summary>
		/// <value></value>
		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/" + m_PAGE;
			}
		}
		#endregion
        
		#region InitView

        /// <summary>
        /// Method invoke to Init View
        /// </summary>
        /// <param name="p_sPaymentReversalReason">Payment Reversal Reason</param>
        /// <param name="p_ePaymentReversalReasonType">PaymentReversalReason Type(NSF,Reversal,ALL)</param>
        /// <returns></returns>
		public Result InitView(string p_sPaymentReversalReason, PaymentReversalReasonType p_ePaymentReversalReasonType)
		{
			Result result = Result.Success;

			// Title and Width based on the type... (NSF/Reversal/All)
			if( p_ePaymentReversalReasonType == PaymentReversalReasonType.NSF )
			{
				// Only the title changes with the type; NSF uses "NSFWindowTitle" and Reversal and
				// All use "WindowTitle". Both windows are 580 by 540.
				result += this.OpenModalWindow(this.PageUrl, 580, 540, ServerApplication.Strings.LoadLocalString("NSFWindowTitle", this));
			}
			else
			{
                result += this.OpenModalWindow(this.PageUrl, 580, 540, ServerApplication.Strings.LoadLocalString("WindowTitle", this));
			}

            if (result.IsSuccess)
            {
                // Get PaymentReversalReason from comp list
                IPaymentReversalReason objPaymentReversalReason = CompList.GetByID(m_PAYMENTREVERSALREASON) as IPaymentReversalReason;
                if (objPaymentReversalReason != null)
                {
                    // An empty code means a new reason (ADD mode); any other code selects that
                    // existing reason for editing (UPDATE mode).
                    if (p_sPaymentReversalReason != NullDefault.StringDefault)
                    {
                        objPaymentReversalReason.Code = p_sPaymentReversalReason;
                        this.SaveStateValue(m_SVADDUPDATEMODENAME, m_UPDATEMode);
                    }
                    else
                    {
                        this.SaveStateValue(m_SVADDUPDATEMODENAME, m_ADDMode);
                    }

                    // The type is saved so that InitialLoad and the save handler, which run in
                    // later requests, can read it.
                    this.SaveStateValue(m_SVPAYMENTREVERSALTYPE, p_ePaymentReversalReasonType);
                }
                else
                {
                    result += new Result(this, NSFReturnReasonCodeSetupApplet.ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null Component PaymentReversalReason in InitView.");
                }
            }

            return result;
		}
		#endregion

		#region InitialLoad

		/// <summary>
		/// Override method for InitialLoad 
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result += base.InitialLoad();

            if (result.IsSuccess)
            {
                result += RenderReturnReasonCodeSetupPage();
            }
            
			return result;
		
		}


		#endregion

		#region OnSaveNSFReturnReasonCode

		/// <summary>
		/// Method invoke to InsertOrUpdate ReturnReasonCode
		/// </summary>
		/// <returns></returns>
		public Result OnSaveNSFReturnReasonCode()
		{
			Result result = Result.Success;

			if( this.ValidatePageControls() )
			{
                // Get NSFReturnReasonCode from comp list
				IPaymentReversalReason objPaymentReversalReason = CompList.GetByID(m_PAYMENTREVERSALREASON) as IPaymentReversalReason;
				
                if (objPaymentReversalReason != null)
                {
                    // Get the current state of the applet (add/update)
                    Object objAddOrUpdateMode = this.GetStateValue(m_SVADDUPDATEMODENAME);

                    // A missing mode means InitView did not run for this view, which is reported
                    // as FAILEDOperation.
                    if (objAddOrUpdateMode != null)
                    {
                        if (Converter.CastToString(objAddOrUpdateMode) == m_ADDMode)
                        {
                            bool bCodeExists = NullDefault.BoolDefault;

                            // check whether the code is already exists
                            result += ValidateReturnReasonCode(objPaymentReversalReason.Code, out bCodeExists);

                            if (result.IsSuccess && !bCodeExists)
                            {
                                result += objPaymentReversalReason.AddOrUpdateNSFCode();

                                if (result.IsSuccess)
                                {
                                    result += this.CloseModalView();
                                }
                            }
                            else if (bCodeExists)
                            {
                                // A duplicate code shows the message next to the code field and
                                // keeps the modal open.
                                result += this.DisplayMessage("DuplicateCode", m_EBCode);
                            }
                        }
                        else if (Converter.CastToString(objAddOrUpdateMode) == m_UPDATEMode)
                        {
                            result += objPaymentReversalReason.AddOrUpdateNSFCode();

                            if (result.IsSuccess)
                            {
                                result += this.CloseModalView();
                            }
                        }
                    }
                    else
                    {
                        result += new Result(this, NSFReturnReasonCodeSetupApplet.ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Null state value in OnSaveNSFReturnReasonCode()");
                    }
                }
                else
                {
                    result += new Result(this, NSFReturnReasonCodeSetupApplet.ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null PaymentReversalReason Object in complist in OnSaveNSFReturnReasonCode()");
                }
			}
           
			return result;
		}
		#endregion

		#region DisableControls
		/// <summary>
		/// Method invoke to disable the controls in the applet.
		/// </summary>
		/// <returns></returns>
		private Result DisableControls()
		{
            Result result = Result.Success;

			// The default flag and the key code are locked when editing an existing reason.
			result += this.Page.AddCommand(new CmdSetControlAttribute(m_CBDefault,"enabled",false));
			result += this.Page.AddCommand(new CmdSetControlAttribute(m_EBCode,"enabled",false));

			return result;
		}
		#endregion

		#region DisplayMessage

		/// <summary>
		/// Method invoke to display error messages at the client side using javascript
		/// </summary>
		/// <param name="p_strMsgID">Resource Key to retrieve message </param>
		/// <param name="p_sControlID">Control ID to which message to be displayed</param>
		/// <returns></returns>
		private Result DisplayMessage(string p_strMsgID,string p_sControlID)
		{
			Result result = Result.Success;
			
			// Load local resources and find the message ID and Set the Message
			string sErrorMsg = p_strMsgID;
			result += ServerApplication.Strings.LoadLocalString(ref sErrorMsg, this, p_strMsgID);
						
			if( result.IsSuccess )
			{
				// An empty control ID shows a message box; any other ID attaches the message to
				// that control as a validation message.
				if( p_sControlID.Equals(NullDefault.StringDefault) )
				{
					result += OpenMessageBox(sErrorMsg, CmdShowMessageBox.MessageBoxType.Error);
				}
				else
				{
					result += this.Page.AddCommand(new CmdSetValidationMsg(p_sControlID, sErrorMsg));
				}

				if (!result.IsSuccess)
				{
					result += new Result(this, NSFReturnReasonCodeSetupApplet.ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Display Message failed in DisplayMessage().");
				}
			}
			else
			{
				result += new Result(this, NSFReturnReasonCodeSetupApplet.ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
			}

			return result;


		}
		#endregion

        #region Default NSF Reurn Code Exists

        /// <summary>
        /// Method invoke to check whether there exists any default NSF code.
        /// The default nsf code is used mainly for NSFFee processing
        /// </summary>
        /// <param name="isExists"></param>
        /// <returns></returns>
        private Result IsDefaultNSFCodeExists(ref bool isExists)
        {
            Result result = Result.Success;

            // A separate component is used so that loading the default does not overwrite the
            // record being edited.
            IPaymentReversalReason objPaymentReversalReason = ServerApplication.NewComponent<IPaymentReversalReason>();
            result += objPaymentReversalReason.LoadDefaultNSFReturnReasonCode();

            // Existence is judged by IsLoaded, not by the result code, so a failed load counts as
            // "no default".
            isExists = objPaymentReversalReason.IsLoaded;

            return result;
        }
        #endregion

        #region RenderReturnReasonCodeSetupPage
        /// <summary>
        /// Method invoke to render controls in the NSFRetrunReasonCode Applet page
        /// </summary>
        /// <returns></returns>
        private Result RenderReturnReasonCodeSetupPage()
        {
            Result result = Result.Success;

            bool bCodeExists = false;

            IPaymentReversalReason objPaymentReversalReason = CompList.GetByID(m_PAYMENTREVERSALREASON) as IPaymentReversalReason;
           
            if (objPaymentReversalReason != null)
            {
                Object objReturnReasonType = this.GetStateValue(m_SVPAYMENTREVERSALTYPE);

                if (objReturnReasonType != null)
                {
                    // Get Applet type (NSF/Reversal/All)
                    PaymentReversalReasonType paymentReversalReasonType = (PaymentReversalReasonType)objReturnReasonType;
                    
                    if (paymentReversalReasonType == PaymentReversalReasonType.NSF)
                    {
                        // Find the GroupArea and set the title
                        GroupArea ga = this.FindControl("gaNSFReturnReasonCodeSetup") as GroupArea;
                        if (ga != null)
                        {
                            // Example: if "NSFWindowTitle" resolves to "Nsf Return", the title is
                            // "NSF RETURN INFORMATION".
                            ga.Title = (ServerApplication.Strings.LoadLocalString("NSFWindowTitle", this)).ToUpper()+ " INFORMATION";
                        }
                    }

                    // Check for default NSF Reason desc
                    if (paymentReversalReasonType == PaymentReversalReasonType.NSF || paymentReversalReasonType == PaymentReversalReasonType.Both)
                    {
                        // Only NSF and All views can offer a default, so the lookup is skipped for
                        // Reversal and bCodeExists stays false.
                        result += IsDefaultNSFCodeExists(ref bCodeExists);
                    }

                    // Update 
                    if (objPaymentReversalReason.Code != NullDefault.StringDefault)
                    {
                        result += objPaymentReversalReason.LoadByKey();

                        // Controls are disabled only when the key was actually found; an unknown
                        // code leaves them editable.
                        if (objPaymentReversalReason.IsLoaded)
                        {
                            result += DisableControls();
                        }
                    }
                    else
                    {
                        // Set to default if no default NSF exists yet..Only NSF Can Be Default.
                        if (paymentReversalReasonType != PaymentReversalReasonType.Reversal && bCodeExists == false)
                        {
                            objPaymentReversalReason.IsNSFDefault = true;
                            objPaymentReversalReason.IsNSFType = true;

                            SetDefaultTextAndBackgroundColor(objPaymentReversalReason);
                        }
                        else
                        {
                            // A new reason is an NSF type unless the view is Reversal-only. The
                            // code and description are cleared so the user starts from a blank
                            // form.
                            objPaymentReversalReason.IsNSFType = (paymentReversalReasonType == PaymentReversalReasonType.Reversal ? false : true);
                            objPaymentReversalReason.IsNSFDefault = false;
                            objPaymentReversalReason.Code = NullDefault.StringDefault;
                            objPaymentReversalReason.Description = NullDefault.StringDefault;

                            SetDefaultTextAndBackgroundColor(objPaymentReversalReason);
                        }
                    }

                    if (result.IsSuccess)
                    {
                        // The default checkbox is re-enabled, overriding DisableControls, unless
                        // the view is Reversal-only or this is the loaded default itself, so the
                        // current default cannot be unchecked here.
                        if (paymentReversalReasonType != PaymentReversalReasonType.Reversal && (!objPaymentReversalReason.IsLoaded || !objPaymentReversalReason.IsNSFDefault))
                        {
                            result += this.Page.AddCommand(new CmdSetControlAttribute(m_CBDefault, "enabled", true));
                        }

                        result += DisableNSFSpecificControls(objPaymentReversalReason, paymentReversalReasonType);
                    }
                }
                else
                {
                    result += new Result(this, NSFReturnReasonCodeSetupApplet.ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Could not retrieve the state value in RenderReturnReasonCodeSetupPage().");
                }
            }
          

            return result;
        }
        #endregion

        #region Render NSF Specific Controls
        /// <summary>
        /// Event invoke to render page if the NSFType checkbox is changed
        /// </summary>
        /// <returns></returns>
        public Result OnChangeNSFType()
        {
            Result result = Result.Success;

            IPaymentReversalReason objPaymentReversalReason = CompList.GetByID(m_PAYMENTREVERSALREASON) as IPaymentReversalReason;

            if (objPaymentReversalReason != null)
            {
                // Enabling follows the NSF type flag as it is when the event runs.
                result += this.Page.AddCommand(new CmdSetControlAttribute(this.GetDecoratedName("cbNSFFee"), "enabled", objPaymentReversalReason.IsNSFType));
                result += this.Page.AddCommand(new CmdSetControlAttribute(this.GetDecoratedName("chkExcep"), "enabled", objPaymentReversalReason.IsNSFType));
                result += this.Page.AddCommand(new CmdSetControlAttribute(this.GetDecoratedName("ebCredit"), "enabled", objPaymentReversalReason.IsNSFType));

                // Clearing the NSF type also resets the NSF-only fields, so a non-NSF reason is
                // not saved with fee, exception or credit settings.
                if (!objPaymentReversalReason.IsNSFType)
                {
                    objPaymentReversalReason.IsOverrideNSFFee = false;
                    objPaymentReversalReason.IsNSFException = false;
                    objPaymentReversalReason.CreditRatingPointsCode.Code = NullDefault.StringDefault;
                }
            }

            return result;
        }

        /// <summary>
        /// Method invoke to disable NSF specific controls
        /// </summary>
        /// <param name="p_objPaymentReversalReason"></param>
        /// <param name="p_ePaymentReversalReasonType"></param>
        /// <returns></returns>
        private Result DisableNSFSpecificControls(IPaymentReversalReason p_objPaymentReversalReason, PaymentReversalReasonType p_ePaymentReversalReasonType)
        {
            Result result = Result.Success;

            CheckBox cbNSFType = this.FindControl("cbNSFType") as CheckBox;
            CheckBox cbNSFFee = this.FindControl("cbNSFFee") as CheckBox;
            CheckBox chkExcep = this.FindControl("chkExcep") as CheckBox;

            if (cbNSFType != null && cbNSFFee != null && chkExcep != null)
            {
                // Unless all reason types are shown and the reason is not the default NSF code...Disable the NSFType control
                if (!(p_ePaymentReversalReasonType == PaymentReversalReasonType.Both && p_objPaymentReversalReason.IsNSFDefault == false))
                {
                    cbNSFType.Enabled = false;
                }

                // NSF specific controls
                if (!p_objPaymentReversalReason.IsNSFType)
                {
                    cbNSFFee.Enabled = false;
                    chkExcep.Enabled = false;
                }
            }
            else
            {
                result += new Result(this, NSFReturnReasonCodeSetupApplet.ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Could not find NSFType/NSFFee/NSFExcep checkbox in DisableNSFSpecificControls().");
            }

            return result;
        }
        #endregion

        #region ValidateReturnReasonCode

		/// <summary>
		/// Method to check whether the return reason code exists
		/// </summary>
		/// <param name="p_sReturnReasonCode"></param>
        /// <param name="p_bCodeExists"></param>
		/// <returns></returns>
		private Result ValidateReturnReasonCode(string p_sReturnReasonCode, out bool p_bCodeExists)
		{
			Result result = Result.Success;
			bool bCodeExists = NullDefault.BoolDefault;

			IPaymentReversalReason objPaymentReversalReason = NewComponent(m_PAYMENTREVERSALREASONMoniker, this.CurrentUser) as IPaymentReversalReason;
			
            if (objPaymentReversalReason != null)
			{
				objPaymentReversalReason.Code = p_sReturnReasonCode;
				
                result += objPaymentReversalReason.LoadByKey();

				if (result.IsSuccess)
				{
					// A successful LoadByKey that finds no row leaves bCodeExists false, which
					// means the code is free to use.
					if (!result.IsNoDataFound)
					{
						bCodeExists = true;
					}
                }
                else
                {
                    // This failure leaves p_bCodeExists false.
                    result += new Result(this, NSFReturnReasonCodeSetupApplet.ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Null PaymentReversalReason object in complist in InitView( Object p_NSFReturnResultCode)");
                }
			}
            else
			{
                result += new Result(this, NSFReturnReasonCodeSetupApplet.ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null PaymentReversalReason object in complist in InitView( Object p_NSFReturnResultCode)");
			}

			// The out parameter is assigned on every path, including both failure paths.
			p_bCodeExists = bCodeExists;

			return result;
		}
		#endregion

        #region SetDefaultTextAndBackgroundColor
        /// <summary>
        /// Method invoke to set default text and background colors
        /// </summary>
        /// <param name="paymentReversalReason"></param>
        private void SetDefaultTextAndBackgroundColor(IPaymentReversalReason paymentReversalReason)
        {
            // New reasons start with the WhiteColor background and BlackColor text.
            paymentReversalReason.BackColor = WhiteColor;
            paymentReversalReason.TextColor = BlackColor;
        }
        #endregion
	}

    #endregion
}
