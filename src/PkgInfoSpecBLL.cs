/*
 * Static helpers for the packaging-spec table keyed by ID. They check existence, update or insert
 * a row using the table's current columns, count rows, page through a caller's select, read whole
 * tables and delete by ID. Methods that take a PkgInfoSpecDAL run on that DAL's connection.
 * Methods that take a key string create a DAL bound to that key.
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
    /// 包装技术说明操作
    /// </summary>
    public class PkgInfoSpecBLL
    {
        /// <summary>
        /// Checks for ID equal to id; a null set, no table or no rows all mean false.
        /// </summary>
        public static bool IsExist(string id, PkgInfoSpecDAL dal)
        {
            List<SearchParameter> lstSp = new List<SearchParameter>();
            SearchParameter sp = new SearchParameter("ID", id,OperateChar.Equal);
            lstSp.Add(sp);
            DataSet ds = dal.GetList("*", " ID desc", lstSp);
            if (ds == null) return false;
            if (ds.Tables.Count <= 0) return false;
            if (ds.Tables[0].Rows.Count <= 0) return false;
            return true;
        }

        /// <summary>
        /// Performs the same check on a new DAL for strConnectKey.
        /// </summary>
        public static bool IsExist(string id,string strConnectKey)
        {
            PkgInfoSpecDAL dal = new PkgInfoSpecDAL();
            if (strConnectKey != "") dal.ConnectionKeyExt = strConnectKey;
            List<SearchParameter> lstSp = new List<SearchParameter>();
            SearchParameter sp = new SearchParameter("ID", id, OperateChar.Equal);
            lstSp.Add(sp);
            DataSet ds = dal.GetList("*", " ID desc", lstSp);
            if (ds == null) return false;
            if (ds.Tables.Count <= 0) return false;
            if (ds.Tables[0].Rows.Count <= 0) return false;
            return true;
        }

        public static void Update(DataRow dr,PkgInfoSpecDAL dal)
        {
            // Columns are re-read on each call, so the update follows the table as it is now.
            List<MyColumnInfo> lstColumns = dal.GetCurrentTableColumns();
            dal.Update(dr, lstColumns);
        }

        public static void InsertNewData(DataRow dr, PkgInfoSpecDAL dal)
        {
            // Inserts through the column list taken from the target table, so that list decides
            // which columns are written.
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
            PkgInfoSpecDAL dal = new PkgInfoSpecDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            dal.ConnectionKeyExt = strConKey;
            string strSql = string.Format("select count(1) from {0}", dal.TableName);
            DataSet ds = dal.GetListExecSql(strSql);
            // A result with no tables counts as 0; the count sits in the first cell and is parsed
            // from its text.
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
            // Zero-based paging: page 1 with pagesize 50 gives limit 50 offset 50. Rows are
            // ordered by ID, so strSql must not already end in an order or limit clause.
            string strPageSql = @"{0} order by ID limit {1} offset {2}";
            DataTable dt = new DataTable();
            PkgInfoSpecDAL dal = new PkgInfoSpecDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            dal.ConnectionKeyExt = strConKey;
            strPageSql = string.Format(strPageSql, strSql, pagesize, page * pagesize);
            DataSet ds = dal.GetListExecSql(strPageSql);
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            return ds.Tables[0];
        }

        /// <summary>
        /// Reads the whole table through the DAL's GetList and returns its first table, or an empty
        /// table.
        /// </summary>
        public static DataTable GetAllObj(string strConKey)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            PkgInfoSpecDAL dal = new PkgInfoSpecDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            dal.ConnectionKeyExt = strConKey;
            System.Data.DataSet ds = dal.GetList();
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            return ds.Tables[0];
        }
        public static DataTable GetAllObj(string strSql,string strConKey)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            PkgInfoSpecDAL dal = new PkgInfoSpecDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            dal.ConnectionKeyExt = strConKey;
            System.Data.DataSet ds = dal.GetListExecSql(strSql);
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            return ds.Tables[0];
        }

        public static void Delete(string id, PkgInfoSpecDAL dal)
        {
            // Matches on ID equality, so every row with that ID is removed.
            SearchParameter sp = new SearchParameter("ID", id, OperateChar.Equal);
            dal.Delete(new SearchParameter[] { sp });
        }

    }
}
