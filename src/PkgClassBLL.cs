/*
 * Adds a delta to a row's ProdCount and writes the row through the caller's PkgClassDAL, inside
 * whatever command that DAL has open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MdImportDB.DAL;

namespace MdImportDB.BLL
{
    public class PkgClassBLL
    {
        public static void Update(System.Data.DataRow dr, List<MyColumnInfo> lstColumns, int nCount, PkgClassDAL dal)
        {
            //计算当前的总数
            string strCnt = dr["ProdCount"] != null && dr["ProdCount"].ToString().Trim() != "" ? dr["ProdCount"].ToString() : "0";
            int nNewCnt = int.Parse(strCnt);
            nNewCnt += nCount;
            dr["ProdCount"] = nNewCnt;
            dal.Update(dr, lstColumns);
            
        }
        public static bool IsExist(int id, PkgClassDAL pkgDal)
        {
            return pkgDal.IsExist(id);
        }
    }
}
