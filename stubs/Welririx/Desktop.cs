// Stand-in for the Welririx desktop (the host of the applets). There is no ASP.NET request to
// load a view in, so it builds each view from its markup itself: it creates the class named by
// Inherits, adds the server controls the markup declares, sets their attributes and binds the
// protected fields by ID. The shell (stubs/Shell) reads its commands from standard input.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.ToDoList;
using Welririx.UI.Web.Events;
using Page = Welririx.UI.Web.Controls.Page;

namespace Welririx.Shell
{
    public class Desktop
    {
        public readonly List<VisualApplet> Applets = new List<VisualApplet>();
        public readonly List<string> Messages = new List<string>();
        public readonly Dictionary<VisualApplet, MenuCommandCollection> ToDoCommands = new Dictionary<VisualApplet, MenuCommandCollection>();
        public TextWriter Out = TextWriter.Null;
        long m_created;
        /// <summary>Tab strips built in a step; a browser shows each one's first tab when it appears.</summary>
        readonly List<Tuple<VisualApplet, TabStrip>> m_newStrips = new List<Tuple<VisualApplet, TabStrip>>();

        public VisualApplet Active { get { return Applets.LastOrDefault(); } }

        void Print(string line) { Out.WriteLine(line); }

        // ---- Views -------------------------------------------------------------------------

        static readonly Regex s_tag = new Regex(@"<(/?)(?:(\w+):(\w+)|(form))\b((?:[^>""]|""[^""]*"")*?)(/?)>", RegexOptions.IgnoreCase);
        static readonly Regex s_attr = new Regex(@"([\w\.]+)\s*=\s*""([^""]*)""");
        static readonly Regex s_directive = new Regex(@"<%@\s*(\w+)((?:[^%]|%(?!>))*)%>");

        static Dictionary<string, string> Attributes(string text)
        {
            return s_attr.Matches(text).Cast<Match>().GroupBy(m => m.Groups[1].Value, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First().Groups[2].Value, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Builds the control tree of a page or user control from its markup in the views folder.</summary>
        internal Control Build(VisualApplet applet, string url)
        {
            // The view file is found by the last non-empty segment of the URL alone, looked up
            // directly in the views folder; ASP.NET maps the whole virtual path, folders included.
            string file = Path.Combine(ServerApplication.ViewsPath, url.Split('/', '\\').Last(s => s != ""));
            string markup = File.ReadAllText(file);
            Dictionary<string, string> prefixes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "asp", "System.Web.UI.WebControls" }, { "wx", "Welririx.UI.Web.Controls" }
            };
            Type rootType = null;
            foreach (Match d in s_directive.Matches(markup))
            {
                Dictionary<string, string> a = Attributes(d.Groups[2].Value);
                if (a.ContainsKey("Inherits")) rootType = ServerApplication.FindType(a["Inherits"]);
                if (a.ContainsKey("TagPrefix") && a.ContainsKey("Namespace")) prefixes[a["TagPrefix"]] = a["Namespace"];
            }
            if (rootType == null) throw new InvalidOperationException(file + " names no class in Inherits.");
            // The class named by Inherits is created as is, so nothing in the markup is compiled
            // into it; ASP.NET instead compiles a class derived from the Inherits type out of the
            // markup and creates that.
            Control root = (Control)Activator.CreateInstance(rootType);
            Stack<Control> open = new Stack<Control>();
            open.Push(root);
            List<Control> all = new List<Control>();
            foreach (Match m in s_tag.Matches(markup))
            {
                bool closing = m.Groups[1].Value == "/", selfClosing = m.Groups[6].Value == "/";
                Dictionary<string, string> a = Attributes(m.Groups[5].Value);
                // A closing tag that does not match the innermost open control is skipped here and
                // leaves that control open. The ASP.NET page parser reports a parse error for
                // unmatched server tags.
                if (closing) { if (open.Count > 1 && open.Peek().GetType().Name.Equals(m.Groups[3].Success && m.Groups[3].Value != "" ? m.Groups[3].Value : "HtmlForm", StringComparison.OrdinalIgnoreCase)) open.Pop(); continue; }
                // Markup without runat, and the text between tags, is dropped entirely here, so
                // the built tree holds server controls only. ASP.NET keeps such content as
                // LiteralControl children in the tree.
                if (!a.ContainsKey("runat")) continue;
                Type t = m.Groups[4].Value != "" ? typeof(System.Web.UI.HtmlControls.HtmlForm)
                    : ServerApplication.FindType(prefixes[m.Groups[2].Value] + "." + m.Groups[3].Value);
                if (t == null) throw new InvalidOperationException(file + ": unknown control " + m.Value);
                Control c = (Control)Activator.CreateInstance(t);
                foreach (KeyValuePair<string, string> kv in a.Where(x => !x.Key.Equals("runat", StringComparison.OrdinalIgnoreCase)))
                    SetAttribute(c, kv.Key, kv.Value);
                GridColumn column = c as GridColumn;
                Grid grid = open.Peek() as Grid;
                if (column != null && grid != null) grid.Columns.Add(column);
                open.Peek().Controls.Add(c);
                applet.Created[c] = ++m_created;
                all.Add(c);
                if (!selfClosing) open.Push(c);
            }
            // Fields are filled by reflection, walking from the Inherits class through its bases
            // up to Control. Each field gets the first built control whose ID equals the field
            // name and whose type fits the field. ASP.NET does this binding in the class it
            // generates from the markup.
            for (Type t = rootType; t != null && t != typeof(Control); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Control c = all.FirstOrDefault(x => x.ID == f.Name && f.FieldType.IsInstanceOfType(x));
                    if (c != null) f.SetValue(root, c);
                }
            foreach (UserControlContainer ucc in all.OfType<UserControlContainer>().Where(x => x.Src != null))
            {
                Result r = LoadInto(applet, ucc, ucc.ID, ucc.Src);
                if (r.HasFailed) throw new InvalidOperationException(r.Description);
            }
            m_newStrips.AddRange(all.OfType<TabStrip>().Select(s => Tuple.Create(applet, s)));
            return root;
        }

