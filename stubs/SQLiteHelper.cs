// Stand-in for the maker's shared framework (Galrarix.Data.SQLite): runs SQL on one connection string.
using System.Data;
using System.Data.SQLite;

namespace Galrarix.Data.SQLite
{
    public static class SQLiteHelper
    {
        /// <summary>
        /// The connection string that Execute and Query open.
        /// </summary>
        public static string ConnectionString { get; set; }

        /// <summary>
        /// Runs a statement and returns the number of rows it changed.
        /// </summary>
        public static int Execute(string sql)
        {
            using (SQLiteConnection con = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, con))
            {
                con.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs a query and returns its result set.
        /// </summary>
        public static DataSet Query(string sql)
        {
            using (SQLiteConnection con = new SQLiteConnection(ConnectionString))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, con))
            {
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds;
            }
        }
    }
}
