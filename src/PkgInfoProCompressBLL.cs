/*
 * Static helpers for the pkg_info_pro_compress table: a guarded query, an existence check by int
 * id, update and insert with the current column list, a total count and SQL paging. Write helpers
 * use the caller's DAL; read helpers create their own from a connection key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galrarix.Data;
using System.Data;
using MdImportDB.DAL;

namespace MdImportDB.BLL
{
    /// <summary>
    /// 配置单压缩包业务逻辑类
    /// </summary>
    public class PkgInfoProCompressBLL
    {
        /// <summary>
        ///获取所有的机种
        /// </summary>
        public static DataTable GetAllIndustrys(string strSql, string strConKey)
        {
            // Returns null rather than an empty table when sqlite_master for that key lists no
            // such table, so callers have to test for null before reading rows.
            if (!SqliteMasterBLL.IsExists("pkg_info_pro_compress", strConKey)) return null;
            System.Data.DataTable dt = new System.Data.DataTable();
            PkgInfoProCompressDAL dal = new PkgInfoProCompressDAL();
            // An empty key leaves the DAL's default connection in place.
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            DataSet ds = dal.GetListExecSql(strSql);
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            return ds.Tables[0];
        }
        public static bool IsExist(int id, PkgInfoProCompressDAL dal)
        {
            return dal.IsExist(id);
        }

        public static void Update(DataRow dr, PkgInfoProCompressDAL dal)
        {
            List<MyColumnInfo> lstColumns = dal.GetCurrentTableColumns();
            dal.Update(dr, lstColumns);
        }

        public static void InsertNewData(DataRow dr, PkgInfoProCompressDAL dal)
        {
            List<MyColumnInfo> lstColumns = dal.GetCurrentTableColumns();
            dal.InsertNew(dr, lstColumns);
        }
        /// <summary>
        /// 获取数据库中配置信息的总记录数
        /// </summary>
        /// <param name="strConKey">数据库链接keyName</param>
        /// <returns>获取数据库中配置信息的总记录数</returns>
        public static int GetAllCount(string strConKey)
        {
            PkgInfoProCompressDAL dal = new PkgInfoProCompressDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            dal.ConnectionKeyExt = strConKey;
            // The table name comes from the DAL, so the count always targets this DAL's table.
            string strSql = string.Format("select count(1) from {0}", dal.TableName);
            DataSet ds = dal.GetListExecSql(strSql);
            if (ds == null || ds.Tables.Count == 0) return 0;
            return int.Parse(ds.Tables[0].Rows[0][0].ToString());
        }

        /// <summary>
        /// 按页获取数据
        /// </summary>
        /// <param name="page">页码</param>
        /// <param name="pagesize">一页的大小</param>
        /// <param name="strConKey">数据库链接keyName</param>
        /// <returns>数据结果集Table</returns>
        public static DataTable GetObjByPage(int page, int pagesize, string strSql, string strConKey)
        {
            // Example: page 3 with pagesize 10 gives "… order by ID limit 10 offset 30", which is
            // rows 31 to 40 in ID order.
            string strPageSql = @"{0} order by ID limit {1} offset {2}";
            DataTable dt = new DataTable();
            PkgInfoProCompressDAL dal = new PkgInfoProCompressDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            dal.ConnectionKeyExt = strConKey;
            strPageSql = string.Format(strPageSql, strSql, pagesize, page * pagesize);
            DataSet ds = dal.GetListExecSql(strPageSql);
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            return ds.Tables[0];
        }
    }
}
