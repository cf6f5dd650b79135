// Stand-in for the Welririx applet framework: applet lifecycle, component list, saved state,
// control values and decorated names, views, child applets and messages. The host is
// Welririx.Shell.Desktop.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI;
using Welririx.Core;
using Welririx.Shell;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Controls
{
    public class CompList
    {
        readonly Dictionary<string, object> m_items = new Dictionary<string, object>();
        public void Add(object component, string id) { m_items[id] = component; }
        public object GetByID(string id) { object o; return m_items.TryGetValue(id, out o) ? o : null; }
    }

    /// <summary>What the browser posted with an event: the raising control and the input values.</summary>
    public class ViewContext
    {
        public string SourceID { get; set; }
        public OrderedDictionary ControlValues { get; internal set; }
        public ViewContext() { ControlValues = new OrderedDictionary(); SourceID = ""; }
    }

    public abstract class VisualApplet
    {
        readonly Dictionary<string, object> m_state = new Dictionary<string, object>();
        internal readonly Dictionary<Control, string> LoadedInto = new Dictionary<Control, string>();
        internal readonly Dictionary<Control, long> Created = new Dictionary<Control, long>();
        internal Desktop Host;
        internal VisualApplet Parent;
        internal EventDelegate Callback;
        internal string ParentSourceID;

        protected VisualApplet() { CompList = new CompList(); VContext = new ViewContext(); CurrentUser = ServerApplication.CurrentUser; }

        public IAccessUser CurrentUser { get; set; }
        public CompList CompList { get; private set; }
        public ViewContext VContext { get; private set; }
        public Page Page { get; internal set; }
        public Control View { get; internal set; }
        public string ViewTitle { get; internal set; }
        public bool IsModal { get; internal set; }
        public bool PerformToWindow { get; set; }

        protected virtual Result SetDefaultValues() { return Result.Success; }
        protected virtual void CleanUpStateSettings() { }
        protected virtual Result InitialLoad() { return Result.Success; }
        public virtual Result InitView() { return Result.Success; }
        protected virtual string PageUrl { get { return PagePath + "/" + GetType().Name + ".aspx"; } }
        protected string PagePath { get { return "Billing"; } }

        internal Result RunSetDefaultValues() { return SetDefaultValues(); }
        internal Result RunInitialLoad() { return InitialLoad(); }
        internal void RunCleanUp() { CleanUpStateSettings(); }

        // Views
        protected Result SetViewPage(string url) { return Host.LoadView(this, url); }

        protected Result OpenModalWindow(string url, int width, int height, string title)
        {
            IsModal = true;
            ViewTitle = title;
            return Host.LoadView(this, url);
        }

        protected Result SwapView(string containerId, string url) { return Host.LoadInto(this, FindControl(containerId), containerId, url); }

        protected Result FillTab(string sourceId, string tabKey, string url)
        {
            Control tab = Host.Controls(this).OfType<Tab>().FirstOrDefault(t => GetDecoratedName(t) == sourceId || t.Key == tabKey);
            return Host.LoadInto(this, tab, tabKey, url);
        }

        protected Result SetViewTabTitle(string title) { ViewTitle = title; return Result.Success; }

        /// <summary>The control with this ID; the most recently loaded one when several have it.</summary>
        public Control FindControl(string id)
        {
            return Host.Controls(this).Where(c => c.ID == id).OrderByDescending(c => Created.ContainsKey(c) ? Created[c] : 0).FirstOrDefault();
        }

        /// <summary>&lt;AppletClass&gt;_&lt;Container&gt;_&lt;id&gt;: the container the control was loaded into, else View.</summary>
        public string GetDecoratedName(string id)
        {
            Control c = FindControl(id);
            return c != null ? GetDecoratedName(c) : GetType().Name + "_View_" + id;
        }

        internal string GetDecoratedName(Control c)
        {
            string container = "View";
            for (Control p = c.Parent; p != null; p = p.Parent)
                if (LoadedInto.TryGetValue(p, out container)) break;
            Grid g = c as Grid;
            return GetType().Name + "_" + (container ?? "View") + "_" + (g != null && g.PostID != null ? g.PostID : c.ID);
        }

        // Control values
        protected object GetControlValueContaining(string part)
        {
            foreach (System.Collections.DictionaryEntry e in VContext.ControlValues)
                if (((string)e.Key).Contains(part)) return e.Value;
            return null;
        }

        protected object GetControlValue(string name)
        {
            if (VContext.ControlValues.Contains(name)) return VContext.ControlValues[name];
            Control c = Host.Resolve(this, name);
            return c != null && VContext.ControlValues.Contains(GetDecoratedName(c)) ? VContext.ControlValues[GetDecoratedName(c)] : null;
        }

        protected Result SetControlValue(string name, object value)
        {
            return Host.SetValue(this, Host.Resolve(this, name), value);
        }

        protected Result SetControlValueContaining(string part, object value)
        {
            Control c = Host.Controls(this).FirstOrDefault(x => x is IValueControl && GetDecoratedName(x).Contains(part));
            return Host.SetValue(this, c, value);
        }

        // State
        protected void SaveStateValue(string key, object value) { m_state[key] = value; }
        protected object GetStateValue(string key) { object o; return m_state.TryGetValue(key, out o) ? o : null; }
        protected void ClearStateValue(string key) { m_state.Remove(key); }

        // Child applets and closing
        protected Result CallChildApplet(string moniker, EventDelegate callback, params object[] args)
        {
            return Host.Open(moniker, args, this, callback);
        }

        protected Result CloseModalView(params object[] values) { return Host.Close(this, values); }
        protected Result CloseView() { return Host.Close(this, null); }

        // Messages
        protected Result OpenMessageBox(string message) { return OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.Information); }
        protected Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type) { return Host.Message(this, message, type); }
        protected Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type, int width, int height, bool modal)
        {
            return OpenMessageBox(message, type);
        }
        protected Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type, int width, int height, bool modal, string onOk, string onCancel)
        {
            return OpenMessageBox(message, type);
        }

        /// <summary>Client-side validation ran in the browser; the stand-in has none to run.</summary>
        protected bool ValidatePageControls() { return true; }

        // Components and strings
        protected object NewComponent(string moniker, IAccessUser user) { return ServerApplication.NewComponent(moniker, user); }
        protected T NewComponent<T>() where T : class { return ServerApplication.NewComponent<T>(); }
        protected Result LoadLocalString(ref string message, string id) { return ServerApplication.Strings.LoadLocalString(ref message, this, id); }
        protected string LoadLocalString(string id) { return ServerApplication.Strings.LoadLocalString(id, this); }
    }

    /// <summary>An applet opened by another one, in a modal window.</summary>
    public abstract class ChildVisualApplet : VisualApplet { }
}

