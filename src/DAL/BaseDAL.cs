using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Galrarix.Data;
using Galrarix.Data.SQLite;

namespace MdImportDB.DAL
{
    /// <summary>
    /// Reads and writes one table through System.Data.SQLite; every value goes in as a parameter.
    /// Between BeginCommand and CommitCommand or RollbackCommand, every call shares one connection
    /// and transaction.
    /// </summary>
    public abstract class BaseDAL
    {
        private readonly string[] keyColumns;
        private SQLiteConnection connection;
        private SQLiteTransaction transaction;

        protected BaseDAL(string tableName, params string[] keyColumns)
        {
            TableName = tableName;
            this.keyColumns = keyColumns.Length > 0 ? keyColumns : new[] { "Id" };
        }

        /// <summary>
        /// 数据库连接字符串；为空时使用程序目录下的本地库 mdpartslibrary.db
        /// </summary>
        public string ConnectionKeyExt { get; set; }

        public string TableName { get; private set; }

        /// <summary>
        /// A select on the table, null fields meaning all, with the conditions and order given.
        /// </summary>
        public DataSet GetList(string fields = null, IEnumerable<SearchParameter> sps = null)
        {
            return GetList(fields, null, sps);
        }

        public DataSet GetList(string fields, string orderBy, IEnumerable<SearchParameter> sps)
        {
            List<object> values = new List<object>();
            string sql = string.Format("select {0} from [{1}]{2}", fields ?? "*", TableName, Where(sps, values));
            if (!string.IsNullOrEmpty(orderBy))
                sql += " order by " + orderBy;
            return Query(sql, values);
        }

        public DataSet GetListExecSql(string sql)
        {
            return Query(sql, new List<object>());
        }

        public bool IsExist(int id)
        {
            DataSet ds = GetList("1", new[] { new SearchParameter("Id", id) });
            return ds.Tables[0].Rows.Count > 0;
        }

        public int Delete(int id)
        {
            return Delete(new SearchParameter("Id", id));
        }

        public int Delete(SearchParameter sp)
        {
            return Delete(new[] { sp });
        }

        public int Delete(IEnumerable<SearchParameter> sps)
        {
            List<object> values = new List<object>();
            return Execute(string.Format("delete from [{0}]{1}", TableName, Where(sps, values)), values);
        }

        /// <summary>
        /// The columns of the table on this DAL's database.
        /// </summary>
        public List<MyColumnInfo> GetCurrentTableColumns()
        {
            DataSet ds = Query(string.Format("pragma table_info([{0}])", TableName), new List<object>());
            return ds.Tables[0].AsEnumerable().Select(r => new MyColumnInfo { ColumnName = r["name"].ToString() }).ToList();
        }

        /// <summary>
        /// A select of the columns that this table and the source's table both have, without an
        /// order by, to be run on the source.
        /// </summary>
        public string GetSelectedColumns(string sourceConnectKey)
        {
            DataTable source = new DataTable();
            using (SQLiteConnection con = new SQLiteConnection(ConnectionString(sourceConnectKey)))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(string.Format("pragma table_info([{0}])", TableName), con))
            {
                adapter.Fill(source);
            }
            List<string> sourceNames = source.AsEnumerable().Select(r => r["name"].ToString()).ToList();
            IEnumerable<string> names = GetCurrentTableColumns().Select(c => c.ColumnName)
                .Where(n => sourceNames.Contains(n, StringComparer.OrdinalIgnoreCase));
            return string.Format("select {0} from [{1}]", string.Join(",", names.Select(n => "[" + n + "]")), TableName);
        }

        public int InsertNew(DataRow row)
        {
            return InsertNew(row, GetCurrentTableColumns());
        }

        /// <summary>
        /// Inserts the row's values of the listed columns that the row holds.
        /// </summary>
        public int InsertNew(DataRow row, List<MyColumnInfo> columns)
        {
            List<string> names = Held(row, columns).ToList();
            return Insert(names, names.Select(n => row[n]).ToList());
        }

        protected int Insert(List<string> names, List<object> values)
        {
            string sql = string.Format("insert into [{0}]({1}) values({2})", TableName,
                string.Join(",", names.Select(n => "[" + n + "]")), string.Join(",", names.Select((n, i) => "@p" + i)));
            return Execute(sql, values);
        }