        static void SetAttribute(Control c, string name, string value)
        {
            if (name.Equals("id", StringComparison.OrdinalIgnoreCase)) { c.ID = value; return; }
            PropertyInfo p = c.GetType().GetProperties().FirstOrDefault(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && x.CanWrite);
            // An attribute that names no writable property becomes an expando attribute only on a
            // WebControl; on any other control it is silently dropped. ASP.NET also keeps expando
            // attributes on HtmlControl types such as HtmlForm, and for other controls it reports
            // a parse error.
            if (p != null) p.SetValue(c, Converter.ChangeType(value, p.PropertyType), null);
            else if (c is System.Web.UI.WebControls.WebControl) ((System.Web.UI.WebControls.WebControl)c).Attributes[name] = value;
        }

        internal Result LoadView(VisualApplet applet, string url)
        {
            try
            {
                Control root = Build(applet, url);
                applet.View = root;
                Page page = root as Page ?? new Page();
                if (page != root) page.Controls.Add(root);
                page.Apply = cmd => ApplyCommand(applet, cmd);
                applet.Page = page;
                return Result.Success;
            }
            catch (Exception ex) { return new Result(applet, ServerCodes.FILENOTFOUND, ResultSeverity.Error, ex.Message); }
        }

        internal Result LoadInto(VisualApplet applet, Control container, string key, string url)
        {
            if (container == null) return new Result(applet, 1, ResultSeverity.Error, "No container for " + url);
            try
            {
                Control root = Build(applet, url);
                container.Controls.Clear();
                container.Controls.Add(root);
                applet.Created[root] = ++m_created;
                applet.LoadedInto[container] = key;
                return Result.Success;
            }
            catch (Exception ex) { return new Result(applet, ServerCodes.FILENOTFOUND, ResultSeverity.Error, ex.Message); }
        }

