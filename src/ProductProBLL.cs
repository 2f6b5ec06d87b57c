/*
 * Static helpers for product attribute rows held through ProductProDAL. Lookup, insert, update and
 * delete act through a DAL the caller supplies, so several calls can share one connection. The
 * query methods create their own DAL, set its connection key and return the first result table, or
 * an empty one. Deletion can target a single id or every row tied to one product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MdImportDB.DAL;
using System.Data;
using Galrarix.Data;


namespace MdImportDB.BLL
{
    public class ProductProBLL
    {
        /// <summary>
        /// 判断指定id是否存在
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dal"></param>
        /// <returns></returns>
        public static bool IsExist(int id, ProductProDAL dal)
        {
            // True or false comes straight from the DAL's own id check.
            return dal.IsExist(id);
        }

        /// <summary>
        /// 按传入的dr 更新商品属性
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="dal"></param>
        public static void Update(DataRow dr, ProductProDAL dal)
        {
            // Columns are re-read on each call before the row is written.
            List<MyColumnInfo> allCols = dal.GetCurrentTableColumns();

            dal.Update(dr, allCols);

        }

        /// <summary>
        /// 按传入的dr 新增商品属性
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="dal"></param>
        public static void InsertNewData(DataRow dr, ProductProDAL dal)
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
            // Returned when there is no DataSet or it holds no tables.
            DataTable dt = new DataTable();

            ProductProDAL dalPK = new ProductProDAL();
            if(strConKey !="")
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

            ProductProDAL dalPK = new ProductProDAL();
            if (strConKey != "")
                dalPK.ConnectionKeyExt = strConKey;
            dalPK.ConnectionKeyExt = strConKey;
            // Row count of the DAL's table; an absent result, or one with no tables, yields 0.
            string strSql = string.Format("select count(1) from {0}", dalPK.TableName);
            DataSet ds = dalPK.GetListExecSql(strSql);
            if (ds == null || ds.Tables.Count == 0) return 0;
            // Cell [0][0] carries the count and is parsed from its string form.
            return Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
        
        }

        /// <summary>
        /// 分页获取产品数据列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetObjByPage(int page, int pagesize, string strSql, string strConKey)
        {
            // Rows are sorted by ID before limit and offset apply, so pages follow ID order.
            string strTmpSql = "{0} order by ID limit {1} offset {2}";
            DataTable dt = new DataTable();

            ProductProDAL dalPK = new ProductProDAL();
            if (strConKey != "")
                dalPK.ConnectionKeyExt = strConKey;
            dalPK.ConnectionKeyExt = strConKey;
            // With page 1 and pagesize 25 the query ends in limit 25 offset 25, the second page,
            // since page counts from zero.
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

            ProductProDAL dalPK = new ProductProDAL();
            if (strConKey != "")
                dalPK.ConnectionKeyExt = strConKey;
            dalPK.ConnectionKeyExt = strConKey;
            // Runs the caller's SQL as is, without paging.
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
        public static void Delete(int id,ProductProDAL dal)
        {
            // Deletes by id on the connection of the DAL passed in.
            dal.Delete(id);
        }

        /// <summary>
        /// 删除指定产品的数据
        /// </summary>
        /// <param name="strPkgId"></param>
        /// <param name="dal"></param>
        public static void DeleteByProductId(string strPkgId, ProductProDAL dal)
        {
            // One equality condition on ProdID, so every attribute row whose ProdID equals the
            // given string is removed, not just one.
            List<SearchParameter> sps = new List<SearchParameter>();
            SearchParameter sp = new SearchParameter("ProdID", strPkgId, OperateChar.EQ);
            sps.Add(sp);
            dal.Delete(sps);
        }

    }

}
