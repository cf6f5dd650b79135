// Stand-in for the rest of Welririx billing that the NSF applets call: accounts, payments,
// payment batches, employees, credit rating codes, and the child applets they open (file and
// folder pickers, account viewer, account number popup). Tables: billing.sql beside this file.
using System;
using System.IO;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public interface IAccount
    {
        int AccountKey { get; set; }
        string Number { get; set; }
        string Name { get; set; }
        Result LoadByID();
        Result LoadByKey();
    }

    public class Account : BusinessComponent, IAccount
    {
        public int AccountKey { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }

        /// <summary>Loads the account by its number.</summary>
        public Result LoadByID()
        {
            AccountCollection accounts = new AccountCollection { CurrentUser = CurrentUser };
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("Billing", "Account.Number", ComparisonOperator.Equal, Number));
            Result r = accounts.Load(ops);
            if (!r.IsSuccess) return r;
            if (accounts.Count == 0) { IsLoaded = false; return Result.NoDataFound; }
            return CopyFrom(accounts[0]);
        }
    }

    public class AccountCollection : BusinessCollection<Account> { }

    public interface IEmployee
    {
        int EmployeeKey { get; set; }
        string EmployeeID { get; set; }
        string Name { get; set; }
    }

    public class Employee : BusinessComponent, IEmployee
    {
        public int EmployeeKey { get; set; }
        public string EmployeeID { get; set; }
        public string Name { get; set; }
    }

    public class EmployeeCollection : BusinessCollection<Employee> { }

    public interface IPaymentBatch
    {
        int BatchKey { get; set; }
        string Number { get; set; }
        DateTime BatchDate { get; set; }
        Result Add();
        Result LoadByKey();
    }

    [EntityKey("BatchKey")]
    public class PaymentBatch : BusinessComponent, IPaymentBatch
    {
        public int BatchKey { get; set; }
        public string Number { get; set; }
        public DateTime BatchDate { get; set; }
    }

    public interface ICreditRatingCode
    {
        string Code { get; set; }
        string Description { get; set; }
    }

    [EntityKey("Code")]
    public class CreditRatingCode : BusinessComponent, ICreditRatingCode
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    public interface IPayment
    {
        int PaymentKey { get; set; }
        IAccount Account { get; set; }
        string TraceNumber { get; set; }
        string CheckNumber { get; set; }
        double Amount { get; set; }
        DateTime PaymentDate { get; set; }
        bool IsCashiering { get; set; }
        IEmployee Employee { get; set; }
        bool IsReversed { get; set; }
        IPaymentBatch ReversalBatch { get; set; }
        string ReversalReasonCode { get; set; }
        Result Clear();
        Result LoadByKey();
        Result Reverse(IPaymentBatch p_objBatch, string p_sReasonCode);
    }

    public class Payment : BusinessComponent, IPayment
    {
        public int PaymentKey { get; set; }
        public IAccount Account { get; set; }
        public string TraceNumber { get; set; }
        public string CheckNumber { get; set; }
        public double Amount { get; set; }
        public DateTime PaymentDate { get; set; }
        public bool IsCashiering { get; set; }
        public IEmployee Employee { get; set; }
        public bool IsReversed { get; set; }
        public IPaymentBatch ReversalBatch { get; set; }
        public string ReversalReasonCode { get; set; }

        /// <summary>Reverses the payment in the batch, for the reason given.</summary>
        public Result Reverse(IPaymentBatch p_objBatch, string p_sReasonCode)
        {
            IsReversed = true;
            ReversalBatch = p_objBatch;
            ReversalReasonCode = p_sReasonCode;
            return Update();
        }
    }

    public class PaymentCollection : BusinessCollection<Payment> { }

    /// <summary>Shows the account it is opened with.</summary>
    public class AccountInformationViewerApplet : ChildVisualApplet
    {
        protected override Result SetDefaultValues()
        {
            CompList.Add(NewComponent("Welririx.Billing.Account", CurrentUser), "Account");
            return Result.Success;
        }

        public Result InitView(int p_iAccountKey)
        {
            ((Account)CompList.GetByID("Account")).AccountKey = p_iAccountKey;
            return OpenModalWindow(PagePath + "/AccountInformationViewer.ascx", 600, 400, "Account");
        }

        protected override Result InitialLoad() { return ((Account)CompList.GetByID("Account")).LoadByKey(); }

        public Result OnClose() { return CloseModalView(); }
    }

    /// <summary>Lists the accounts whose number starts with the one given; Select returns the grid state.</summary>
    public class AccountNumberPopupApplet : Welririx.Search.SearchApplet
    {
        public Result InitView(string p_sAccountNumber)
        {
            Result result = InitView(true, true, PagePath + "/AccountNumberPopup.ascx");
            SetControlValueContaining("SearchEdit_ebNumber", p_sAccountNumber);
            return result;
        }
    }
}

namespace Welririx.Core.DataOutput
{
    /// <summary>Folder picker: lists the subfolders of a folder and returns the chosen one.</summary>
    public class DirectoryFolderPathSearchApplet : ChildVisualApplet
    {
        public Result InitView(string p_sPath)
        {
            Result result = OpenModalWindow(PagePath + "/DirectoryFolderPathSearch.ascx", 500, 400, "Select Folder");
            string path = LocalPath(p_sPath);
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("gcPath");
            if (Directory.Exists(path))
                foreach (string dir in Directory.GetDirectories(path).OrderBy(d => d)) table.Rows.Add(dir);
            return result + ((Grid)FindControl("gdFolders")).AddData(table);
        }

        /// <summary>A Windows path as this machine names it: no drive letter, '/' between folders.</summary>
        internal static string LocalPath(string p_sPath)
        {
            return System.Text.RegularExpressions.Regex.Replace(p_sPath, "^[A-Za-z]:", "").Replace('\\', '/');
        }

        public Result OnSelect()
        {
            object key = ((Grid)FindControl("gdFolders")).State.SelectedKey;
            return key == null ? Result.Success : CloseModalView(Converter.CastToString(key));
        }
    }
}

namespace Welririx.Core.DataInput
{
    /// <summary>File picker: lists a folder's files and returns the file name and its full path.</summary>
    public class DirectoryFileSearchApplet : ChildVisualApplet
    {
        string m_folder;

        public Result InitView(string p_sPath, bool p_bShowFiles, string p_sPathMode)
        {
            Result result = OpenModalWindow(PagePath + "/DirectoryFileSearch.ascx", 500, 400, "Select File");
            m_folder = p_sPath.TrimEnd('\\', '/');
            string path = Welririx.Core.DataOutput.DirectoryFolderPathSearchApplet.LocalPath(m_folder);
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("gcFileName");
            if (Directory.Exists(path))
                foreach (string file in Directory.GetFiles(path).OrderBy(f => f)) table.Rows.Add(Path.GetFileName(file));
            return result + ((Grid)FindControl("gdFiles")).AddData(table);
        }

        public Result OnSelect()
        {
            object key = ((Grid)FindControl("gdFiles")).State.SelectedKey;
            return key == null ? Result.Success : CloseModalView(Converter.CastToString(key), m_folder + "\\" + key);
        }
    }
}
