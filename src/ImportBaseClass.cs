/*
 * Base importer class whose ConnectKey selects the source connection.
 */
namespace MdImportDB.BLL
{
    public class ImportBaseClass
    {

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public string ConnectKey { get; set; }
    
    }
}
