/*
 * Checks that DataBase.CreateDataBase makes an encrypted database holding the expected tables and
 * view.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Text;
using Xunit;

namespace MdImportDB.Tests
{
    public class DataBaseTests
    {
        [Fact]
        public void CreateDataBaseMakesAnEncryptedDatabaseWithTheSchema()
        {
            string con = Db.Create();
            string path = new SQLiteConnectionStringBuilder(con).DataSource;

            // An encrypted file does not start with the plain SQLite header.
            Assert.NotEqual("SQLite format 3", Encoding.ASCII.GetString(File.ReadAllBytes(path), 0, 15));
            // Eighteen tables, not counting sqlite_sequence.
            Assert.Equal(18L, Db.Count(con, "sqlite_master", "type='table' and name<>'sqlite_sequence'"));
            Assert.Equal(1L, Db.Count(con, "sqlite_master", "type='view' and name='viewCompanyClass'"));
            // Without the password, the schema can't be read.
            Assert.ThrowsAny<Exception>(() => Db.Scalar("Data Source=" + path, "select count(1) from CO_INFO"));
        }
    }
}
