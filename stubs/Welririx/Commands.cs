// Stand-in for the Welririx client commands: recorded on the page and, where they set a
// control's visibility, enabling or value, applied to that control by the host.
using System;

namespace Welririx.UI.Web
{
    public abstract class Command
    {
        public string ControlID { get; protected set; }
        public override string ToString() { return GetType().Name + " " + ControlID; }
    }

    public class CmdSetControlAttribute : Command
    {
        public CmdSetControlAttribute(string controlId, string attribute, object value) { ControlID = controlId; Attribute = attribute; Value = value; }
        public string Attribute { get; private set; }
        public object Value { get; private set; }
        public override string ToString() { return base.ToString() + " " + Attribute + "=" + Value; }
    }

    public class CmdSetInternalButtonDisabled : Command
    {
        public CmdSetInternalButtonDisabled(string buttonId, bool disabled) { ControlID = buttonId; Disabled = disabled; }
        public bool Disabled { get; private set; }
        public override string ToString() { return base.ToString() + " disabled=" + Disabled; }
    }

    public class CmdSetValidationMsg : Command
    {
        public CmdSetValidationMsg(string controlId, string message) { ControlID = controlId; Message = message; }
        public string Message { get; private set; }
        public override string ToString() { return base.ToString() + " \"" + Message + "\""; }
    }

    public class CmdSetFocus : Command
    {
        public CmdSetFocus(string controlId) { ControlID = controlId; }
    }

    public class CmdSetControlValue : Command
    {
        public CmdSetControlValue(string controlId, object value) { ControlID = controlId; Value = value; }
        public object Value { get; private set; }
        public override string ToString() { return base.ToString() + " = \"" + Value + "\""; }
    }

    public class CmdShowMessageBox : Command
    {
        public enum MessageBoxType { Information, Warning, Error }
        public CmdShowMessageBox(string message, MessageBoxType type) { Message = message; Type = type; }
        public string Message { get; private set; }
        public MessageBoxType Type { get; private set; }
        public override string ToString() { return "MessageBox " + Type + ": " + Message; }
    }
}

namespace Welririx.UI.Web.Events
{
    /// <summary>Callback of a child applet: gets the values the child closed with.</summary>
    public delegate Welririx.Core.Result EventDelegate(params object[] values);
}
