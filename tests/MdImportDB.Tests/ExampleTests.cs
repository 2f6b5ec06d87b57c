/*
 * Runs the example program end to end, on a seeded source and a target file that does not exist
 * yet, and reads its console output.
 */
using System;
using System.IO;
using Xunit;

namespace MdImportDB.Tests
{
    public class ExampleTests
    {
        [Fact]
        public void ExampleCreatesTheTargetAndCopiesThePackage()
        {
            string source = Db.Create();
            // There is one row per table, all tied to company 4 and category path 01, so each
            // import below has a row to copy.
            Db.Scalar(source, "insert into CO_INFO(Id,CompName) values(4,'four')");
            Db.Scalar(source, "insert into PKG_CLASS(Id,CPath,ProdCount) values(1,'01',1)");
            Db.Scalar(source, "insert into PKG_INFO(ProdID,CompID,CPath) values('P1',4,'01')");
            Db.Scalar(source, "insert into PKG_INFO_PICTURE(Id,ProdID) values(1,'P1')");
            string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            StringWriter output = new StringWriter();
            // Captures the table counts that Main prints.
            Console.SetOut(output);

            Assert.Equal(0, ImportExample.Program.Main(new[] { source, target, "4" }));

            Assert.Contains("CO_INFO: 1", output.ToString());
            Assert.Contains("PKG_CLASS: 1", output.ToString());
            Assert.Contains("PKG_INFO: 1", output.ToString());
            Assert.Contains("PKG_INFO_PICTURE: 1", output.ToString());
        }
    }
}
