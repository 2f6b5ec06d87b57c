/*
 * Static helpers for product SKU rows held through ProductSkuDAL. A SKU row is matched by the pair
 * of SkuID and ProdID, so the existence check and the single delete test both columns, while
 * deleting by product alone removes all its SKUs. Query methods build their own DAL, may set its
 * connection key and return the first result table, or an empty one. Writes and checks use a DAL
 * the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MdImportDB.DAL;
using System.Data;
using Galrarix.Data;


namespace MdImportDB.BLL
{
    public class ProductStuBLL
    {
        /// <summary>
        /// 判断指定id是否存在
        /// </summary>
        /// <param name="id"></param>
        /// <param name="strProdId"></param>
        /// <param name="dal"></param>
        /// <returns></returns>
        public static bool IsExist(string id,string strProdId, ProductSkuDAL dal)
        {
            // Both SkuID and ProdID must match, so the same SkuID under another product is not
            // counted.
            List<SearchParameter> sps = new List<SearchParameter>();
            SearchParameter sp = new SearchParameter("SkuID", id, OperateChar.EQ);
            SearchParameter spProdId = new SearchParameter("ProdID", strProdId, OperateChar.EQ);
            sps.Add(sp);
            sps.Add(spProdId);

            // All columns are fetched and sorted by SkuID descending; only whether any row came
            // back is used.
            DataSet ds = dal.GetList("*", " SkuID desc", sps);
            if (ds == null) return false;
            if (!(ds.Tables.Count > 0)) return false;
            // A missing DataSet, no tables or zero rows all mean the SKU is absent.
            if (!(ds.Tables[0].Rows.Count > 0)) return false;
            return true;
        }

        /// <summary>
        /// 按传入的dr 更新商品SKU
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="dal"></param>
        public static void Update(DataRow dr, ProductSkuDAL dal)
        {
            // The column list is read fresh before the row update.
            List<MyColumnInfo> allCols = dal.GetCurrentTableColumns();

            dal.Update(dr, allCols);

        }

        /// <summary>
        /// 按传入的dr 新增商品SKU
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="dal"></param>
        public static void InsertNewData(DataRow dr, ProductSkuDAL dal)
        {
            // Inserts use the same freshly read column list as updates.
            List<MyColumnInfo> allCols = dal.GetCurrentTableColumns();

            dal.InsertNew(dr, allCols);

        }


        /// <summary>
        /// 获取所有的产品数据数量
        /// </summary>
        /// <returns></returns>
        public static int GetAllCount(string strConKey)
        {

            ProductSkuDAL dalPK = new ProductSkuDAL();
            if (strConKey != "")
                dalPK.ConnectionKeyExt = strConKey;
            dalPK.ConnectionKeyExt = strConKey;
            // Counts every row of the SKU table and returns 0 when no table comes back.
            string strSql = string.Format("select count(1) from {0}", dalPK.TableName);
            DataSet ds = dalPK.GetListExecSql(strSql);
            if (ds == null || ds.Tables.Count == 0) return 0;
            return Int32.Parse(ds.Tables[0].Rows[0][0].ToString());

        }

        /// <summary>
        /// 分页获取产品数据列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetObjByPage(int page, int pagesize, string strSql, string strConKey)
        {
            // Unlike the other paging helpers, SKU pages are ordered by CreateDate rather than ID.
            string strTmpSql = "{0} order by CreateDate limit {1} offset {2}";
            DataTable dt = new DataTable();

            ProductSkuDAL dalPK = new ProductSkuDAL();
            if (strConKey != "")
                dalPK.ConnectionKeyExt = strConKey;
            dalPK.ConnectionKeyExt = strConKey;
            // page 4 with pagesize 10 yields limit 10 offset 40, the fifth page counting from
            // zero.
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
        public static DataTable GetAllObj(string strConKey)
        {
            DataTable dt = new DataTable();

            ProductSkuDAL dalPK = new ProductSkuDAL();
            // Only a non-empty key is applied; an empty one leaves the DAL on its starting
            // connection.
            if (strConKey != "")
                dalPK.ConnectionKeyExt = strConKey;
            DataSet ds = dalPK.GetList(null);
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

            ProductSkuDAL dalPK = new ProductSkuDAL();
            if (strConKey != "")
                dalPK.ConnectionKeyExt = strConKey;
            // The given SQL is run without added ordering or paging.
            DataSet ds = dalPK.GetListExecSql(strSql);
            if (ds == null) return dt;
            if (!(ds.Tables.Count > 0)) return dt;
            return ds.Tables[0];
        }

        /// <summary>
        /// 删除指定的数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="strProdId"></param>
        /// <param name="dal"></param>
        public static void Delete(string id, string strProdId, ProductSkuDAL dal)
        {
            // Both conditions go into one list, so only the row with this SkuID and ProdID goes.
            SearchParameter sp = new SearchParameter("SkuID", id, OperateChar.EQ);
            SearchParameter spProdId = new SearchParameter("ProdID", strProdId, OperateChar.EQ);
            dal.Delete(new[] { sp, spProdId });
        }

        /// <summary>
        /// 删除指定产品的所有数据
        /// </summary>
        /// <param name="pkgId"></param>
        /// <param name="dal"></param>
        public static void DeleteAllByPkgId(string pkgId, ProductSkuDAL dal)
        {
            List<SearchParameter> sps = new List<SearchParameter>();
            // Matches on ProdID only, so every SKU of that product is deleted in one call.
            SearchParameter sp = new SearchParameter("ProdID", pkgId, OperateChar.EQ);
            sps.Add(sp);
            dal.Delete(sps);
        }
    }
}
