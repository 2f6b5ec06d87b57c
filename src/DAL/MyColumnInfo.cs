namespace MdImportDB.DAL
{
    /// <summary>
    /// One column of a table, as the database reports it.
    /// </summary>
    public class MyColumnInfo
    {
        public string ColumnName { get; set; }
    }
}
