// Stand-in for the Welririx platform's core (results, defaults, conversions, the server
// application). Written for the NSF import module's calls only; not the platform itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Welririx.Core
{
    public enum ResultSeverity { Success = 0, Information = 1, Warning = 2, Error = 3 }

    /// <summary>Outcome of an operation; '+' keeps the more severe of two results.</summary>
    public class Result
    {
        public long Code { get; private set; }
        public ResultSeverity Severity { get; private set; }
        public string Description { get; private set; }
        public bool IsNoDataFound { get; private set; }
        public object Source { get; private set; }

        public Result(object source, long code, ResultSeverity severity, string description)
        {
            Source = source; Code = code; Severity = severity; Description = description ?? "";
        }

        public static Result Success { get { return new Result(null, 0, ResultSeverity.Success, ""); } }
        public static Result NoDataFound { get { return new Result(null, 0, ResultSeverity.Success, "") { IsNoDataFound = true }; } }

        public bool IsSuccess { get { return Severity != ResultSeverity.Error; } }
        public bool HasFailed { get { return !IsSuccess; } }

        public static Result operator +(Result a, Result b)
        {
            if (a == null) return b ?? Success;
            if (b == null) return a;
            Result worse = b.Severity > a.Severity ? b : a;
            return new Result(worse.Source, worse.Code, worse.Severity, worse.Description) { IsNoDataFound = a.IsNoDataFound || b.IsNoDataFound };
        }

        public override string ToString() { return Severity + " " + Code + ": " + Description; }
    }

    public class ResultException : Exception
    {
        public Result Result { get; private set; }
        public ResultException(Result result) : base(result.Description) { Result = result; }
    }

    public static class ServerCodes
    {
        public const long FILENOTFOUND = 47000;
        public const long DELETEBLOCKED = 6012;
        public const long DATABASEERROR = 6000;
    }

    public static class NullDefault
    {
        public const string StringDefault = "";
        public const int IntDefault = 0;
        public const double DoubleDefault = 0.0;
        public const bool BoolDefault = false;
        public static readonly DateTime DateTimeDefault = DateTime.MinValue;
    }

    public static class Converter
    {
        public static string CastToString(object value)
        {
            if (value == null || value is DBNull) return NullDefault.StringDefault;
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int CastToInt(object value)
        {
            if (value == null || value is DBNull) return NullDefault.IntDefault;
            if (value is Enum) return Convert.ToInt32(value);
            int i; double d;
            string s = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (int)d;
            return NullDefault.IntDefault;
        }

        public static double CastToDouble(object value)
        {
            double d;
            if (value == null || value is DBNull) return NullDefault.DoubleDefault;
            return double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : NullDefault.DoubleDefault;
        }

        public static bool StringToBoolean(string value)
        {
            string s = (value ?? "").Trim().ToUpperInvariant();
            return s == "TRUE" || s == "Y" || s == "YES" || s == "1" || s == "ON";
        }

        /// <summary>Converts a text or value to the given type (used for arguments, markup and bindings).</summary>
        public static object ChangeType(object value, Type type)
        {
            if (type == typeof(object)) return value;
            if (value != null && type.IsInstanceOfType(value)) return value;
            string s = value as string;
            if (type == typeof(string)) return CastToString(value);
            if (type == typeof(bool)) return value is bool ? value : StringToBoolean(CastToString(value));
            if (type == typeof(int)) return CastToInt(value);
            if (type == typeof(double)) return CastToDouble(value);
            if (type == typeof(decimal)) return (decimal)CastToDouble(value);
            if (type == typeof(DateTime))
            {
                DateTime dt;
                return DateTime.TryParse(CastToString(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? dt : NullDefault.DateTimeDefault;
            }
            if (type.IsEnum) return s != null ? Enum.Parse(type, s, true) : Enum.ToObject(type, value);
            if (type == typeof(System.Web.UI.WebControls.Unit)) return System.Web.UI.WebControls.Unit.Parse(s);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    public static class ConverterExtensions
    {
        public static int CastToInt(this object value) { return Converter.CastToInt(value); }
        public static string CastToString(this object value) { return Converter.CastToString(value); }
        public static int ConvertToInt32(this object value) { return Converter.CastToInt(value); }
        public static bool IsNullOrWhitespace(this string value) { return string.IsNullOrWhiteSpace(value); }
    }

    public enum CodeGenTypes { WithDesigner, WithoutDesigner }

    [AttributeUsage(AttributeTargets.Class)]
    public class WelririxCodeGenAttribute : Attribute
    {
        public WelririxCodeGenAttribute(CodeGenTypes type) { Type = type; }
        public CodeGenTypes Type { get; private set; }
    }

    /// <summary>The signed-in user; its provider is the database connection from the setting.</summary>
    public interface IAccessUser
    {
        string UserID { get; }
        Npgsql.NpgsqlConnection GetProvider();
    }

    public class AccessUser : IAccessUser
    {
        public AccessUser(string userId) { UserID = userId; }
        public string UserID { get; private set; }
        public Npgsql.NpgsqlConnection GetProvider() { return new Npgsql.NpgsqlConnection(ServerApplication.ConnectionString); }
    }

    /// <summary>Reads an applet's strings from the .resx embedded beside it.</summary>
    public class StringResources
    {
        public string LoadLocalString(string id, object applet)
        {
            string s = null;
            LoadLocalString(ref s, applet, id);
            return s ?? id;
        }

        public Result LoadLocalString(ref string message, object applet, string id)
        {
            Type t = applet.GetType();
            try
            {
                string s = new ResourceManager(t.FullName, t.Assembly).GetString(id, CultureInfo.InvariantCulture);
                if (s == null) return new Result(applet, ServerCodes.FILENOTFOUND, ResultSeverity.Error, "No string " + id + " for " + t.Name);
                message = s;
                return Result.Success;
            }
            catch (MissingManifestResourceException)
            {
                return new Result(applet, ServerCodes.FILENOTFOUND, ResultSeverity.Error, "No strings for " + t.Name);
            }
        }
    }

    public static class ServerApplication
    {
        /// <summary>The database setting: WELRIRIX_DB, else the PostgreSQL server on this machine.</summary>
        public static string ConnectionString
        {
            get { return Environment.GetEnvironmentVariable("WELRIRIX_DB") ?? "Host=localhost;Username=postgres;Password=postgres;Database=welririx"; }
        }

        /// <summary>The folder holding the views and the module's data files (setting WELRIRIX_VIEWS).</summary>
        public static string ViewsPath
        {
            get { return Environment.GetEnvironmentVariable("WELRIRIX_VIEWS") ?? AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static readonly StringResources Strings = new StringResources();
        public static IAccessUser CurrentUser = new AccessUser("admin");

        public static DateTime GetDateNow() { return DateTime.Now; }
        public static DateTime GetDateToday() { return DateTime.Today; }

        static bool s_loaded;

        static IEnumerable<Type> AllTypes()
        {
            if (!s_loaded)
            {
                s_loaded = true;
                foreach (string dll in System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Welririx*.dll"))
                    try { Assembly.LoadFrom(dll); } catch (BadImageFormatException) { }
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in types) yield return t;
            }
        }

        /// <summary>Finds a class by its moniker (full name), or by its name alone.</summary>
        public static Type FindType(string moniker)
        {
            Type found = AllTypes().FirstOrDefault(t => t.FullName == moniker && t.IsClass && !t.IsAbstract);
            return found ?? AllTypes().FirstOrDefault(t => t.Name == moniker && t.IsClass && !t.IsAbstract);
        }

        /// <summary>The class that implements an interface (the first concrete one found).</summary>
        public static Type FindImplementation(Type type)
        {
            if (!type.IsInterface && !type.IsAbstract) return type;
            return AllTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && type.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null);
        }

        public static object NewComponent(string moniker, IAccessUser user)
        {
            Type t = FindType(moniker);
            return t == null ? null : Create(t, user);
        }

        public static T NewComponent<T>() where T : class
        {
            Type t = FindImplementation(typeof(T));
            return t == null ? null : (T)Create(t, CurrentUser);
        }

        public static object Create(Type t, IAccessUser user)
        {
            object o = Activator.CreateInstance(t);
            Business.BusinessComponent c = o as Business.BusinessComponent;
            if (c != null) c.CurrentUser = user;
            return o;
        }
    }
}

namespace Welririx.Diagnostics
{
    [AttributeUsage(AttributeTargets.All)]
    public class DebuggerDescriptionAttribute : Attribute
    {
        public DebuggerDescriptionAttribute(string description) { Description = description; }
        public string Description { get; private set; }
    }
}
