// Stand-in for the Welririx data layer: filter operatives rendered as parameterised SQL on
// PostgreSQL, entity metadata by convention, schema loader, data source and pagers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Npgsql;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;

namespace Welririx.Core.Data
{
    public enum ComparisonOperator
    {
        Equal, Equals, NotEqual, GreaterThan, GreaterThanEquals, GreaterThanEqualTo, LessThan,
        LessThanEquals, LessThanEqualTo, StartsWith, IsNull, InSubSelect, NotInSubSelect, None
    }

    public enum Concatinator { And, Or, Null }

    public enum SortOrder { Default, Ascending, Descending }

    public enum DataType { String, Integer, Money, Date, Boolean }

    /// <summary>An operative: a column (by common ID "Entity.Property[.Property]") or a nested group.</summary>
    public abstract class DBOperative { }

    public class DBOperativeCollection : CollectionBase
    {
        public void Add(DBOperative op) { List.Add(op); }
        public DBOperative this[int i] { get { return (DBOperative)List[i]; } }
    }

    public class IDOperativeByCommonID : DBOperative
    {
        public IDOperativeByCommonID(string family, string commonId) : this(family, commonId, ComparisonOperator.None, null) { }
        public IDOperativeByCommonID(string family, string commonId, ComparisonOperator op, object value)
        {
            Family = family; CommonID = commonId; Operator = op; Value = value;
        }
        public string Family { get; private set; }
        public string CommonID { get; private set; }
        public ComparisonOperator Operator { get; private set; }
        public object Value { get; private set; }
    }

    /// <summary>Given SQL run as written; its {n} placeholders are bound as parameters.</summary>
    public class IDOpFreeForm
    {
        public IDOpFreeForm(string sql, object[] values) { Sql = sql; Values = values ?? new object[0]; }
        public string Sql { get; private set; }
        public object[] Values { get; private set; }
    }

    /// <summary>A group whose operatives pass when any of them does, joined to the rest by the concatinator.</summary>
    public class IDOpNestCollection : DBOperative
    {
        public IDOpNestCollection(DBOperativeCollection ops, Concatinator outer, Concatinator inner)
        {
            Operatives = ops; Outer = outer;
        }
        public DBOperativeCollection Operatives { get; private set; }
        public Concatinator Outer { get; private set; }
    }

    /// <summary>Renders operatives into a WHERE clause for one entity, values as parameters.</summary>
    public class SqlBuilder
    {
        readonly NpgsqlCommand m_cmd;
        public SqlBuilder(NpgsqlCommand cmd) { m_cmd = cmd; }

        public string Param(object value)
        {
            string name = "@p" + m_cmd.Parameters.Count;
            m_cmd.Parameters.AddWithValue(name, EntityInfo.ToDb(value));
            return name;
        }

        public string Where(EntityInfo root, DBOperativeCollection ops)
        {
            if (ops == null || ops.Count == 0) return "TRUE";
            StringBuilder sb = new StringBuilder();
            foreach (DBOperative op in ops)
            {
                if (sb.Length > 0) sb.Append(op is IDOpNestCollection && ((IDOpNestCollection)op).Outer == Concatinator.Or ? " OR " : " AND ");
                sb.Append(Render(root, op));
            }
            return "(" + sb + ")";
        }

        string Render(EntityInfo root, DBOperative op)
        {
            IDOpNestCollection nest = op as IDOpNestCollection;
            if (nest != null)
                return "(" + string.Join(" OR ", nest.Operatives.Cast<DBOperative>().Select(o => Render(root, o))) + ")";
            IDOperativeByCommonID id = (IDOperativeByCommonID)op;
            string[] parts = id.CommonID.Split('.');
            EntityInfo entity = EntityInfo.ByName(parts[0]);
            return Condition(entity, parts, 1, id);
        }

        string Condition(EntityInfo entity, string[] parts, int i, IDOperativeByCommonID op)
        {
            PropertyInfo p = entity.Property(parts[i]);
            if (i < parts.Length - 1)
            {
                EntityInfo target = EntityInfo.For(p.PropertyType);
                string refColumn = EntityInfo.ColumnName(p);
                if (i + 1 == parts.Length - 1 && target.Property(parts[i + 1]) == target.Key)
                    return Compare(refColumn, op);
                return refColumn + " IN (SELECT " + target.KeyColumn + " FROM " + target.Table + " WHERE " + Condition(target, parts, i + 1, op) + ")";
            }
            return Compare(EntityInfo.ColumnName(p), op);
        }

        string Compare(string column, IDOperativeByCommonID op)
        {
            switch (op.Operator)
            {
                case ComparisonOperator.Equal:
                case ComparisonOperator.Equals: return column + " = " + Param(op.Value);
                case ComparisonOperator.NotEqual: return column + " <> " + Param(op.Value);
                case ComparisonOperator.GreaterThan: return column + " > " + Param(op.Value);
                case ComparisonOperator.GreaterThanEquals:
                case ComparisonOperator.GreaterThanEqualTo: return column + " >= " + Param(op.Value);
                case ComparisonOperator.LessThan: return column + " < " + Param(op.Value);
                case ComparisonOperator.LessThanEquals:
                case ComparisonOperator.LessThanEqualTo: return column + " <= " + Param(op.Value);
                case ComparisonOperator.StartsWith: return column + " LIKE " + Param(Converter.CastToString(op.Value)) + " || '%'";
                case ComparisonOperator.IsNull: return column + " IS NULL";
                case ComparisonOperator.InSubSelect: return column + " IN (" + FreeForm((IDOpFreeForm)op.Value) + ")";
                case ComparisonOperator.NotInSubSelect: return column + " NOT IN (" + FreeForm((IDOpFreeForm)op.Value) + ")";
                default: return "TRUE";
            }
        }