        /// <summary>Every control of an applet's view, depth first.</summary>
        internal IEnumerable<Control> Controls(VisualApplet applet)
        {
            if (applet.View == null) yield break;
            Stack<Control> stack = new Stack<Control>();
            stack.Push(applet.View);
            while (stack.Count > 0)
            {
                Control c = stack.Pop();
                yield return c;
                for (int i = c.Controls.Count - 1; i >= 0; i--) stack.Push(c.Controls[i]);
            }
        }

        /// <summary>A control by decorated name, by ID, or by the end of its decorated name ("Unresolved_btReviewed").</summary>
        internal Control Resolve(VisualApplet applet, string name)
        {
            List<Control> all = Controls(applet).Where(c => c.ID != null).ToList();
            return all.FirstOrDefault(c => applet.GetDecoratedName(c) == name)
                ?? applet.FindControl(name)
                ?? all.FirstOrDefault(c => applet.GetDecoratedName(c).EndsWith("_" + name));
        }

        internal Result SetValue(VisualApplet applet, Control c, object value)
        {
            IValueControl v = c as IValueControl;
            if (v == null) return Result.Success;
            v.Value = value;
            RadioButton rb = c as RadioButton;
            if (rb != null && rb.Checked)
                foreach (RadioButton other in Controls(applet).OfType<RadioButton>().Where(o => o != rb && o.GroupName == rb.GroupName))
                {
                    other.Checked = false;
                    if (applet.VContext.ControlValues.Contains(applet.GetDecoratedName(other))) applet.VContext.ControlValues[applet.GetDecoratedName(other)] = false;
                }
            applet.VContext.ControlValues[applet.GetDecoratedName(c)] = v.Value;
            return Result.Success;
        }

        void ApplyCommand(VisualApplet applet, Command cmd)
        {
            Print("COMMAND " + cmd);
            Control c = cmd.ControlID == null ? null : Resolve(applet, cmd.ControlID);
            if (c == null) return;
            CmdSetControlAttribute attr = cmd as CmdSetControlAttribute;
            if (attr != null && attr.Attribute.Equals("Visible", StringComparison.OrdinalIgnoreCase)) c.Visible = (bool)Converter.ChangeType(attr.Value, typeof(bool));
            if (attr != null && attr.Attribute.Equals("enabled", StringComparison.OrdinalIgnoreCase) && c is System.Web.UI.WebControls.WebControl)
                ((System.Web.UI.WebControls.WebControl)c).Enabled = (bool)Converter.ChangeType(attr.Value, typeof(bool));
            if (cmd is CmdSetInternalButtonDisabled && c is System.Web.UI.WebControls.WebControl)
                ((System.Web.UI.WebControls.WebControl)c).Enabled = !((CmdSetInternalButtonDisabled)cmd).Disabled;
            if (cmd is CmdSetControlValue) SetValue(applet, c, ((CmdSetControlValue)cmd).Value);
        }

        internal Result Message(VisualApplet applet, string message, CmdShowMessageBox.MessageBoxType type)
        {
            Messages.Add(message);
            Print("MESSAGE " + type + ": " + message);
            return Result.Success;
        }

        // ---- Bindings ----------------------------------------------------------------------

        public static object ReadPath(object target, string path)
        {
            foreach (string part in path.Split('.'))
            {
                if (target == null) return null;
                PropertyInfo p = target.GetType().GetProperty(part);
                if (p == null) return null;
                target = p.GetValue(target, null);
            }
            return target;
        }

        static void WritePath(object target, string path, object value)
        {
            string[] parts = path.Split('.');
            for (int i = 0; i < parts.Length - 1 && target != null; i++) target = ReadPath(target, parts[i]);
            PropertyInfo p = target == null ? null : target.GetType().GetProperty(parts.Last());
            if (p != null && p.CanWrite) p.SetValue(target, Converter.ChangeType(value, p.PropertyType), null);
        }

