/*
 * Copies one company's data from a source database into a target database file, then prints the
 * row count of each target table. Main builds the target connection string from the file path and
 * creates the database when the file is missing. It then runs the company, package-category and
 * ImportComm imports one after another on that string, each reading from the source connection
 * string given on the command line.
 */
using System;
using System.Data;
using System.IO;
using MdImportDB;
using MdImportDB.BLL;
using MdImportDB.DAL;
using Galrarix.Data;

namespace ImportExample
{
    /// <summary>
    /// Copies a package into a target database: ImportExample "source connection string" target.db [compId]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Fewer than two arguments print the usage and exit with 1; a third argument that is
            // not an integer makes int.Parse throw.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: ImportExample \"<source connection string>\" <target.db> [compId]");
                return 1;
            }
            string source = args[0];
            int compId = args.Length > 2 ? int.Parse(args[2]) : 0;
            string target = "Data Source=" + args[1] + ";Password=DB_PASSWORD_PLACEHOLDER";
            // The database and its schema are created only when the file is missing; an existing
            // file is imported into as it stands.
            if (!File.Exists(args[1]))
                DataBase.CreateDataBase(args[1], target);

            // Each import that takes this callback reports progress through it, printing the
            // message and the count on one console line.
            ImportProecessEventHandle process = (message, count) => Console.WriteLine(message + " " + count);
            new ImportCoInfo { ConnectKey = source }.ImportCoInfoData(compId, target);
            new ImportPkgClass { ConnectKey = source }.ImportPkgCls(compId, ProductBLL.GetProductListByCompId(compId, source), target);
            ImportComm comm = new ImportComm { ConnectKey = source };
            comm.ImportPkgClassExt(target);
            comm.ImportPkgInfo(compId, target, -1, process, 0, 100);
            comm.ImportProductPro(target, process, 0, 100);
            comm.ImportProductStu(target, process, 0, 100);
            comm.ImportPkgInfoSpec(target, process, 0, 100);
            comm.ImportPkgInfoConstraint(target, process, 0, 100);
            comm.ImportPkgProExplain(target, process, 0, 100);
            comm.ImportPkgInfoPicture(target, process, 0, 100);
            comm.ImportPkgInfoYBPicture(target, process, 0, 100);
            comm.ImportPkgCompress(target, process, 0, 100);

            SystemTableDAL tables = new SystemTableDAL();
            tables.ConnectionKeyExt = target;
            // Lists the target's tables from sqlite_master and prints "name: count" for each, the
            // format that ExampleTests checks for.
            foreach (DataRow row in tables.GetList("name", new[] { new SearchParameter("type", "table") }).Tables[0].Rows)
                Console.WriteLine(row["name"] + ": " + tables.GetListExecSql("select count(1) from [" + row["name"] + "]").Tables[0].Rows[0][0]);
            return 0;
        }
    }
}
