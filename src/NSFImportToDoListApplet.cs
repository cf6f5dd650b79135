/*
 * Fills a to-do list grid with NSFImportActivity rows picked by a sub-select over details whose
 * resolved and reviewed flags are both N, each with a sub-grid of those details, and serves the
 * list's two action commands. InitializeToDoListGrid defines the columns, saves the incoming grid
 * ID in state and runs the load path: LoadNSFImportActivity queries parent rows,
 * CreateColumnsForParentAndChildTable shapes both tables, PopulateNSFImportGrid fills the shared
 * childTable field and LoadNSFImportGrid binds them. OnClickReviewed and OnCloseDetailsPopup rerun
 * that path through ReloadUnresolvedFileDetailsGrid, and AfterDataSourcePage refills the child
 * rows on each page change.
 */
#region U S I N G(s)
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;

using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.ToDoList;
using Welririx.UI.Web.Events;


#endregion U S I N G(s)

namespace Welririx.Billing
{    
    #region class NSFImportTodoListApplet

    /// <summary>
    /// Class NSFImportTodoListApplet
    /// </summary>
    [Serializable()]
    [WelririxCodeGen(CodeGenTypes.WithDesigner)]
    public class NSFImportToDoListApplet : VisualApplet, IToDoList
    {
        #region Constants
        private const string m_NSFImportActivityFieldsMoniker = "Welririx.Billing.NSFImportActivityCollection";
        /// <summary>
        /// State key under which InitializeToDoListGrid saves the incoming grid ID;
        /// OnCloseDetailsPopup reads it to find the grid to reload, and CleanUpStateSettings clears
        /// it.
        /// </summary>
        private const string m_SVNSFImportAcitvityGridID = "NSFImportAcitvityGridID";
        
        
        #endregion

        #region Variables

        
        /// <summary>
        /// Set only by InitializeToDoListGrid; a reload on a postback binds the child rows to the
        /// grid of the state it found by ID.
        /// </summary>
        private Grid grdNSFImportActivityList;

        /// <summary>
        /// Child rows for the sub-grid, shared by the load path and AfterDataSourcePage;
        /// InitializeToDoListGrid and ReloadUnresolvedFileDetailsGrid replace it with a new table,
        /// while PopulateNSFImportGrid only clears and refills its rows.
        /// </summary>
        private DataTable childTable;
        #endregion

        #region Result Codes

        /// <summary>
        /// Result codes of the applet
        /// </summary>
        public struct ResultCodesApplet
        {
            /// <summary>
            /// Code attached to the error Result that OnClickReviewed builds when the details
            /// collection component cannot be created.
            /// </summary>
            public const long NULLComponent = 0L;
            public const long FAILEDLoad = 1L;
        }

        #endregion

        #region Applet Lifecycle Events

        

