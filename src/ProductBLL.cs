/*
 * Static helpers for the product table. Rows are selected by CompID or ProdID, updated, inserted,
 * counted, paged and deleted either by ProdID or by a whole CompID. GetMaxVersion reads
 * max(version) from pkg_info in a database located in the application base directory. Write
 * helpers use the caller's ProductDAL; readers build their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galrarix.Data;
using System.Data;
using MdImportDB.DAL;
using Galrarix.Data.SQLite;
using Galrarix;

namespace MdImportDB.BLL
{
    ///<summary>
    ///产品基本信息表业务逻辑类
    ///</summary>
    public class ProductBLL
    {
        /// <summary>
        /// 根据包材厂家获取产品列表
        /// </summary>
        /// <param name="compId">包材厂家Id</param>
        /// <param name="conKey">数据库连接Key名字</param>
        /// <returns>产品列表</returns>
        public static DataTable GetProductListByCompId(int compId,string conKey="")
        {
            DataTable dt = new DataTable();
            ProductDAL prodDal = new ProductDAL();
            if (conKey != "") prodDal.ConnectionKeyExt = conKey;
            List<SearchParameter> lstSp = new List<SearchParameter>();
            SearchParameter sp = new SearchParameter("CompID", compId);
            lstSp.Add(sp);
            // Rows matching compId come back ordered by RandID, highest first.
            DataSet ds = prodDal.GetList("*", " RandID desc", lstSp);
            if (ds == null) return dt;
            if (ds.Tables.Count == 0) return dt;
            return ds.Tables[0];
        }
        public static bool IsExist(string id, ProductDAL dal)
        {
            List<SearchParameter> lstSp = new List<SearchParameter>();
            SearchParameter sp = new SearchParameter("ProdID", id,OperateChar.Equal);
            lstSp.Add(sp);
            DataSet ds = dal.GetList("*", " RandID desc", lstSp);
            // Returns false when no table or no rows come back for ProdID equal to id.
            if (ds.Tables.Count <= 0) return false;
            if (ds.Tables[0].Rows.Count <= 0) return false;
            return true;
        }

        public static void Update(DataRow dr, ProductDAL dal)
        {
            List<MyColumnInfo> lstColumns = dal.GetCurrentTableColumns();
            dal.Update(dr, lstColumns);
        }

        public static void InsertNewData(DataRow dr, ProductDAL dal)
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
            ProductDAL dal = new ProductDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            dal.ConnectionKeyExt = strConKey;
            // The count follows whatever table name the DAL reports; the first cell is parsed from
            // its text.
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
        public static DataTable GetObjByPage(int page,int pagesize,string strSql,string strConKey)
        {
            string strPageSql = @"{0} order by ProdID limit {1} offset {2}";
            DataTable dt = new DataTable();
            // Paging runs through a ProductProDAL, not a ProductDAL, so it uses that DAL and its
            // key. Results are ordered by ProdID: page 0 with pagesize 30 gives offset 0.
            ProductProDAL dal = new ProductProDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            dal.ConnectionKeyExt = strConKey;
            strPageSql = string.Format(strPageSql, strSql, pagesize, page * pagesize);
            DataSet ds = dal.GetListExecSql(strPageSql);
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            return ds.Tables[0];
        }

        public static DataTable GetAllObj(string strConKey)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            ProductDAL dal = new ProductDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            System.Data.DataSet ds = dal.GetList();
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            return ds.Tables[0];
        }
        public static DataTable GetAllObj(string strSql,string strConKey)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            ProductDAL dal = new ProductDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            System.Data.DataSet ds = dal.GetListExecSql(strSql);
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            return ds.Tables[0];
        }

        public static void Delete(string id,ProductDAL dal)
        {
            SearchParameter sp = new SearchParameter("ProdID", id,OperateChar.Equal);
            dal.Delete(new SearchParameter[] { sp });
        }

        /// <summary>
        /// 从产品表获取对应产品Id的基本信息
        /// </summary>
        /// <param name="prkId">产品Id</param>
        /// <param name="strConKey">数据库连接Key名称</param>
        /// <returns>产品基本信息</returns>
        public static DataTable GetProductInfo(string prkId,string strConKey) 
        {
            DataTable dt = new DataTable();
            ProductDAL prodDal = new ProductDAL();
            if (strConKey != "") prodDal.ConnectionKeyExt = strConKey;
            List<SearchParameter> lstSp = new List<SearchParameter>();
            // Selects rows whose ProdID matches prkId, newest RandID first.
            SearchParameter sp = new SearchParameter("ProdID",prkId);
            lstSp.Add(sp);
            DataSet ds = prodDal.GetList("*", " RandID desc", lstSp);
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            return ds.Tables[0];
        }

        /// <summary>
        /// With an int argument this overload is chosen over Delete(string), and every row with
        /// that CompID is removed.
        /// </summary>
        public static void Delete(int compId, ProductDAL dal)
        {
            List<SearchParameter> lstSP = new List<SearchParameter>();
            SearchParameter sp = new SearchParameter("CompID", compId);
            lstSP.Add(sp);
            dal.Delete(lstSP);
        }

        /// <summary>
        /// 获取最大的版本
        /// </summary>
        public static int GetMaxVersion()
        {
            // ConnectionString is static, so the value set here stays in place after the method
            // returns.
            SQLiteHelper.ConnectionString = DataConn.GetSingle("mdpartslibrary.db", AppDomain.CurrentDomain.BaseDirectory);
            DataSet ds = SQLiteHelper.Query("select max(version) from pkg_info");
            // The value 1 comes back only when the query yields no table; otherwise the first cell
            // is converted with a second argument of 0.
            if (ds == null || ds.Tables.Count == 0) return 1;
            return MdConvert.ToInt32(ds.Tables[0].Rows[0][0], 0);
        }
        /// <summary>
        /// Format template: {0} is a column, {1} a length and {2} a path. For each Prodname it
        /// keeps the row with the largest prodid whose column starts with "{2}_" over {1}
        /// characters or matches '{2}'. Example: CPath, 4 and 1_2 give substr(CPath,1,4) in
        /// ('1_2_') or CPath like '1_2'.
        /// </summary>
        private static string strSql = @"select * from pkg_info where prodid in(select max(prodid) from pkg_info where substr({0},1,{1}) in ('{2}_') or {0} like '{2}' group by Prodname order by randid desc)";
    }
}