        static object Component(VisualApplet applet, IValueControl c, out string path)
        {
            int dot = c.Binding.IndexOf('.');
            path = c.Binding.Substring(dot + 1);
            return applet.CompList.GetByID(c.Binding.Substring(0, dot));
        }

        static string Shown(object value)
        {
            if (value is DateTime) return (DateTime)value == NullDefault.DateTimeDefault ? "" : Converter.CastToString(value);
            return Converter.CastToString(value);
        }

        Dictionary<IValueControl, string> Snapshot(VisualApplet applet)
        {
            return Controls(applet).OfType<IValueControl>().Where(c => c.Binding != null).ToDictionary(c => c, c => Shown(c.Value));
        }

        /// <summary>
        /// After a step: a bound control whose value the step changed sets its property; any
        /// other bound control shows its property.
        /// </summary>
        void Sync(VisualApplet applet, Dictionary<IValueControl, string> before)
        {
            foreach (IValueControl c in Controls(applet).OfType<IValueControl>().Where(x => x.Binding != null))
            {
                string path;
                object comp = Component(applet, c, out path);
                if (comp == null) continue;
                if (before.ContainsKey(c) && before[c] != Shown(c.Value)) WritePath(comp, path, c.Value);
                else { object v = ReadPath(comp, path); c.Value = v is bool ? v : Shown(v); }
            }
        }

        Result Step(VisualApplet applet, Func<Result> step)
        {
            Dictionary<IValueControl, string> before = Snapshot(applet);
            Result r;
            try { r = step(); }
            catch (TargetInvocationException ex) { r = new Result(applet, 99, ResultSeverity.Error, ex.InnerException.GetType().Name + ": " + ex.InnerException.Message); }
            catch (ResultException ex) { r = ex.Result; }
            if (applet.View != null) Sync(applet, before);
            if (r != null && r.HasFailed) Print("RESULT " + r);
            ShowFirstTabs(applet);
            return r ?? Result.Success;
        }

        /// <summary>Each tab strip the step brought on screen shows its first tab, as by a click.</summary>
        void ShowFirstTabs(VisualApplet applet)
        {
            List<Tuple<VisualApplet, TabStrip>> strips = m_newStrips.Where(x => x.Item1 == applet).ToList();
            if (strips.Count == 0) return;
            m_newStrips.RemoveAll(strips.Contains);
            List<Control> onScreen = Controls(applet).ToList();
            foreach (TabStrip strip in strips.Select(x => x.Item2).Where(x => onScreen.Contains(x) && x.Visible))
            {
                Tab first = strip.Controls.OfType<Tab>().FirstOrDefault(t => t.Visible);
                if (first != null) Raise(applet, first, first.Event, first.Key);
            }
        }

        void PostValues(VisualApplet applet)
        {
            applet.VContext.ControlValues.Clear();
            foreach (Control c in Controls(applet).Where(x => x is IValueControl && x.ID != null))
                applet.VContext.ControlValues[applet.GetDecoratedName(c)] = ((IValueControl)c).Value;
        }

        // ---- Applets -----------------------------------------------------------------------

        static object[] Fit(ParameterInfo[] ps, object[] args, out int score)
        {
            score = -1;
            bool isParams = ps.Length == 1 && ps[0].ParameterType == typeof(object[]);
            if (isParams) { score = 0; return new object[] { args }; }
            if (ps.Length != args.Length) return null;
            object[] result = new object[args.Length];
            score = 0;
            for (int i = 0; i < args.Length; i++)
            {
                Type t = ps[i].ParameterType;
                if (args[i] == null || t.IsInstanceOfType(args[i])) { result[i] = args[i]; score += 2; continue; }
                string s = Converter.CastToString(args[i]);
                int n; bool b; DateTime d;
                if ((t == typeof(int) && !int.TryParse(s, out n)) || (t == typeof(bool) && !bool.TryParse(s, out b))
                    || (t.IsEnum && !Enum.GetNames(t).Contains(s, StringComparer.OrdinalIgnoreCase) && !int.TryParse(s, out n))
                    || (t == typeof(DateTime) && !DateTime.TryParse(s, out d))) { score = -1; return null; }
                result[i] = Converter.ChangeType(s, t);
                score += t == typeof(string) ? 1 : 2;
            }
            return result;
        }