        /// <summary>
        /// Initializes the default values.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result oResult = Result.Success;
            oResult += base.SetDefaultValues();
            return oResult;
        } // SetDefaultValues method


        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // With the saved grid ID removed, a later OnCloseDetailsPopup finds null and skips the
            // reload instead of looking up a grid by an old ID.
            ClearStateValue(m_SVNSFImportAcitvityGridID);
        } // CleanUpStateSettings


        #endregion

        #region Presentation Section

        

        /// <summary>
        /// Initializes the form definition, displaying the default mode.
        /// </summary>
        /// <returns>Result</returns>
        public override Result InitView()
        {
            Result oResult = Result.Success;
            return oResult;
        } // InitView method

        

        /// <summary>
        /// This is the screen initialization method where parameter validation takes place in the parameter profile.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result oResult = Result.Success;
            oResult += base.InitialLoad();
            return oResult;
            
        } // InitialLoad method

        /// <summary>
        /// Opens the details applet for the selected activity; with no selected row it shows the
        /// INVALIDSelectionforDetails message, and when no grid state matches the ID it does
        /// nothing and returns success.
        /// </summary>
        public Result OnClickDetails(string p_gdUnresolvedFileDetailsId)
        {
            Result oResult = Result.Success;

            GridState oState = GetControlValueContaining(p_gdUnresolvedFileDetailsId) as GridState; // Get the state of the grid

            if (oState != null)
            {
                if (oState.SelectedRows.Count > 0)
                {
                    // The selected key, converted to int, is the child applet's argument, and
                    // OnCloseDetailsPopup is handed over as the delegate to call when that applet
                    // closes.
                    oResult += CallChildApplet("Welririx.Billing.NSFCreateImportApplet", new EventDelegate(OnCloseDetailsPopup)
                      , oState.SelectedKey.CastToInt());
                    
                }
                else
                {
                    oResult += DisplayMessage("INVALIDSelectionforDetails");
                }
            }
            return oResult;

        }// onclick method


        public Result OnCloseDetailsPopup(params object[] p_keys)
        {
            // p_keys is not read; the grid to rebuild is found through the ID
            // InitializeToDoListGrid saved, and with no ID in state nothing is reloaded.
            Result loResult = Result.Success;

            object loGridID = GetStateValue(m_SVNSFImportAcitvityGridID);
            if (loGridID != null)
            {
                string lsGridID = loGridID.CastToString();
                loResult += ReloadUnresolvedFileDetailsGrid(lsGridID);
            }

            return loResult;
        }


        /// <summary>
        /// Marks the details of each selected activity as reviewed and then reloads the grid; when
        /// no grid state matches the ID it does nothing and returns success.
        /// </summary>
        public Result OnClickReviewed(string p_gdUnresolvedFileDetailsId)
        {
            Result loResult = Result.Success;

            GridState loState = GetControlValueContaining(p_gdUnresolvedFileDetailsId) as GridState; // Get the state of the grid

            if (loState != null)
            {
                if (loState.SelectedRows.Count > 0)
                {
                    // One collection component serves every selected row, with NSFImportActivity
                    // reassigned before each Load.
                    INSFImportActivityDetailsCollection loNSFImportActivityDetailsFields = NewComponent("Welririx.Billing.NSFImportActivityDetailsCollection", CurrentUser) as INSFImportActivityDetailsCollection;
                    if (loNSFImportActivityDetailsFields != null)
                    {
                        for (int liRow = 0; liRow < loState.SelectedRows.Count; liRow++)
                        {
                            // The activity key comes from the hidden NSFImportActivityKey column
                            // defined in InitializeToDoListGrid.
                            loNSFImportActivityDetailsFields.NSFImportActivity = loState.SelectedRows[liRow].Cells["NSFImportActivityKey"].Value.CastToInt();
                            loResult += loNSFImportActivityDetailsFields.Load();
                            // IsSuccess is tested on the running result for the whole loop, not
                            // just this Load, so the outcome of earlier rows' loads and updates
                            // also decides whether this row's details are updated.
                            if (loResult.IsSuccess)
                            {
                                // Every detail loaded for the activity is stamped, including ones
                                // already resolved that the sub-grid does not show; ReviewDate
                                // gets today's date with the time part dropped.
                                foreach (INSFImportActivityDetails oNsfImportItem in loNSFImportActivityDetailsFields)
                                {
                                    oNsfImportItem.ReviewDate = DateTime.Now.Date;
                                    oNsfImportItem.IsReviewed = true;
                                    loResult += oNsfImportItem.Update();
                                }
                            }
                        }
                    }
                    else
                    {
                        loResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null objNSFImportActivityDetailsFields Object in OnClickReviewed");
                    }
                }
                else
                {
                    loResult += DisplayMessage("INVALIDSelectionforReview");
                }

                // The reload also runs after the no-selection message as long as showing it
                // succeeded, and is skipped whenever the accumulated result is not a success.
                if (loResult.IsSuccess)
                {
                    loResult += ReloadUnresolvedFileDetailsGrid(p_gdUnresolvedFileDetailsId);
                }
            }

            return loResult;

        }// method onclickreviewed

        #region ToDOList Implementation

        /// <summary>
        /// Here we implement the events which perform the ToDoList functionality
        /// </summary>
        /// <param name="p_grid">the grid</param>
        /// <param name="p_user">the current user</param>
        /// <param name="p_parameters">the parameters passed by the to-do list</param>
        /// <returns>Result</returns>
        [Welririx.Diagnostics.DebuggerDescription("Fill the NSF Import grid")]
        public Result InitializeToDoListGrid(Grid p_grid, IAccessUser p_user, StringDictionary p_parameters)
        {
            // p_user and p_parameters are not read; the rows come from LoadNSFImportActivity,
            // which queries through CurrentUser's provider.
            Result oResult = Result.Success;
            // Saved before the ID is overwritten below, so state keeps the ID the grid arrived
            // with, which is what OnCloseDetailsPopup later looks up.
            SaveStateValue(m_SVNSFImportAcitvityGridID, p_grid.ID);

                grdNSFImportActivityList = p_grid;
                // From here on the grid carries this fixed ID rather than the one it came with.
                grdNSFImportActivityList.ID = "grdNSFImportAcitvity";
                // Clearing first stops columns from an earlier call being kept alongside the new
                // ones.
                grdNSFImportActivityList.Columns.Clear();
                  grdNSFImportActivityList.MultiSelect = false;
				  
                // Hidden key column; KeyColumn below points at it, and OnClickReviewed reads this
                // cell from the selected rows.
                GridColumn oGridColumn = new GridColumn("NSFImportActivityKey", "Import Acitvity Key");
                oGridColumn.DataType = DataType.Integer;
                oGridColumn.HideAlways = true;
                oGridColumn.ToolTip = "Import Acitvity Key";
                grdNSFImportActivityList.Columns.Add(oGridColumn);
            
                grdNSFImportActivityList.KeyColumn = "NSFImportActivityKey";

                oGridColumn = new GridColumn("NSFImportFileName", "File Name");
                oGridColumn.DataType = DataType.String;
                oGridColumn.Width = Unit.Pixel(300);
                oGridColumn.ToolTip = "File Name";
                // Sorting on this column is handed to the data provider as NSFFileName, the field
                // LoadNSFImportActivity selects, not as the column ID.
                oGridColumn.SortProviderAs = "NSFFileName";
                grdNSFImportActivityList.Columns.Add(oGridColumn);

                // PaymentTypeDesc is not in the query; CreateColumnsForParentAndChildTable adds it
                // and PopulateNSFImportGrid fills it from PaymentType, so it has no provider field
                // and is sorted by value.
                oGridColumn = new GridColumn("PaymentTypeDesc", "Payment Type");
                oGridColumn.DataType = DataType.String;
                oGridColumn.Width = Unit.Pixel(75);
                oGridColumn.ToolTip = "Payment Type";
                oGridColumn.SortMethod = GridColumnSortMethod.Value;
                grdNSFImportActivityList.Columns.Add(oGridColumn);

                oGridColumn = new GridColumn("NSFFilePath", "File Path");
                oGridColumn.DataType = DataType.String;
                oGridColumn.Width = Unit.Pixel(75);
                oGridColumn.ToolTip = "File Path";
                oGridColumn.SortProviderAs = "NSFFilePath";
                grdNSFImportActivityList.Columns.Add(oGridColumn);

                // the sub grid column starts here
                GridSubColumnBind oChildGrid = new GridSubColumnBind();
                // Added to p_grid, which is the same object as grdNSFImportActivityList.
                p_grid.Columns.Add(oChildGrid);

                // Column IDs here equal the childTable column names created in
                // CreateColumnsForParentAndChildTable; the two key columns are hidden and get
                // NullDefault.IntDefault as width. childTable also has a gcIsReviewed column that
                // has no sub-grid column here.
                CreateChildGridColumns(oChildGrid, "gcImportAcitvityKey", "ImportAcitvityKey", "ImportAcitvityKey", NullDefault.IntDefault, EditBox.TextFormats.Numeric, DataType.Integer, true);
                CreateChildGridColumns(oChildGrid, "gcImportAcitvityDetailsKey", "ImportAcitvityDetailsKey", "ImportAcitvityDetailsKey", NullDefault.IntDefault, EditBox.TextFormats.Numeric, DataType.Integer, true);
                CreateChildGridColumns(oChildGrid, "gcPaymentBatchIdentifier", "Payment Batch Identifier", "Payment Batch Identifier", 65, EditBox.TextFormats.General, DataType.String, false);
                CreateChildGridColumns(oChildGrid, "gcPaymentIdentifier", "Payment Identifier", "Payment Identifier", 65, EditBox.TextFormats.General, DataType.String, false);
                CreateChildGridColumns(oChildGrid, "gcAmount", "Amount", "Amount", 65, EditBox.TextFormats.Currency, DataType.Money, false);
                CreateChildGridColumns(oChildGrid, "gcAccountIdentifier", "Account Identifier", "Account Identifier", 65, EditBox.TextFormats.General, DataType.String, false);
                CreateChildGridColumns(oChildGrid, "gcDateOfTransaction", "Date Of Transaction", "Date Of Transaction", 65, EditBox.TextFormats.General, DataType.String, false);
                CreateChildGridColumns(oChildGrid, "gcIsCashering", "Cashering", "Cashering", 65, EditBox.TextFormats.General, DataType.String, false);
                CreateChildGridColumns(oChildGrid, "gcReturnCode", "Reversal Reason", "Return Code", 65, EditBox.TextFormats.General, DataType.String, false);
                CreateChildGridColumns(oChildGrid, "gcExceptionType", "Exception Type", "Exception Type", 200, EditBox.TextFormats.General, DataType.String, false);
                CreateChildGridColumns(oChildGrid, "gcEmployee", "Employee", "Employee", 65, EditBox.TextFormats.General, DataType.String, false);
                CreateChildGridColumns(oChildGrid, "gcPaymentType", "Payment Type", "Payment Type", 65, EditBox.TextFormats.General, DataType.String, false);
                CreateChildGridColumns(oChildGrid, "gcRerun", "Rerun", "Rerun", 65, EditBox.TextFormats.General, DataType.String, false);
                CreateChildGridColumns(oChildGrid, "gcEceptionDescription", "Exception Description", "Exception Description", 200, EditBox.TextFormats.General, DataType.String, false);

                // A new table each time, because CreateColumnsForParentAndChildTable adds columns
                // by name and DataTable throws on a name that already exists.
                childTable = new DataTable();
                DataSetPager loDataSetPager;
                oResult += LoadNSFImportActivity(out loDataSetPager);
                // A failed load leaves the pager null, so its result is returned as it is.
                if (oResult.HasFailed) return oResult;
                // The pager's first table holds the parent rows.
                DataTablePager NSFImportActivityTablePager = loDataSetPager.Tables[0];

                // Has to run before PopulateNSFImportGrid: it adds PaymentTypeDesc, which that
                // method writes on each parent row, and the child columns that its Rows.Add fills
                // by position.
                CreateColumnsForParentAndChildTable(ref NSFImportActivityTablePager, ref childTable);
                 
                // When the pager moves to another page, AfterDataSourcePage rebuilds the child
                // rows from that page's parent rows.
                loDataSetPager.Tables[0].AfterPage += new EventHandler<PagerEventArgs>(AfterDataSourcePage);

                if (oResult.IsSuccess)
                {
                    oResult += PopulateNSFImportGrid(NSFImportActivityTablePager, ref childTable);
                }

                if (oResult.IsSuccess)
                {
                    // This overload binds through grdNSFImportActivityList.State, the grid
                    // assigned at the top of this method.
                    oResult += LoadNSFImportGrid(NSFImportActivityTablePager, childTable);
                }

            return oResult;
        } // InitializeToDoListGrid method


        /// <summary>
        /// An event handler cannot return a Result, so a failed refill is raised as a
        /// ResultException.
        /// </summary>
        void AfterDataSourcePage(object sender, PagerEventArgs e)
        {
            Result loResult = PopulateNSFImportGrid(e.Pager, ref childTable);
            if (loResult.HasFailed)
                throw new ResultException(loResult);
        }// AfterDataSourcePage


        /// <summary>
        /// Do logic validation of the ToDo list
        /// </summary>
        /// <returns>Result</returns>
        public Result OnValidate()
        {
            // No checks are made; the to-do list always gets success.
            Result oResult = Result.Success;
            return oResult;
        } // OnValidate method
        

        /// <summary>
        /// Provides functions for populating the action list, to select multiple records in the ToDo List and perform an action on them.
        /// </summary>
        /// <param name="oCommands">MenuCommandCollection</param>
        /// <returns>Result</returns>
        public Result PopulateToDoListActionCommands(MenuCommandCollection oCommands)
        {
            Result oResult = Result.Success;
            // The second argument of each command is the name of one of the public handlers above,
            // and the strings are identical to those method names.
            oCommands.Add(new MenuCommand("Review", "OnClickReviewed"));
            oCommands.Add(new MenuCommand("Open Import Details", "OnClickDetails"));
            return oResult;
        } // PopulateToDoListActionCommands method


        

        /// <summary>
        /// Updates the grid with changes.
        /// </summary>
        /// <param name="sGridId">string</param>
        /// <param name="oGridState">GridState</param>
        /// <param name="oUser">IAccessUser</param>
        /// <param name="oParameters">StringDictionary</param>
        /// <returns>Result</returns>
        public Result UpdateToDoListGrid(string sGridId, GridState oGridState, IAccessUser oUser, StringDictionary oParameters)
        {
            // Makes no changes and returns success; the grid is rebuilt through
            // InitializeToDoListGrid or ReloadUnresolvedFileDetailsGrid.
            Result oResult = Result.Success;
            return oResult;
        } // UpdateToDoListGrid method

        #endregion // ToDOList Implementation

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebuilds the child rows for the parent rows currently in the pager and fills each parent
        /// row's PaymentTypeDesc. The childTable parameter hides the field of the same name, and
        /// every caller passes the field. A failed Load adds its result, and the loop still goes on
        /// to the next parent row.
        /// </summary>
        private Result PopulateNSFImportGrid(DataTablePager datasetPager, ref DataTable childTable)
        {
            Result oResult = Result.Success;

            // Clear drops the rows but keeps the columns, so a page change replaces the child rows
            // instead of adding to them.
            childTable.Clear();

            // One collection is reused for all parent rows by resetting NSFImportActivity before
            // each Load.
            INSFImportActivityDetailsCollection NSFImportActivityDetailsFields = NewComponent<INSFImportActivityDetailsCollection>();

            foreach (DataRow oRow in datasetPager.DataTable.Rows)
            {
                // Enum.GetName turns the stored PaymentType number into the NSFPaymentType member
                // name; DescriptiveEnumString later spaces that name out for the child row.
                oRow["PaymentTypeDesc"] = Enum.GetName(typeof(NSFPaymentType), oRow["PaymentType"].CastToInt()); 
                NSFImportActivityDetailsFields.NSFImportActivity = oRow["NSFImportActivityKey"].ConvertToInt32();
                oResult += NSFImportActivityDetailsFields.Load();
                foreach (INSFImportActivityDetails oNsfImportItem in NSFImportActivityDetailsFields)
                {
                    // Only details neither reviewed nor resolved reach the sub-grid, so the last
                    // value, which goes into gcIsReviewed, is always N.
                    if (!oNsfImportItem.IsReviewed && !oNsfImportItem.IsResolved)
                    {
                        // DataRowCollection.Add places values by position, so this order must
                        // match the columns added in CreateColumnsForParentAndChildTable, from the
                        // activity key and details key through to the reviewed flag.
                        childTable.Rows.Add(NSFImportActivityDetailsFields.NSFImportActivity, oNsfImportItem.NSFImportActivityDetailsKey,
                        oNsfImportItem.PaymentBatch.Number,
                        oNsfImportItem.PaymentIdentifier,
                        oNsfImportItem.Amount,
                        oNsfImportItem.AccountIdentifier,
                        oNsfImportItem.TransactionDate.Date,
                        oNsfImportItem.IsCasheringBased ? "Y" : "N",
                        oNsfImportItem.ReturnReasonCode,
                        DescriptiveEnumString(oNsfImportItem.NSFProcessException.ToString()),
                        oNsfImportItem.Employee.EmployeeID,
                        DescriptiveEnumString(oRow["PaymentTypeDesc"].CastToString()),
                        oNsfImportItem.IsRerun ? "Y" : "N",
                        oNsfImportItem.ExceptionDescription,
                        oNsfImportItem.IsReviewed ? "Y" : "N"
                        );
                    }
                }
                // AcceptChanges commits the PaymentTypeDesc writes, so the parent rows are back in
                // the Unchanged row state.
                datasetPager.DataTable.AcceptChanges();
            }


            
             return oResult;
            
        } // PopulateNSFImportGrid method


        /// <summary>
        /// Binds through the state of grdNSFImportActivityList, so it works only after
        /// InitializeToDoListGrid has set that field; the reload path calls the overload that takes
        /// a state.
        /// </summary>
        private Result LoadNSFImportGrid(DataTablePager datatablePager, DataTable childtable)
        {
           
            return LoadNSFImportGrid(datatablePager, childtable, grdNSFImportActivityList.State);
        }




        /// <summary>
        /// Hands the parent rows to the grid state and, when the state has a grid, sets the child
        /// table as its sub data source and refreshes it; with no grid only the parent data is
        /// added.
        /// </summary>
        private Result LoadNSFImportGrid(DataTablePager datatablePager, DataTable childtable, GridState gstate)
        {
            Result oResult = Result.Success;

            oResult += gstate.AddData(datatablePager, false, false);

            datatablePager.SetClean();

            if (gstate.Grid != null)
            {
                gstate.Grid.SubDataSource = childtable;
                gstate.Refresh(true);
            }
            return oResult;
        }// LoadNSFImportGrid method


        /// <summary>
        /// Selects key, file name, file path and payment type of NSFImportActivity rows whose key
        /// the details sub-select returns; the out pager stays null unless the final select fills
        /// it.
        /// </summary>
        private Result LoadNSFImportActivity(out DataSetPager p_dsNSFImportActivity)
        {
            Result oResult = Result.Success;

            CDBSchema objNSFImportActivitytable = null;
            DataSource dsNSFImportActivity = new DataSource();
            SchemaLoader schemaLoader = new SchemaLoader(CurrentUser.GetProvider());

            // Assigned up front so the out value is null whenever an earlier step fails; callers
            // check HasFailed before reading it.
            p_dsNSFImportActivity = null;

            DBOperativeCollection oOperativesNSFImportActivity = new DBOperativeCollection();

            DBOperativeCollection oNSFLogicalOperator = new DBOperativeCollection();

            oOperativesNSFImportActivity.Add(new IDOperativeByCommonID("Billing", "NSFImportActivity.NSFImportActivityKey"));
            oOperativesNSFImportActivity.Add(new IDOperativeByCommonID("Billing", "NSFImportActivity.NSFFileName"));
            oOperativesNSFImportActivity.Add(new IDOperativeByCommonID("Billing", "NSFImportActivity.NSFFilePath"));
            oOperativesNSFImportActivity.Add(new IDOperativeByCommonID("Billing", "NSFImportActivity.PaymentType"));

            // The placeholders {0}, {1} and {2} take the three values passed below, in order: N, N
            // and 1.
            string FromFirstPart = @"SELECT DISTINCT A.NSFIMPORTACTIVITYKEY FROM BILLING.NSFIMPORTACTIVITYDETAILS A WHERE A.RESOLVEDFLAG={0} AND A.REVIEWEDFLAG={1} AND A.NSFIMPORTACTIVITYKEY <> {2}";
            
            // InSubSelect limits NSFImportActivityKey to the keys returned by the free-form
            // sub-select.
            oNSFLogicalOperator.Add(new IDOperativeByCommonID("Billing", "NSFImportActivity.NSFImportActivityKey", ComparisonOperator.InSubSelect, new IDOpFreeForm(FromFirstPart, new Object [] {"N","N", 1})));
                       

            if (oResult.IsSuccess)
            {
                // Each step runs only if the steps before it succeeded; AddToSchemaByCommonID
                // fills objNSFImportActivitytable through its ref argument for the Init call.
                oResult += schemaLoader.AddToSchemaByCommonID("Billing", "NSFImportActivity", ref objNSFImportActivitytable);
            }

            if (oResult.IsSuccess)
            {
                oResult += dsNSFImportActivity.Init(objNSFImportActivitytable, CurrentUser.GetProvider());
            }

            if (oResult.IsSuccess)
            {
                oResult += dsNSFImportActivity.Select_AsSingleTable(oOperativesNSFImportActivity, oNSFLogicalOperator, ref p_dsNSFImportActivity);
            }
            return oResult;

        } // Sub LoadNSFImportActivity
        #endregion//#region Private Methods


        #region Shortcuts
        /// <summary>
        /// This will create a column in the sub grid
        /// </summary>
        private void CreateChildGridColumns(GridSubColumnBind p_gscbSubGrid, string p_sGridColumnID, string p_sDisplayName, string p_sToolTip, int p_iWidth, EditBox.TextFormats p_eTextFormat, DataType p_eDataType, bool p_bIsHideAlways)
        {
            // Builds one sub-grid column; every column made here is sorted by value, and Currency
            // columns, of which gcAmount is the only one passed in, get two decimal places.
            GridColumn oActivityDetailGridColumn = new GridColumn(p_sGridColumnID, p_sDisplayName);
            oActivityDetailGridColumn.ToolTip = p_sToolTip;
            oActivityDetailGridColumn.Width = Unit.Pixel(p_iWidth);
            oActivityDetailGridColumn.Format = p_eTextFormat;
            oActivityDetailGridColumn.DataType = p_eDataType;
            oActivityDetailGridColumn.SortMethod = GridColumnSortMethod.Value;

            if (p_eTextFormat == EditBox.TextFormats.Currency)
            {
                oActivityDetailGridColumn.DecimalPlaces = 2;
            }    
            oActivityDetailGridColumn.HideAlways = p_bIsHideAlways;
            p_gscbSubGrid.Columns.Add(oActivityDetailGridColumn);
        }//CreateChildGridColumns

        /// <summary>
        /// Loads the localised text for sMsgID and shows it in a message box; when the string table
        /// is missing or the text is null or empty, nothing is shown and no error is added for
        /// that.
        /// </summary>
        private Result DisplayMessage(string sMsgID)
        {
            Result oResult = Result.Success;
            string sMsg = null;

            if (Welririx.Core.ServerApplication.Strings != null)
            {
                oResult += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sMsg, this, sMsgID);
            }
            if (oResult.IsSuccess && sMsg != null && sMsg.Length > 0)
                oResult += this.OpenMessageBox(sMsg);
            return oResult;
        }// DisplayMessage


        /// <summary>
        /// Adds PaymentTypeDesc to the parent table and fifteen columns to the child table, named
        /// like the sub-grid column IDs; both callers pass a new child table and a freshly loaded
        /// parent table, so no name is added twice.
        /// </summary>
        private void CreateColumnsForParentAndChildTable(ref DataTablePager p_dtNSFImportActivityTable, ref DataTable p_dtNSFImportActivityDetailsTable)
        {
            p_dtNSFImportActivityTable.Columns.Add("PaymentTypeDesc", typeof(System.String));

            p_dtNSFImportActivityDetailsTable.Columns.Add("gcImportAcitvityKey", typeof(System.Int32));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcImportAcitvityDetailsKey", typeof(System.Int32)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcPaymentBatchIdentifier", typeof(System.String)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcPaymentIdentifier", typeof(System.String)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcAmount", typeof(System.Decimal)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcAccountIdentifier", typeof(System.String)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcDateOfTransaction", typeof(System.DateTime)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcIsCashering", typeof(System.String)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcReturnCode", typeof(System.String)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcExceptionType", typeof(System.String)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcEmployee", typeof(System.String)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcPaymentType", typeof(System.String)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcRerun", typeof(System.String)));
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcEceptionDescription", typeof(System.String)));
            // Has no matching sub-grid column; it receives the reviewed flag that
            // PopulateNSFImportGrid passes last.
            p_dtNSFImportActivityDetailsTable.Columns.Add(new DataColumn("gcIsReviewed", typeof(System.String)));
            
        }// CreateColumnsForParentAndChildTable

        #region private methods for popup click events
        /// <summary>
        /// Repeats the load path of InitializeToDoListGrid against the grid state found by ID,
        /// leaving the grid's columns as they are; if no state matches, it returns success without
        /// reloading.
        /// </summary>
        private Result ReloadUnresolvedFileDetailsGrid(string p_gdUnresolvedFileDetailsId)
        {
            Result oResult = Result.Success;
            // get grid state 
            object loGridState = GetControlValueContaining(p_gdUnresolvedFileDetailsId);
            if (loGridState != null) // Get the state of the grid
            {
                // A direct cast, so a control value of another type throws InvalidCastException
                // rather than giving null.
                GridState loGstate = (GridState)loGridState;

                if (loGstate != null)
                {
                    // Replaces the shared table; LoadNSFImportGrid then points the grid's sub data
                    // source at this new table.
                    childTable = new DataTable();
                    DataSetPager loDataSetPager;
                    oResult += LoadNSFImportActivity(out loDataSetPager);
                    if (oResult.HasFailed) return oResult;
                    DataTablePager NSFImportActivityTablePager = loDataSetPager.Tables[0];
                       
                    CreateColumnsForParentAndChildTable(ref NSFImportActivityTablePager, ref childTable);
                    // The new pager gets its own AfterPage handler, which writes to the childTable
                    // field that now holds this table.
                    loDataSetPager.Tables[0].AfterPage += new EventHandler<PagerEventArgs>(AfterDataSourcePage);

                    if (oResult.IsSuccess)
                    {
                        oResult += PopulateNSFImportGrid(NSFImportActivityTablePager, ref childTable);
                    }
                    if (oResult.IsSuccess)
                    {
                        oResult += LoadNSFImportGrid(NSFImportActivityTablePager, childTable, loGstate);
                    }
                }
            }


            return oResult;
        }
        #endregion// the methods for button click events

        /// <summary>
        /// Inserts a space before each character after the first that equals its upper-case form.
        /// For NotFound, index 3 matches and the result becomes Not Found. Characters with no case,
        /// such as digits, also count as matches, so A1 becomes A 1. With no match the input comes
        /// back unchanged, and a null input throws at ToUpper.
        /// </summary>
        private string DescriptiveEnumString(string p_sEnumName)
        {
            string lsReturnString = NullDefault.StringDefault;

            string lsEnumName = p_sEnumName.ToUpper();

            int offset = 0;

            // Starting at 1 keeps a space from being put before the first character.
            for (int liIndex = 1; liIndex < p_sEnumName.Length; liIndex++)
            {
                if (p_sEnumName[liIndex] == lsEnumName[liIndex])
                {
                    if (lsReturnString != NullDefault.StringDefault)
                    {
                        // offset counts the spaces already inserted, so liIndex + offset is where
                        // the current character now sits in the built text; for NoMatchFound,
                        // index 2 gives No MatchFound, then index 7 keeps No Match and appends a
                        // space plus Found.
                        lsReturnString = lsReturnString.Substring(0, liIndex + offset) + @" " + p_sEnumName.Substring(liIndex);
                        offset++;
                    }
                    else
                    {
                        lsReturnString = p_sEnumName.Substring(0, liIndex) + @" " + p_sEnumName.Substring(liIndex);
                        offset++;
                    }
                }
            }
            return lsReturnString != NullDefault.StringDefault ? lsReturnString : p_sEnumName;
        }
        #endregion
    }
    #endregion // class NSFImportTodoListApplet
} // namespace
