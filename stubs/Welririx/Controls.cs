// Stand-in for the Welririx web controls: each derives from the matching System.Web class and
// adds the members the NSF applets call, plus what the stand-in host needs to bind and fire them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using WebControls = System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
    /// <summary>A control the host reads a value from and can bind to a component property.</summary>
    public interface IValueControl
    {
        object Value { get; set; }
        /// <summary>"CompListID.Property[.Property]" of the component property shown and set.</summary>
        string Binding { get; set; }
        /// <summary>Applet method fired when the user changes the value.</summary>
        string Event { get; set; }
    }

    /// <summary>The page that hosts an applet's view; it records the client commands.</summary>
    public class Page : System.Web.UI.Page
    {
        public readonly List<Command> Commands = new List<Command>();
        internal Action<Command> Apply;

        public Result AddCommand(Command command)
        {
            Commands.Add(command);
            if (Apply != null) Apply(command);
            return Result.Success;
        }
    }

    public class EditBox : TextBox, IValueControl
    {
        public enum TextFormats { General, Numeric, Currency, Date }
        public TextFormats TextFormat { get; set; }
        /// <summary>Common ID a search applet filters on (starts with the text).</summary>
        public string SearchField { get; set; }
        public string Binding { get; set; }
        public string Event { get; set; }

        /// <summary>The text; a date box gives its date, or null when empty.</summary>
        public object Value
        {
            get
            {
                if (TextFormat != TextFormats.Date) return Text;
                return Text.Trim() == "" ? null : Converter.ChangeType(Text, typeof(DateTime));
            }
            set { Text = Converter.CastToString(value); }
        }
    }

    public class HTMLComments : TextBox, IValueControl
    {
        public string Binding { get; set; }
        public string Event { get; set; }
        public object Value { get { return Text; } set { Text = Converter.CastToString(value); } }
    }

    public class CheckBox : WebControls.CheckBox, IValueControl
    {
        public string Binding { get; set; }
        public string Event { get; set; }
        /// <summary>Fired instead of Event when the box is checked / unchecked.</summary>
        public string OnCheck { get; set; }
        public string OnUncheck { get; set; }
        public object Value { get { return Checked; } set { Checked = value is bool ? (bool)value : Converter.StringToBoolean(Converter.CastToString(value)); } }
    }

    public class RadioButton : WebControls.RadioButton, IValueControl
    {
        public string Binding { get; set; }
        public string Event { get; set; }
        public object Value { get { return Checked; } set { Checked = value is bool ? (bool)value : Converter.StringToBoolean(Converter.CastToString(value)); } }
    }

    public class DropDownItem
    {
        public DropDownItem(string value, string text, string tag) { Value = value; Text = text; Tag = tag; }
        public string Value { get; private set; }
        public string Text { get; private set; }
        public string Tag { get; private set; }
    }

    public class DropDownBox : WebControl, IValueControl
    {
        public readonly List<DropDownItem> Items = new List<DropDownItem>();
        public string Binding { get; set; }
        public string Event { get; set; }

        /// <summary>Markup items: "value=text;value=text".</summary>
        public string ItemList
        {
            set
            {
                foreach (string pair in value.Split(';'))
                {
                    string[] kv = pair.Split('=');
                    Items.Add(new DropDownItem(kv[0], kv.Length > 1 ? kv[1] : kv[0], ""));
                }
            }
            get { return string.Join(";", Items.Select(i => i.Value + "=" + i.Text)); }
        }

        string m_selected = "";
        public string SelectedValue
        {
            get { return m_selected != "" || Items.Count == 0 ? m_selected : Items[0].Value; }
            set { m_selected = value ?? ""; }
        }

        public object Value { get { return SelectedValue; } set { SelectedValue = Converter.CastToString(value); } }
    }

    public class Button : WebControls.Button
    {
        public string Event { get; set; }
    }

    public class Label : WebControls.Label
    {
        public string Event { get; set; }
    }

    public class GroupArea : Panel
    {
        public string Title { get; set; }
    }

    public class NavigationBar : Panel { }

    /// <summary>A place SwapView loads a user control into.</summary>
    public class UserControlContainer : Panel
    {
        /// <summary>User control loaded into the container with the view.</summary>
        public string Src { get; set; }
    }

    /// <summary>A row of tabs; FillTab loads a tab's user control into the tab.</summary>
    public class TabStrip : Panel { }

    public class Tab : Panel
    {
        /// <summary>The tab key passed to the tab's event and used as its container name.</summary>
        public string Key { get; set; }
        public string Text { get; set; }
        public string Event { get; set; }
    }

    /// <summary>A from/to pair of edit boxes.</summary>
    public class SearchRange : Panel
    {
        public IEnumerable Items { get { return Controls.OfType<EditBox>().ToList(); } }
    }

    public enum GridColumnSortMethod { Text, Value }

    public class GridColumn : System.Web.UI.Control
    {
        public GridColumn() { }
        public GridColumn(string id, string header) { ID = id; Header = header; }
        public string Header { get; set; }
        public DataType DataType { get; set; }
        public bool HideAlways { get; set; }
        public string ToolTip { get; set; }
        public Unit Width { get; set; }
        public string SortProviderAs { get; set; }
        public GridColumnSortMethod SortMethod { get; set; }
        public EditBox.TextFormats Format { get; set; }
        public int DecimalPlaces { get; set; }
        /// <summary>Property path filled from a collection's items (search grids).</summary>
        public string DataField { get; set; }
        /// <summary>Applet method fired when a cell of this column is clicked.</summary>
        public string Event { get; set; }
        /// <summary>"RowKey" passes the row's key to Event, "Value" the cell's value (a zoom key).</summary>
        public string EventArgument { get; set; }
    }

    /// <summary>The column that carries a grid's child rows (SubDataSource).</summary>
    public class GridSubColumnBind : GridColumn
    {
        public readonly List<GridColumn> Columns = new List<GridColumn>();
    }

    public class GridColumnCollection : List<GridColumn>
    {
        public GridColumn this[string id] { get { return this.FirstOrDefault(c => c.ID == id); } }
    }

    public class Grid : Panel, IValueControl
    {
        public Grid() { State = new GridState(this); MultiSelect = true; }

        public readonly GridColumnCollection Columns = new GridColumnCollection();
        public GridState State { get; private set; }
        public bool MultiSelect { get; set; }
        public string OnDoubleClickRuleId { get; set; }
        public DataTable SubDataSource { get; set; }
        /// <summary>Applet method fired when the user deletes a row.</summary>
        public string OnDelete { get; set; }
        /// <summary>Collection (moniker) a search grid is filled from.</summary>
        public string Collection { get; set; }
        /// <summary>The ID the host gave the grid, if the applet renames it.</summary>
        public string PostID { get; set; }
        public string Binding { get; set; }
        public string Event { get; set; }
        public object Value { get { return State; } set { } }

        string m_key;
        public string KeyColumn
        {
            get { return m_key ?? (Columns.Count > 0 ? Columns[0].ID : null); }
            set { m_key = value; }
        }

        public Result AddData(DataTable table) { return State.AddData(table); }
        public Result SetCellBackground(string key, string column, Color color) { return State.SetCellBackground(key, column, color); }
        public Result SetCellForeground(string key, string column, Color color) { return State.SetCellForeground(key, column, color); }
    }

    /// <summary>What a grid posts: its data, selection, deleted keys and cell colours.</summary>
    public class GridState
    {
        readonly Grid m_grid;
        public readonly List<object> SelectedKeys = new List<object>();
        public readonly IList DeletedKeys = new ArrayList();
        public readonly Dictionary<string, Color> Backgrounds = new Dictionary<string, Color>();
        public readonly Dictionary<string, Color> Foregrounds = new Dictionary<string, Color>();

        public GridState(Grid grid) { m_grid = grid; Data = new DataTable().DefaultView; }

        public Grid Grid { get { return m_grid; } }
        public DataView Data { get; private set; }
        public DataTablePager Pager { get; private set; }

        public class GridCell
        {
            public GridCell(object value) { Value = value; }
            public object Value { get; private set; }
        }

        public class GridCellCollection
        {
            readonly DataRow m_row; readonly Grid m_grid;
            public GridCellCollection(DataRow row, Grid grid) { m_row = row; m_grid = grid; }
            public GridCell this[string column] { get { return new GridCell(CellValue(m_row, column, m_grid)); } }
            public GridCell this[int index] { get { return this[m_grid.Columns[index].ID]; } }
        }

        public class GridRow
        {
            public GridRow(DataRow row, Grid grid) { Row = row; Cells = new GridCellCollection(row, grid); }
            public DataRow Row { get; private set; }
            public GridCellCollection Cells { get; private set; }
        }

        /// <summary>A cell's value: the column of its ID, else of the provider column it sorts as.</summary>
        public static object CellValue(DataRow row, string column, Grid grid)
        {
            if (row.Table.Columns.Contains(column)) return row[column];
            GridColumn c = grid.Columns[column];
            if (c != null && c.SortProviderAs != null && row.Table.Columns.Contains(c.SortProviderAs)) return row[c.SortProviderAs];
            return null;
        }

        public string KeyOf(DataRow row) { return Converter.CastToString(CellValue(row, m_grid.KeyColumn, m_grid)); }

        public IEnumerable<DataRow> VisibleRows { get { return Data.Cast<DataRowView>().Select(v => v.Row); } }

        public List<GridRow> SelectedRows
        {
            get
            {
                List<string> keys = SelectedKeys.Select(Converter.CastToString).ToList();
                return Data.Table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && keys.Contains(KeyOf(r))).Select(r => new GridRow(r, m_grid)).ToList();
            }
        }

        public object SelectedKey
        {
            get { List<GridRow> rows = SelectedRows; return rows.Count > 0 ? CellValue(rows[0].Row, m_grid.KeyColumn, m_grid) : null; }
        }

        public Result SelectRowByKey(object key, bool selected)
        {
            string k = Converter.CastToString(key);
            SelectedKeys.RemoveAll(x => Converter.CastToString(x) == k);
            if (selected && VisibleRows.Any(r => KeyOf(r) == k))
            {
                if (!m_grid.MultiSelect) SelectedKeys.Clear();
                SelectedKeys.Add(k);
            }
            return Result.Success;
        }

        /// <summary>Shows the rows again, filtered as its table's view now is; hidden rows lose their selection.</summary>
        public Result Refresh(bool keepSelection)
        {
            if (Data != Data.Table.DefaultView) Data.RowFilter = Data.Table.DefaultView.RowFilter;
            SelectedKeys.RemoveAll(k => !VisibleRows.Any(r => KeyOf(r) == Converter.CastToString(k)));
            return Result.Success;
        }

        /// <summary>The grid shows the table's rows through a view of its own, filtered as the table's view is.</summary>
        public Result AddData(DataTable table)
        {
            Data = new DataView(table, table.DefaultView.RowFilter, table.DefaultView.Sort, DataViewRowState.CurrentRows);
            Pager = null;
            SelectedKeys.Clear(); DeletedKeys.Clear(); Backgrounds.Clear(); Foregrounds.Clear();
            return Result.Success;
        }

        public Result AddData(DataTablePager pager, bool keepSelection, bool keepSort)
        {
            Result r = AddData(pager.DataTable);
            Data = pager.DataTable.DefaultView;
            Pager = pager;
            return r;
        }

        public Result SetCellBackground(string key, string column, Color color) { Backgrounds[key + "/" + column] = color; return Result.Success; }
        public Result SetCellForeground(string key, string column, Color color) { Foregrounds[key + "/" + column] = color; return Result.Success; }
    }

    /// <summary>Builds summary rows of text templates and labels under a group area.</summary>
    public class DynamicGUI
    {
        public enum ControlAlignment { Left, Center, Right }

        readonly System.Web.UI.Control m_root;
        System.Web.UI.Control m_parent;

        public DynamicGUI(System.Web.UI.Control root) { m_root = root; m_parent = root; }

        public void SetToDefaultParent() { m_parent = m_root; }

        public void SetParent(string id)
        {
            System.Web.UI.Control c = m_root.ID == id ? m_root : Find(m_root, id);
            m_parent = c ?? m_root;
        }

        static System.Web.UI.Control Find(System.Web.UI.Control root, string id)
        {
            foreach (System.Web.UI.Control c in root.Controls)
            {
                if (c.ID == id) return c;
                System.Web.UI.Control f = Find(c, id);
                if (f != null) return f;
            }
            return null;
        }

        public void AddTextTemplate(string id, string template, int width, bool wrap)
        {
            m_parent.Controls.Add(new TextTemplate { ID = id, Template = template });
        }

        public Result AddLabel(string id, string text, string eventName, bool visible, ControlAlignment alignment, bool wrap, int width)
        {
            return AddLabel(id, text, eventName, visible, alignment, wrap, width, "");
        }

        public Result AddLabel(string id, string text, string eventName, bool visible, ControlAlignment alignment, bool wrap, int width, string css)
        {
            m_parent.Controls.Add(new Label { ID = id, Text = text, Event = eventName == "" ? null : eventName, Visible = visible });
            return Result.Success;
        }
    }

    /// <summary>A line of a summary: its labels fill the template's {n}.</summary>
    public class TextTemplate : Panel
    {
        public string Template { get; set; }
    }
}
