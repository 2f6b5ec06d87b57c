// Stand-in for the maker's shared framework (Galrarix.Data.SQLite): connection strings of local database files.
using System.IO;

namespace Galrarix.Data.SQLite
{
    public static class DataConn
    {
        /// <summary>
        /// The connection string of fileName in folder, with the password that
        /// DataBase.CreateDataBase gives a new database.
        /// </summary>
        public static string GetSingle(string fileName, string folder)
        {
            return "Data Source=" + Path.Combine(folder, fileName) + ";Password=DB_PASSWORD_PLACEHOLDER";
        }
    }
}
