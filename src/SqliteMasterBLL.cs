/*
 * Reports whether sqlite_master for the database under strConKey lists an entry of type 'table'
 * with the given name. The query filters on type and name and returns only the type column.
 */
using System.Collections.Generic;
using MdImportDB.DAL;

namespace MdImportDB.BLL
{
    public class SqliteMasterBLL
    {
        public static bool IsExists(string tableName, string strConKey)
        {
            //query sqlite_master  where type='table' and name='{0}'
            List<Galrarix.Data.SearchParameter> lstSP = new List<Galrarix.Data.SearchParameter>();
            Galrarix.Data.SearchParameter sp= new Galrarix.Data.SearchParameter("type", "table", Galrarix.Data.OperateChar.Equal);
            lstSP.Add(sp);
            Galrarix.Data.SearchParameter sp1 = new Galrarix.Data.SearchParameter("name", tableName,Galrarix.Data.OperateChar.Equal);
            lstSP.Add(sp1);
            SqliteMasterDAL dal = new SqliteMasterDAL();
            dal.ConnectionKeyExt = strConKey;
            // Only the type column is selected, since the row count alone decides the result.
            System.Data.DataSet ds= dal.GetList("type",lstSP);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
                return true;
            return false;
        }
    }
}