        public int Update(DataRow row)
        {
            return Update(row, GetCurrentTableColumns());
        }

        /// <summary>
        /// Writes the row's values of the listed columns that the row holds to the row of the
        /// table with the same key.
        /// </summary>
        public int Update(DataRow row, List<MyColumnInfo> columns)
        {
            List<string> names = Held(row, columns).Where(n => !keyColumns.Contains(n, StringComparer.OrdinalIgnoreCase)).ToList();
            return Update(names, names.Select(n => row[n]).ToList(), keyColumns.Select(k => new SearchParameter(k, row[k])));
        }

        protected int Update(List<string> names, List<object> values, IEnumerable<SearchParameter> keys)
        {
            string sets = string.Join(",", names.Select((n, i) => "[" + n + "]=@p" + i));
            string where = Where(keys, values);
            return Execute(string.Format("update [{0}] set {1}{2}", TableName, sets, where), values);
        }

        public void BeginCommand()
        {
            connection = new SQLiteConnection(ConnectionString(ConnectionKeyExt));
            connection.Open();
            transaction = connection.BeginTransaction();
        }

        public void CommitCommand()
        {
            transaction.Commit();
            EndCommand();
        }

        /// <summary>
        /// Undoes what was written since BeginCommand; with nothing begun it does nothing.
        /// </summary>
        public void RollbackCommand()
        {
            if (transaction == null)
                return;
            transaction.Rollback();
            EndCommand();
        }

        protected DataSet Query(string sql, List<object> values)
        {
            return Run(sql, values, cmd =>
            {
                DataSet ds = new DataSet();
                new SQLiteDataAdapter(cmd).Fill(ds);
                return ds;
            });
        }

        protected int Execute(string sql, List<object> values)
        {
            return Run(sql, values, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>
        /// A where clause of the conditions, their values appended to values. As in SQL, and-ed
        /// conditions bind first and the groups are or-ed; lone conditions on one column become
        /// one "in" list, so that thousands of them stay within SQLite's expression depth.
        /// </summary>
        protected static string Where(IEnumerable<SearchParameter> sps, List<object> values)
        {
            List<List<SearchParameter>> groups = new List<List<SearchParameter>>();
            foreach (SearchParameter sp in sps ?? new SearchParameter[0])
            {
                if (groups.Count == 0 || sp.Logic == LogicChar.Or)
                    groups.Add(new List<SearchParameter>());
                groups[groups.Count - 1].Add(sp);
            }
            List<string> parts = groups.Where(g => g.Count > 1)
                .Select(g => "(" + string.Join(" and ", g.Select(sp => Condition(sp.Name, new[] { sp.Value }, values))) + ")").ToList();
            parts.AddRange(groups.Where(g => g.Count == 1).GroupBy(g => g[0].Name, StringComparer.OrdinalIgnoreCase)
                .Select(c => Condition(c.Key, c.Select(g => g[0].Value), values)));
            return parts.Count == 0 ? "" : " where " + string.Join(" or ", parts);
        }

        private static string Condition(string name, IEnumerable<object> conditionValues, List<object> values)
        {
            List<string> names = new List<string>();
            foreach (object value in conditionValues)
            {
                names.Add("@p" + values.Count);
                values.Add(value);
            }
            return "[" + name + "]" + (names.Count == 1 ? "=" + names[0] : " in(" + string.Join(",", names) + ")");
        }

        private static IEnumerable<string> Held(DataRow row, List<MyColumnInfo> columns)
        {
            return columns.Select(c => c.ColumnName).Where(n => row.Table.Columns.Contains(n));
        }

        private static string ConnectionString(string key)
        {
            return string.IsNullOrEmpty(key) ? DataConn.GetSingle("mdpartslibrary.db", AppDomain.CurrentDomain.BaseDirectory) : key;
        }

        private T Run<T>(string sql, List<object> values, Func<SQLiteCommand, T> work)
        {
            SQLiteConnection con = connection ?? new SQLiteConnection(ConnectionString(ConnectionKeyExt));
            try
            {
                if (connection == null)
                    con.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, con, transaction))
                {
                    for (int i = 0; i < values.Count; i++)
                        cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                    return work(cmd);
                }
            }
            finally
            {
                if (connection == null)
                    con.Dispose();
            }
        }

        private void EndCommand()
        {
            connection.Dispose();
            connection = null;
            transaction = null;
        }
    }
}
