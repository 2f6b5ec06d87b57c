/*
 * Reads the system table under the given connection key and reports the newer package layout only
 * when the entries pkg_info_spec, pkg_info_constraint and PKG_PRO_EXPLAIN are all found.
 */
using System.Linq;
using MdImportDB.DAL;
using System.Data;
using Galrarix.Data;

namespace MdImportDB.BLL
{
    public class SystemTableBLL
    {
        /// <summary>
        /// 是否是新的包
        /// </summary>
        /// <param name="strConKey"></param>
        /// <returns></returns>
        public static bool IsNewPack(string strConKey)
        {
           SystemTableDAL sdal = new SystemTableDAL();
            sdal.ConnectionKeyExt = strConKey;
            DataSet ds = sdal.GetList(null);
            DataTable dt = ds.Tables[0];
            DataRow[] drnewSpecs = dt.Select("name ='pkg_info_spec' or name='pkg_info_constraint' or name ='PKG_PRO_EXPLAIN'");
            // Any match count other than exactly three gives false.
            if (drnewSpecs != null && drnewSpecs.Length == 3)
                return true;

            return false;


        }

    }
}