        /// <summary>Calls the applet's public method of that name whose parameters fit the arguments best.</summary>
        static Result Invoke(VisualApplet applet, string method, object[] args)
        {
            object[] best = null; MethodInfo bestMethod = null; int bestScore = -1;
            foreach (MethodInfo m in applet.GetType().GetMethods().Where(x => x.Name == method && x.ReturnType == typeof(Result)))
            {
                int score;
                object[] fit = Fit(m.GetParameters(), args, out score);
                if (fit != null && score > bestScore) { best = fit; bestMethod = m; bestScore = score; }
            }
            if (bestMethod == null) return new Result(applet, 98, ResultSeverity.Error, "No method " + method + " for these arguments.");
            return (Result)bestMethod.Invoke(applet, best);
        }

        /// <summary>Opens an applet: create by moniker, SetDefaultValues, InitView(args), InitialLoad.</summary>
        public Result Open(string moniker, object[] args, VisualApplet parent = null, EventDelegate callback = null)
        {
            Type t = ServerApplication.FindType(moniker);
            if (t == null || !typeof(VisualApplet).IsAssignableFrom(t)) return new Result(this, 97, ResultSeverity.Error, "No applet " + moniker);
            VisualApplet applet = (VisualApplet)Activator.CreateInstance(t);
            applet.Host = this; applet.Parent = parent; applet.Callback = callback;
            applet.ParentSourceID = parent != null ? parent.VContext.SourceID : null;
            Result r = Step(applet, applet.RunSetDefaultValues);
            if (r.IsSuccess) r += Step(applet, () => Invoke(applet, "InitView", args ?? new object[0]));
            if (!r.IsSuccess) return r;
            Applets.Add(applet);
            Print("OPEN " + t.Name + (applet.ViewTitle != null ? " \"" + applet.ViewTitle + "\"" : ""));
            if (applet is IToDoList) r += OpenToDoList(applet);
            else r += Step(applet, applet.RunInitialLoad);
            if (applet.View == null) Applets.Remove(applet);
            return r;
        }

        /// <summary>The host's to-do list: a grid the applet fills, and the applet's action commands.</summary>
        Result OpenToDoList(VisualApplet applet)
        {
            UserControlContainer list = new UserControlContainer { ID = "ToDoList" };
            applet.View = list;
            applet.Page = new Page { Apply = cmd => ApplyCommand(applet, cmd) };
            applet.Page.Controls.Add(list);
            applet.LoadedInto[list] = "ToDoList";
            Grid grid = new Grid { ID = "ToDoGrid", PostID = "ToDoGrid" };
            list.Controls.Add(grid);
            Result r = Step(applet, applet.RunInitialLoad);
            IToDoList todo = (IToDoList)applet;
            r += Step(applet, () => todo.InitializeToDoListGrid(grid, applet.CurrentUser, new StringDictionary()));
            MenuCommandCollection commands = new MenuCommandCollection();
            r += todo.PopulateToDoListActionCommands(commands);
            ToDoCommands[applet] = commands;
            Print("ACTIONS " + string.Join(", ", commands.Select(c => c.Text)));
            return r;
        }

        internal Result Close(VisualApplet applet, object[] values)
        {
            Applets.Remove(applet);
            applet.RunCleanUp();
            Print("CLOSE " + applet.GetType().Name);
            if (applet.Parent == null || applet.Callback == null) return Result.Success;
            VisualApplet parent = applet.Parent;
            parent.VContext.SourceID = applet.ParentSourceID;
            return Step(parent, () => applet.Callback(values ?? new object[0]));
        }

