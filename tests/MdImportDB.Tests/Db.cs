using System;
using System.Data.SQLite;
using System.IO;
using MdImportDB.BLL;
using Xunit;

// DataBase.CreateDataBase and ProductBLL.GetMaxVersion share SQLiteHelper's static connection string.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MdImportDB.Tests
{
    /// <summary>
    /// Databases for the tests, made by DataBase.CreateDataBase, and plain SQL on them.
    /// </summary>
    static class Db
    {
        public static string Create(string path = null)
        {
            path = path ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            string con = "Data Source=" + path + ";Password=DB_PASSWORD_PLACEHOLDER";
            File.Delete(path);
            DataBase.CreateDataBase(path, con);
            return con;
        }

        public static object Scalar(string con, string sql, params object[] values)
        {
            using (SQLiteConnection c = new SQLiteConnection(con))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, c))
            {
                c.Open();
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Builds the table anew from its rows, without its constraints.
        /// </summary>
        public static void Loosen(string con, string table)
        {
            Scalar(con, "create table t as select * from " + table + "; drop table " + table + "; alter table t rename to " + table);
        }

        public static long Count(string con, string table, string where = "1=1")
        {
            return (long)Scalar(con, "select count(1) from " + table + " where " + where);
        }
    }
}
