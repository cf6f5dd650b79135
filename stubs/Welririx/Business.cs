// Stand-in for the Welririx business component base: each component maps its read/write
// properties to the columns of BILLING.<ENTITY> on PostgreSQL, by convention.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Npgsql;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
    /// <summary>Names the key property of an entity whose key is not "&lt;Entity&gt;Key".</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EntityKeyAttribute : Attribute
    {
        public EntityKeyAttribute(string property) { Property = property; }
        public string Property { get; private set; }
    }

    /// <summary>Marks a read/write property that has no column.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotMappedAttribute : Attribute { }

    /// <summary>
    /// Column conventions: a property maps to its upper-cased name; a bool IsX to XFLAG ('Y'/'N');
    /// a reference to another component to &lt;PROPERTY&gt;KEY, holding that component's key.
    /// </summary>
    public class EntityInfo
    {
        static readonly Dictionary<Type, EntityInfo> s_cache = new Dictionary<Type, EntityInfo>();

        public Type Type { get; private set; }
        public string Name { get; private set; }
        public string Table { get { return "BILLING." + Name.ToUpperInvariant(); } }
        public PropertyInfo Key { get; private set; }
        public string KeyColumn { get { return ColumnName(Key); } }
        public bool HasIntKey { get { return Key.PropertyType == typeof(int); } }
        public List<PropertyInfo> Columns { get; private set; }

        EntityInfo(Type t)
        {
            Type = t;
            Name = t.Name;
            Columns = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType != typeof(BusinessComponent) && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                    && p.GetCustomAttributes(typeof(NotMappedAttribute), true).Length == 0).ToList();
            EntityKeyAttribute k = (EntityKeyAttribute)t.GetCustomAttributes(typeof(EntityKeyAttribute), true).FirstOrDefault();
            Key = Property(k != null ? k.Property : t.Name + "Key");
        }

        public static EntityInfo For(Type t)
        {
            t = ServerApplication.FindImplementation(t);
            lock (s_cache)
            {
                EntityInfo e;
                if (!s_cache.TryGetValue(t, out e)) s_cache[t] = e = new EntityInfo(t);
                return e;
            }
        }

        public static EntityInfo ByName(string name)
        {
            Type t = ServerApplication.FindType(name);
            return t != null && typeof(BusinessComponent).IsAssignableFrom(t) ? For(t) : null;
        }

        public PropertyInfo Property(string name)
        {
            return Columns.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? Columns.FirstOrDefault(p => string.Equals(ColumnName(p), name, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsReference(PropertyInfo p)
        {
            return !p.PropertyType.IsValueType && p.PropertyType != typeof(string);
        }

        public static string ColumnName(PropertyInfo p)
        {
            if (IsReference(p)) return p.Name.ToUpperInvariant() + "KEY";
            if (p.PropertyType == typeof(bool) && p.Name.StartsWith("Is")) return p.Name.Substring(2).ToUpperInvariant() + "FLAG";
            return p.Name.ToUpperInvariant();
        }

        /// <summary>Excludes the "none" row (key 1) of tables with numbered keys.</summary>
        public string NotNoneRow() { return HasIntKey ? KeyColumn + " > 1" : "TRUE"; }

        public static object ToDb(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is bool) return (bool)value ? "Y" : "N";
            if (value is Enum) return Convert.ToInt32(value);
            if (value is DateTime) return (DateTime)value == NullDefault.DateTimeDefault ? (object)DBNull.Value : value;
            if (value is double) return (decimal)(double)value;
            BusinessComponent c = value as BusinessComponent;
            if (c != null)
            {
                object key = c.Info.Key.GetValue(c, null);
                if (c.Info.HasIntKey) return Math.Max(1, (int)key);
                return Converter.CastToString(key) == "" ? DBNull.Value : key;
            }
            return value;
        }

        public static object FromDb(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                if (type == typeof(string)) return NullDefault.StringDefault;
                if (type == typeof(DateTime)) return NullDefault.DateTimeDefault;
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(bool)) return Converter.CastToString(value) == "Y";
            if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt32(value));
            return Converter.ChangeType(value, type);
        }
    }

    /// <summary>Base of the business components: load, add, update and delete one row.</summary>
    public abstract class BusinessComponent
    {
        protected BusinessComponent() { Clear(); }

        public IAccessUser CurrentUser { get; set; }
        public bool IsLoaded { get; protected set; }
        internal EntityInfo Info { get { return EntityInfo.For(GetType()); } }

        /// <summary>Resets every mapped property to its default (references to new, empty components).</summary>
        public virtual Result Clear()
        {
            foreach (PropertyInfo p in Info.Columns)
            {
                if (EntityInfo.IsReference(p)) p.SetValue(this, ServerApplication.Create(ServerApplication.FindImplementation(p.PropertyType), CurrentUser), null);
                else p.SetValue(this, EntityInfo.FromDb(null, p.PropertyType), null);
            }
            IsLoaded = false;
            return Result.Success;
        }

        public virtual Result Load() { return LoadByKey(); }

        public virtual Result LoadByKey()
        {
            return Query("SELECT * FROM " + Info.Table + " WHERE " + Info.KeyColumn + " = @k", Info.Key.GetValue(this, null), 1);
        }

        Result Query(string sql, object key, int depth)
        {
            try
            {
                using (NpgsqlConnection con = Open())
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
                {
                    cmd.Parameters.AddWithValue("@k", EntityInfo.ToDb(key));
                    using (NpgsqlDataReader r = cmd.ExecuteReader())
                    {
                        if (!r.Read()) { IsLoaded = false; return Result.NoDataFound; }
                        Fill(r, depth);
                    }
                }
                return Result.Success;
            }
            catch (Exception ex) { return Error(ex); }
        }

        internal void Fill(IDataRecord r, int depth)
        {
            foreach (PropertyInfo p in Info.Columns)
            {
                object v = r[EntityInfo.ColumnName(p)];
                if (EntityInfo.IsReference(p))
                {
                    BusinessComponent c = (BusinessComponent)ServerApplication.Create(ServerApplication.FindImplementation(p.PropertyType), CurrentUser);
                    c.Info.Key.SetValue(c, EntityInfo.FromDb(v, c.Info.Key.PropertyType), null);
                    if (depth > 0 && !(v is DBNull)) c.Query("SELECT * FROM " + c.Info.Table + " WHERE " + c.Info.KeyColumn + " = @k", v, depth - 1);
                    p.SetValue(this, c, null);
                }
                else p.SetValue(this, EntityInfo.FromDb(v, p.PropertyType), null);
            }
            IsLoaded = true;
        }

        public virtual Result Add()
        {
            List<PropertyInfo> cols = Info.Columns.Where(p => !(Info.HasIntKey && p == Info.Key)).ToList();
            string sql = "INSERT INTO " + Info.Table + " (" + string.Join(", ", cols.Select(EntityInfo.ColumnName)) + ") VALUES ("
                + string.Join(", ", cols.Select((p, i) => "@v" + i)) + ") RETURNING " + Info.KeyColumn;
            try
            {
                using (NpgsqlConnection con = Open())
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
                {
                    for (int i = 0; i < cols.Count; i++) cmd.Parameters.AddWithValue("@v" + i, EntityInfo.ToDb(cols[i].GetValue(this, null)));
                    Info.Key.SetValue(this, EntityInfo.FromDb(cmd.ExecuteScalar(), Info.Key.PropertyType), null);
                }
                IsLoaded = true;
                return Result.Success;
            }
            catch (Exception ex) { return Error(ex); }
        }

        public virtual Result Update()
        {
            List<PropertyInfo> cols = Info.Columns.Where(p => p != Info.Key).ToList();
            string sql = "UPDATE " + Info.Table + " SET " + string.Join(", ", cols.Select((p, i) => EntityInfo.ColumnName(p) + " = @v" + i))
                + " WHERE " + Info.KeyColumn + " = @k";
            return Execute(sql, cmd =>
            {
                for (int i = 0; i < cols.Count; i++) cmd.Parameters.AddWithValue("@v" + i, EntityInfo.ToDb(cols[i].GetValue(this, null)));
            });
        }

        public virtual Result Delete()
        {
            return Execute("DELETE FROM " + Info.Table + " WHERE " + Info.KeyColumn + " = @k", cmd => { });
        }

        Result Execute(string sql, Action<NpgsqlCommand> bind)
        {
            try
            {
                using (NpgsqlConnection con = Open())
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
                {
                    bind(cmd);
                    cmd.Parameters.AddWithValue("@k", EntityInfo.ToDb(Info.Key.GetValue(this, null)));
                    cmd.ExecuteNonQuery();
                }
                return Result.Success;
            }
            catch (Exception ex) { return Error(ex); }
        }

        /// <summary>Copies the mapped values (and the loaded state) of another component of the same entity.</summary>
        public virtual Result CopyFrom(object other)
        {
            BusinessComponent o = other as BusinessComponent;
            if (o == null) return new Result(this, ServerCodes.DATABASEERROR, ResultSeverity.Error, "Nothing to copy from.");
            foreach (PropertyInfo p in Info.Columns) p.SetValue(this, p.GetValue(o, null), null);
            IsLoaded = o.IsLoaded;
            return Result.Success;
        }

        protected NpgsqlConnection Open()
        {
            NpgsqlConnection con = (CurrentUser ?? ServerApplication.CurrentUser).GetProvider();
            con.Open();
            return con;
        }

        protected Result Error(Exception ex)
        {
            PostgresException pg = ex as PostgresException;
            if (pg != null && pg.SqlState == "23503") return new Result(this, ServerCodes.DELETEBLOCKED, ResultSeverity.Error, pg.MessageText);
            return new Result(this, ServerCodes.DATABASEERROR, ResultSeverity.Error, ex.Message);
        }
    }

    /// <summary>Base of the component collections: the rows of one entity, filtered by operatives.</summary>
    public abstract class BusinessCollection<T> : BusinessComponent, IEnumerable where T : BusinessComponent
    {
        protected readonly List<T> Items = new List<T>();

        public int Count { get { return Items.Count; } }
        public T this[int index] { get { return Items[index]; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        public override Result Clear() { if (Items != null) Items.Clear(); return Result.Success; }

        public override Result Load() { return Load(new DBOperativeCollection()); }

        public virtual Result Load(DBOperativeCollection ops)
        {
            Items.Clear();
            EntityInfo e = EntityInfo.For(typeof(T));
            try
            {
                using (NpgsqlConnection con = Open())
                using (NpgsqlCommand cmd = new NpgsqlCommand())
                {
                    cmd.Connection = con;
                    cmd.CommandText = "SELECT * FROM " + e.Table + " WHERE " + e.NotNoneRow() + " AND " + new SqlBuilder(cmd).Where(e, ops) + " ORDER BY " + e.KeyColumn;
                    using (NpgsqlDataReader r = cmd.ExecuteReader())
                        while (r.Read())
                        {
                            T item = (T)ServerApplication.Create(typeof(T), CurrentUser);
                            item.Fill(r, 1);
                            Items.Add(item);
                        }
                }
                return Result.Success;
            }
            catch (Exception ex) { return Error(ex); }
        }
    }
}