        /// <summary>Raises a control's event: SourceID is its decorated name, the values are posted first.</summary>
        public Result Fire(string controlName, string method, params object[] args)
        {
            VisualApplet applet = Active;
            if (applet == null) return new Result(this, 96, ResultSeverity.Error, "No applet open.");
            Control c = Resolve(applet, controlName);
            if (c == null) return new Result(this, 95, ResultSeverity.Error, "No control " + controlName);
            if (method == null) return new Result(this, 94, ResultSeverity.Error, controlName + " raises no event.");
            return Raise(applet, c, method, args);
        }

        Result Raise(VisualApplet applet, Control c, string method, params object[] args)
        {
            PostValues(applet);
            applet.VContext.SourceID = applet.GetDecoratedName(c);
            return Step(applet, () => Invoke(applet, method, args));
        }

        // ---- Shell commands ----------------------------------------------------------------

        static List<string> Split(string line)
        {
            return Regex.Matches(line, @"""([^""]*)""|(\S+)").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
        }

        /// <summary>Runs one shell command line; returns false for 'quit'.</summary>
        public bool Execute(string line)
        {
            List<string> w = Split(line ?? "");
            if (w.Count == 0 || w[0].StartsWith("#")) return true;
            string cmd = w[0].ToLowerInvariant();
            object[] rest = w.Skip(2).Cast<object>().ToArray();
            VisualApplet applet = Active;
            Control c = applet != null && w.Count > 1 ? Resolve(applet, w[1]) : null;
            Result r = Result.Success;
            string refusal = Refusal(applet, cmd, w, c);
            if (refusal != null) { Print("RESULT " + new Result(this, 95, ResultSeverity.Error, refusal)); return true; }
            switch (cmd)
            {
                case "quit": case "exit": return false;
                case "open": r = Open(w[1], rest); break;
                case "close": r = applet == null ? r : Close(applet, null); break;
                case "show": Print(Show()); break;
                case "set":
                    {
                        string value = string.Join(" ", w.Skip(2));
                        IValueControl v = (IValueControl)c;
                        r = SetValue(applet, c, value);
                        if (v.Binding != null) { string path; object comp = Component(applet, v, out path); if (comp != null) WritePath(comp, path, v.Value); }
                        CheckBox cb = c as CheckBox;
                        string ev = (cb != null ? (cb.Checked ? cb.OnCheck : cb.OnUncheck) : null) ?? v.Event;
                        if (ev != null && (!(c is RadioButton) || ((RadioButton)c).Checked)) r = Fire(w[1], ev);
                        break;
                    }
                case "select": case "unselect":
                    foreach (string key in w.Skip(2)) ((Grid)c).State.SelectRowByKey(key, cmd == "select");
                    break;
                case "delete":
                    ((Grid)c).State.DeletedKeys.Add(w[2]);
                    r = Fire(w[1], ((Grid)c).OnDelete);
                    break;
                case "fire":
                    {
                        Grid g = c as Grid;
                        if (g != null)
                        {
                            GridColumn col = g.Columns[w[2]];
                            System.Data.DataRow row = g.State.VisibleRows.FirstOrDefault(x => g.State.KeyOf(x) == w[3]);
                            object arg = col.EventArgument == "Value" && row != null ? GridState.CellValue(row, col.ID, g) : w[3];
                            r = Fire(w[1], col.Event, arg);
                        }
                        else if (c is Tab) r = Fire(w[1], ((Tab)c).Event, ((Tab)c).Key);
                        else r = Fire(w[1], c == null ? null : (string)ReadPath(c, "Event"), rest);
                        break;
                    }
                case "page":
                    try { ((Grid)c).State.Pager.Page(int.Parse(w[2]) - 1); }
                    catch (ResultException ex) { r = ex.Result; }
                    break;
                case "action":
                    {
                        string name = string.Join(" ", w.Skip(1));
                        MenuCommand m = ToDoCommands[applet].First(x => x.Text == name || x.Method == name);
                        Grid grid = Controls(applet).OfType<Grid>().First();
                        r = Fire(grid.PostID, m.Method, grid.PostID);
                        break;
                    }
                default: r = new Result(this, 93, ResultSeverity.Error, "Unknown command " + w[0]); break;
            }
            if (r.HasFailed && cmd != "fire" && cmd != "set" && cmd != "delete" && cmd != "action") Print("RESULT " + r);
            return true;
        }

        /// <summary>
        /// Why a command can't reach what it names on the active screen: a control, grid column,
        /// row key or action that isn't there, or a control the user can't use (hidden, disabled).
        /// </summary>
        string Refusal(VisualApplet applet, string cmd, List<string> w, Control c)
        {
            string[] named = { "set", "select", "unselect", "delete", "fire", "page" };
            string action = string.Join(" ", w.Skip(1));
            if (cmd == "action" && (applet == null || !ToDoCommands.ContainsKey(applet) || !ToDoCommands[applet].Any(x => x.Text == action || x.Method == action)))
                return "No action " + action + " on the active screen.";
            if (!named.Contains(cmd)) return null;
            if (applet == null) return "No applet open.";
            if (c == null) return "No control " + (w.Count > 1 ? w[1] : "named") + " on " + applet.GetType().Name + ".";
            if (!c.Visible) return w[1] + " is hidden.";
            System.Web.UI.WebControls.WebControl web = c as System.Web.UI.WebControls.WebControl;
            if (web != null && !web.Enabled) return w[1] + " is disabled.";
            Grid g = c as Grid;
            if (g == null && cmd != "set" && cmd != "fire") return w[1] + " is not a grid.";
            if (cmd == "set" && !(c is IValueControl)) return w[1] + " takes no value.";
            if (cmd == "fire" && g == null && (c is Tab ? ((Tab)c).Event : ReadPath(c, "Event") as string) == null) return w[1] + " raises no event.";
            int page;
            if (cmd == "page") return g.State.Pager == null || w.Count < 3 || !int.TryParse(w[2], out page) ? "No such page of " + w[1] + "." : null;
            if (g == null) return null;
            if (cmd == "fire" && (w.Count < 4 || g.Columns[w[2]] == null)) return "No column " + (w.Count > 2 ? w[2] : "named") + " in " + w[1] + ".";
            if (cmd == "fire" && g.Columns[w[2]].Event == null) return w[1] + " " + w[2] + " raises no event.";
            string missing = w.Skip(cmd == "fire" ? 3 : 2).FirstOrDefault(k => !g.State.VisibleRows.Any(x => g.State.KeyOf(x) == k));
            return missing != null ? "No row " + missing + " in " + w[1] + "." : null;
        }

        // ---- Show --------------------------------------------------------------------------

        /// <summary>The active applet's view as text: controls and values, grids with selection and colours.</summary>
        public string Show()
        {
            VisualApplet applet = Active;
            if (applet == null) return "(no applet open)";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("== " + applet.GetType().Name + (applet.ViewTitle != null ? " \"" + applet.ViewTitle + "\"" : ""));
            Dictionary<string, string> validation = applet.Page == null ? new Dictionary<string, string>() : applet.Page.Commands.OfType<CmdSetValidationMsg>()
                .GroupBy(x => x.ControlID).ToDictionary(g => g.Key, g => g.Last().Message);
            foreach (Control c in applet.View.Controls) ShowControl(applet, c, 0, sb, validation);
            return sb.ToString().TrimEnd();
        }

        static string Flags(Control c)
        {
            System.Web.UI.WebControls.WebControl w = c as System.Web.UI.WebControls.WebControl;
            return (w != null && !w.Enabled ? " (disabled)" : "");
        }

        static string Text(string s) { return (s ?? "").Replace("&nbsp;", " ").Replace("&nbsp", " ").Trim(); }

        void ShowControl(VisualApplet applet, Control c, int depth, StringBuilder sb, Dictionary<string, string> validation)
        {
            string pad = new string(' ', depth * 2);
            if (c.ID != null && !c.Visible) { sb.AppendLine(pad + c.ID + " (hidden)"); return; }
            string line = null;
            if (c is Grid) { ShowGrid((Grid)c, pad, sb); return; }
            if (c is GridColumn) return;
            if (c is EditBox || c is HTMLComments || c is DropDownBox)
            {
                line = c.GetType().Name + " " + c.ID + " = \"" + Converter.CastToString(((IValueControl)c).Value) + "\"";
                if (c is DropDownBox) line += " [" + ((DropDownBox)c).ItemList + "]";
            }
            else if (c is CheckBox || c is RadioButton) line = ((bool)((IValueControl)c).Value ? "[x] " : "[ ] ") + c.ID + " " + Text(((System.Web.UI.WebControls.CheckBox)c).Text);
            else if (c is Button) line = "Button " + c.ID + " \"" + ((Button)c).Text + "\"";
            else if (c is Label) line = "Label " + c.ID + " \"" + Text(((Label)c).Text) + "\"" + (((Label)c).Event != null ? " -> " + ((Label)c).Event : "");
            else if (c is Tab) line = "Tab " + c.ID + " [" + ((Tab)c).Key + "] " + ((Tab)c).Text;
            else if (c is GroupArea) line = "GroupArea " + c.ID + (((GroupArea)c).Title != null ? " \"" + ((GroupArea)c).Title + "\"" : "");
            else if (c.ID != null && !(c is System.Web.UI.HtmlControls.HtmlForm)) line = c.GetType().Name + " " + c.ID;
            if (line != null)
            {
                string msg;
                if (c.ID != null && (validation.TryGetValue(c.ID, out msg) || validation.TryGetValue(applet.GetDecoratedName(c), out msg))) line += "  ! " + msg;
                sb.AppendLine(pad + line + Flags(c));
                depth++;
            }
            foreach (Control child in c.Controls) ShowControl(applet, child, depth, sb, validation);
        }

        static void ShowGrid(Grid g, string pad, StringBuilder sb)
        {
            List<GridColumn> cols = g.Columns.Where(x => !(x is GridSubColumnBind) && !x.HideAlways && x.Visible).ToList();
            sb.AppendLine(pad + "Grid " + g.ID + " (" + g.State.Data.Count + " rows" + (g.State.Pager != null ? ", page " + (g.State.Pager.PageIndex + 1) + " of " + g.State.Pager.PageCount : "") + ")");
            sb.AppendLine(pad + "     key | " + string.Join(" | ", cols.Select(x => x.ID)));
            GridSubColumnBind sub = g.Columns.OfType<GridSubColumnBind>().FirstOrDefault();
            foreach (System.Data.DataRow row in g.State.VisibleRows)
            {
                string key = g.State.KeyOf(row);
                bool selected = g.State.SelectedKeys.Any(k => Converter.CastToString(k) == key);
                sb.AppendLine(pad + (selected ? "  *  " : "     ") + key + " | " + string.Join(" | ", cols.Select(x =>
                {
                    object value = GridState.CellValue(row, x.ID, g);
                    string cell = value is DateTime && (DateTime)value == NullDefault.DateTimeDefault ? "" : Converter.CastToString(value), colour = "";
                    System.Drawing.Color color;
                    if (g.State.Backgrounds.TryGetValue(key + "/" + x.ID, out color)) colour += " bg " + Hex(color);
                    if (g.State.Foregrounds.TryGetValue(key + "/" + x.ID, out color)) colour += " fg " + Hex(color);
                    return cell + (colour != "" ? " {" + colour.Trim() + "}" : "");
                })));
                if (sub != null && g.SubDataSource != null)
                    foreach (System.Data.DataRow child in g.SubDataSource.Rows.Cast<System.Data.DataRow>().Where(x => Converter.CastToString(x[0]) == key))
                        sb.AppendLine(pad + "        - " + string.Join(" | ", sub.Columns.Where(x => !x.HideAlways).Select(x => Converter.CastToString(child.Table.Columns.Contains(x.ID) ? child[x.ID] : null))));
            }
        }

        static string Hex(System.Drawing.Color c) { return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2"); }
    }
}