namespace Welririx.Search
{
    using System.Data;
    using Welririx.Core.Business;
    using Welririx.Core.Data;
    using Welririx.UI.Web.Controls;

    /// <summary>
    /// A lookup: its view holds search fields (EditBox/CheckBox with SearchField), a grid named with
    /// the Collection it lists, and a navigation bar; Select closes a child search with the grid state.
    /// </summary>
    public abstract class SearchApplet : ChildVisualApplet
    {
        bool m_searchOnOpen;

        protected Result InitView(bool searchOnOpen, string url)
        {
            m_searchOnOpen = searchOnOpen;
            return SetViewPage(url);
        }

        protected Result InitView(bool searchOnOpen, bool isChild, string url)
        {
            m_searchOnOpen = searchOnOpen;
            return isChild ? OpenModalWindow(url, 600, 500, GetType().Name) : SetViewPage(url);
        }

        protected override Result InitialLoad()
        {
            return m_searchOnOpen ? PerformSearch() : Result.Success;
        }

        public virtual Result PerformSearch() { return PerformSearch(new DBOperativeCollection(), false); }

        protected Result PerformSearch(DBOperativeCollection ops, bool append)
        {
            Grid grid = Host.Controls(this).OfType<Grid>().FirstOrDefault(g => g.Collection != null);
            if (grid == null) return new Result(this, 5, ResultSeverity.Error, "No search grid in the view.");
            foreach (EditBox field in Host.Controls(this).OfType<EditBox>().Where(e => e.SearchField != null && e.Text.Trim() != ""))
                ops.Add(new IDOperativeByCommonID("Billing", field.SearchField, ComparisonOperator.StartsWith, field.Text.Trim()));
            BusinessComponent collection = (BusinessComponent)NewComponent(grid.Collection, CurrentUser);
            Result result = (Result)collection.GetType().GetMethod("Load", new[] { typeof(DBOperativeCollection) }).Invoke(collection, new object[] { ops });
            if (result.IsSuccess)
            {
                DataTable table = new DataTable();
                foreach (GridColumn c in grid.Columns) table.Columns.Add(c.ID);
                foreach (object item in (System.Collections.IEnumerable)collection)
                    table.Rows.Add(grid.Columns.Select(c => Desktop.ReadPath(item, c.DataField ?? c.ID)).Select(v => v is bool ? ((bool)v ? "Y" : "N") : v is DateTime && (DateTime)v == NullDefault.DateTimeDefault ? "" : Converter.CastToString(v)).ToArray());
                result += grid.AddData(table);
            }
            return result;
        }

        /// <summary>Select: a child search closes with its grid's state.</summary>
        public Result OnSearchSelect()
        {
            Grid grid = Host.Controls(this).OfType<Grid>().FirstOrDefault(g => g.Collection != null);
            return CloseModalView(grid.State);
        }
    }
}

namespace Welririx.UI.Web.Controls.ToDoList
{
    using System.Collections.Specialized;
    using Welririx.Core;

    public class MenuCommand
    {
        public MenuCommand(string text, string method) { Text = text; Method = method; }
        public string Text { get; private set; }
        public string Method { get; private set; }
    }

    public class MenuCommandCollection : List<MenuCommand> { }

    /// <summary>An applet that fills a grid of the host's to-do list and offers actions on it.</summary>
    public interface IToDoList
    {
        Result InitializeToDoListGrid(Grid grid, IAccessUser user, StringDictionary parameters);
        Result PopulateToDoListActionCommands(MenuCommandCollection commands);
        Result UpdateToDoListGrid(string gridId, GridState state, IAccessUser user, StringDictionary parameters);
        Result OnValidate();
    }
}
