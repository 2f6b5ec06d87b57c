/*
 * Static helpers that read and write the rows held through ProdYBDAL. Each query method builds its
 * own DAL, may point it at the given connection key, runs one query and hands back the first
 * result table, or an empty DataTable when there is none. Update, insert and the existence check
 * instead use a DAL from the caller, so the caller picks the connection. Writes pass the row along
 * with the table's current column list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MdImportDB.DAL;
using System.Data;
using Galrarix.Data;


namespace MdImportDB.BLL
{
    /// <summary>
    /// Static helpers over ProdYBDAL.
    /// </summary>
    public class ProdYBBLL
    {

        /// <summary>
        /// 获取所有的行业数据列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllIndustrys(string strConKey)
        {
            // Returned untouched when the query gives no DataSet, or a DataSet with no tables, so
            // callers get an empty table rather than null.
            DataTable dt = new DataTable();

            ProdYBDAL dal = new ProdYBDAL();
            // An empty key leaves the DAL on whatever connection it starts with.
            if (strConKey != "")
                dal.ConnectionKeyExt = strConKey;
            DataSet ds = dal.GetList(null);
            if (ds == null) return dt;
            if (!(ds.Tables.Count > 0)) return dt;
            return ds.Tables[0];
        }

        /// <summary>
        /// 获取所有的数据数量
        /// </summary>
        /// <returns></returns>
        public static int GetAllCount(string strConKey)
        {

            ProdYBDAL dal = new ProdYBDAL();
            if (strConKey != "")
                dal.ConnectionKeyExt = strConKey;
            dal.ConnectionKeyExt = strConKey;
            // The table name comes from the DAL, so the count is taken from the same table this
            // class reads.
            string strSql = string.Format("select count(1) from {0}", dal.TableName);
            DataSet ds = dal.GetListExecSql(strSql);
            if (ds == null || ds.Tables.Count == 0) return 0;
            // The count is the first cell of the first row, read as text and parsed back to an
            // int.
            return Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
        
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetObjByPage(int page, int pagesize, string strSql, string strConKey)
        {
            // Slot 0 takes the caller's select, so that select must not already carry its own
            // order by or limit clause.
            string strTmpSql = "{0} order by ID limit {1} offset {2}";
            DataTable dt = new DataTable();

            ProdYBDAL dal = new ProdYBDAL();
            if (strConKey != "")
                dal.ConnectionKeyExt = strConKey;
            dal.ConnectionKeyExt = strConKey;
            // page counts from zero: page 2 with pagesize 50 gives limit 50 offset 100, which is
            // rows 101 to 150 in ID order.
            strTmpSql = string.Format(strTmpSql, strSql, pagesize, page * pagesize);
            DataSet ds = dal.GetListExecSql(strTmpSql);
            if (ds == null) return dt;
            if (!(ds.Tables.Count > 0)) return dt;
            return ds.Tables[0];
        }

        /// <summary>
        /// 获取所有的行业数据列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllIndustrys(string  strSql, string strConKey)
        {
            DataTable dt = new DataTable();

            ProdYBDAL dal = new ProdYBDAL();
            if (strConKey != "")
                dal.ConnectionKeyExt = strConKey;
            // The caller's SQL is run as given, with no paging or ordering added.
            DataSet ds = dal.GetListExecSql(strSql);
            if (ds == null) return dt;
            if (!(ds.Tables.Count > 0)) return dt;
            return ds.Tables[0];
        }

        /// <summary>
        /// 判断指定id是否存在
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dal"></param>
        /// <returns></returns>
        public static bool IsExist(int id, ProdYBDAL dal)
        {
            return dal.IsExist(id);
        }

        /// <summary>
        /// 按传入的dr 更新行业
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="dal"></param>
        public static void Update(DataRow dr, ProdYBDAL dal)
        {


            // The column list is fetched on every call, so each row update reads it afresh from
            // the DAL.
            List<MyColumnInfo> allCols = dal.GetCurrentTableColumns();


            dal.Update(dr, allCols);

        }

        /// <summary>
        /// 按传入的dr 新增行业
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="dal"></param>
        public static void InsertNewData(DataRow dr, ProdYBDAL dal)
        {
            List<MyColumnInfo> allCols = dal.GetCurrentTableColumns();

            dal.InsertNew(dr, allCols);

        }

    }

}
