/*
 * Declares a progress callback taking a message and a number, plus an enum of the kinds of import.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.Data.SQLite;
using MdImportDB.DAL;
using MdImportDB.BLL;

namespace MdImportDB
{
    public delegate void ImportProecessEventHandle(string message, int process);
    public enum EnumImportType
    {
        Company,
        Product,
        None
    }
}
