/*
 * Static helpers around PkgInfoProCompressDAL: one reads every row from a chosen connection, and
 * the others pass an existence check, an update or an insert, with a caller-supplied column list,
 * to a DAL the caller has already set up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MdImportDB.DAL;
using Galrarix.Data;

namespace MdImportDB.BLL
{
    public class ImportCompress
    {
        #region BLL逻辑
        /// <summary>
        /// 取得所有的记录
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllIndustrys(string strConKey)
        {
            DataTable dt = new DataTable();
            MdImportDB.DAL.PkgInfoProCompressDAL dal = new PkgInfoProCompressDAL();
            // An empty key keeps the DAL's default connection; a null key is assigned as is.
            if (strConKey != "")
                dal.ConnectionKeyExt = strConKey;
            DataSet ds = dal.GetList(null, new SearchParameter[0]);
            // A null result or a result with no tables yields the empty table, so callers never
            // receive null.
            if (ds == null)
                return dt;
            if (ds.Tables.Count <= 0)
                return dt;

            return ds.Tables[0];
        }

        public static bool IsExist(int id, MdImportDB.DAL.PkgInfoProCompressDAL dal)
        {
            return dal.IsExist(id);
        }

        public static void Update(DataRow dr, List<MyColumnInfo> lstColumns, MdImportDB.DAL.PkgInfoProCompressDAL dal)
        {
            dal.Update(dr, lstColumns);
        }

        public static void InsertNewData(DataRow dr, List<MyColumnInfo> lstColumns, MdImportDB.DAL.PkgInfoProCompressDAL dal)
        {
           dal.InsertNew(dr, lstColumns);
        }
        #endregion
    }
}
