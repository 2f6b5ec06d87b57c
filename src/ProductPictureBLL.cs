/*
 * Static helpers for product picture rows held through ProductPictureDAL. Existence checks,
 * inserts, updates and deletes run on a DAL the caller passes in, so that DAL's connection decides
 * where they act. Listing, counting and paging create a new DAL on each call, set its connection
 * key and run one query. They return the first result table, or the count, with an empty DataTable
 * or zero when nothing comes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MdImportDB.DAL;
using System.Data;
using Galrarix.Data;


namespace MdImportDB.BLL
{
    public class ProductPictureBLL
    {
        /// <summary>
        /// 判断指定id是否存在
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dal"></param>
        /// <returns></returns>
        public static bool IsExist(int id, ProductPictureDAL dal)
        {
            // Passes straight through to the DAL, so the answer comes from whichever connection
            // that DAL was given.
            return dal.IsExist(id);
        }

        /// <summary>
        /// 按传入的dr 更新商品图片
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="dal"></param>
        public static void Update(DataRow dr, ProductPictureDAL dal)
        {
            // The row is handed over together with the table's current column list, which is
            // fetched afresh on each call.
            List<MyColumnInfo> allCols = dal.GetCurrentTableColumns();

            dal.Update(dr, allCols);

        }

        /// <summary>
        /// 按传入的dr 新增商品图片
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="dal"></param>
        public static void InsertNewData(DataRow dr, ProductPictureDAL dal)
        {
            List<MyColumnInfo> allCols = dal.GetCurrentTableColumns();

            dal.InsertNew(dr, allCols);

        }


        /// <summary>
        /// 获取所有的产品数据列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllObj(string strConKey)
        {
            // Fallback when the query returns no DataSet or no tables.
            DataTable dt = new DataTable();

            ProductPictureDAL dalPK = new ProductPictureDAL();
            if (strConKey != "")
                dalPK.ConnectionKeyExt = strConKey;
            dalPK.ConnectionKeyExt = strConKey;
            DataSet ds = dalPK.GetList(null);
            if (ds == null) return dt;
            if (!(ds.Tables.Count > 0)) return dt;
            return ds.Tables[0];
        }


        /// <summary>
        /// 获取所有的产品数据数量
        /// </summary>
        /// <returns></returns>
        public static int GetAllCount(string strConKey)
        {

            ProductPictureDAL dalPK = new ProductPictureDAL();
            if (strConKey != "")
                dalPK.ConnectionKeyExt = strConKey;
            dalPK.ConnectionKeyExt = strConKey;
            // Counts rows in the DAL's own table and reads the result back from the first cell.
            string strSql = string.Format("select count(1) from {0}", dalPK.TableName);
            DataSet ds = dalPK.GetListExecSql(strSql);
            // No DataSet, or one without tables, counts as zero.
            if (ds == null || ds.Tables.Count == 0) return 0;
            return Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
        
        }

        /// <summary>
        /// 分页获取产品数据列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetObjByPage(int page, int pagesize, string strSql, string strConKey)
        {
            string strTmpSql = "{0} order by ID limit {1} offset {2}";
            DataTable dt = new DataTable();

            ProductPictureDAL dalPK = new ProductPictureDAL();
            if (strConKey != "")
                dalPK.ConnectionKeyExt = strConKey;
            dalPK.ConnectionKeyExt = strConKey;
            // Example: page 0 with pagesize 20 gives limit 20 offset 0, and page 3 gives offset
            // 60, so pages start at zero and rows follow ID order.
            strTmpSql = string.Format(strTmpSql, strSql, pagesize, page * pagesize);
            DataSet ds = dalPK.GetListExecSql(strTmpSql);
            if (ds == null) return dt;
            if (!(ds.Tables.Count > 0)) return dt;
            return ds.Tables[0];
        }

        /// <summary>
        /// 获取所有的产品数据列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllObj(string strSql, string strConKey)
        {
            DataTable dt = new DataTable();

            ProductPictureDAL dalPK = new ProductPictureDAL();
            if (strConKey != "")
                dalPK.ConnectionKeyExt = strConKey;
            dalPK.ConnectionKeyExt = strConKey;
            // The SQL text is run unchanged; this overload adds no paging.
            DataSet ds = dalPK.GetListExecSql(strSql);
            if (ds == null) return dt;
            if (!(ds.Tables.Count > 0)) return dt;
            return ds.Tables[0];
        }


        /// <summary>
        /// 删除指定的数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dal"></param>
        public static void Delete(int id, ProductPictureDAL dal)
        {
            // Removal by id uses the DAL passed in, so it runs on that DAL's connection.
            dal.Delete(id);
        }
    }
}