        string FreeForm(IDOpFreeForm free)
        {
            string sql = free.Sql;
            for (int i = 0; i < free.Values.Length; i++) sql = sql.Replace("{" + i + "}", Param(free.Values[i]));
            return sql;
        }
    }

    /// <summary>The schema of one entity, as the loader finds it by common ID.</summary>
    public class CDBSchema
    {
        public CDBSchema(EntityInfo entity) { Entity = entity; }
        public EntityInfo Entity { get; private set; }
    }

    public class SchemaLoader
    {
        public SchemaLoader(NpgsqlConnection provider) { }

        public Result AddToSchemaByCommonID(string family, string entity, ref CDBSchema schema)
        {
            EntityInfo info = EntityInfo.ByName(entity);
            if (info == null) return new Result(this, ServerCodes.DATABASEERROR, ResultSeverity.Error, "Unknown entity " + entity);
            schema = new CDBSchema(info);
            return Result.Success;
        }
    }

    public class DataSource
    {
        CDBSchema m_schema;
        NpgsqlConnection m_provider;

        public Result Init(CDBSchema schema, NpgsqlConnection provider)
        {
            m_schema = schema; m_provider = provider;
            return Result.Success;
        }

        /// <summary>Selects the named columns (named by property) of the rows that pass the operatives.</summary>
        public Result Select_AsSingleTable(DBOperativeCollection columns, DBOperativeCollection where, ref DataSetPager pager)
        {
            EntityInfo e = m_schema.Entity;
            try
            {
                using (NpgsqlConnection con = m_provider)
                using (NpgsqlCommand cmd = new NpgsqlCommand())
                {
                    con.Open();
                    cmd.Connection = con;
                    List<string> select = new List<string>();
                    foreach (IDOperativeByCommonID c in columns)
                    {
                        PropertyInfo p = e.Property(c.CommonID.Split('.').Last());
                        select.Add(EntityInfo.ColumnName(p) + " AS \"" + p.Name + "\"");
                    }
                    cmd.CommandText = "SELECT " + string.Join(", ", select) + " FROM " + e.Table + " WHERE " + e.NotNoneRow() +
                        " AND " + new SqlBuilder(cmd).Where(e, where) + " ORDER BY " + e.KeyColumn;
                    DataTable table = new DataTable(e.Name);
                    using (NpgsqlDataReader r = cmd.ExecuteReader()) table.Load(r);
                    pager = new DataSetPager(table);
                }
                return Result.Success;
            }
            catch (Exception ex)
            {
                return new Result(this, ServerCodes.DATABASEERROR, ResultSeverity.Error, ex.Message);
            }
        }
    }
}

namespace Welririx.Core.Data.Paging
{
    public class PagerEventArgs : EventArgs
    {
        public PagerEventArgs(DataTablePager pager) { Pager = pager; }
        public DataTablePager Pager { get; private set; }
    }

    /// <summary>Holds all rows of a table and shows one page of them in DataTable.</summary>
    public class DataTablePager
    {
        public static int DefaultPageSize = 5;
        readonly DataTable m_all;

        public DataTablePager(DataTable all)
        {
            m_all = all;
            DataTable = all.Clone();
            PageSize = DefaultPageSize;
            Fill(0);
        }

        public DataTable DataTable { get; private set; }
        public DataColumnCollection Columns { get { return DataTable.Columns; } }
        public int PageSize { get; set; }
        public int PageIndex { get; private set; }
        public int PageCount { get { return Math.Max(1, (m_all.Rows.Count + PageSize - 1) / PageSize); } }
        public bool IsDirty { get; private set; }
        public event EventHandler<PagerEventArgs> AfterPage;

        public void SetClean() { IsDirty = false; }

        /// <summary>Shows page 'index' (from 0) and raises AfterPage.</summary>
        public void Page(int index)
        {
            Fill(Math.Max(0, Math.Min(index, PageCount - 1)));
            if (AfterPage != null) AfterPage(this, new PagerEventArgs(this));
        }

        void Fill(int index)
        {
            PageIndex = index;
            DataTable.Clear();
            foreach (DataRow src in m_all.Rows.Cast<DataRow>().Skip(index * PageSize).Take(PageSize))
            {
                DataRow row = DataTable.NewRow();
                foreach (DataColumn c in m_all.Columns) row[c.ColumnName] = src[c];
                DataTable.Rows.Add(row);
            }
            DataTable.AcceptChanges();
        }
    }

    public class DataSetPager
    {
        public DataSetPager(params DataTable[] tables) { Tables = tables.Select(t => new DataTablePager(t)).ToList(); }
        public List<DataTablePager> Tables { get; private set; }
    }
}
