/*
 * Static helpers over PkgClassExtDAL. The existence, update, insert and delete methods use the
 * caller's DAL, so they share its connection and open command. The GetAllObj overloads each build
 * a new DAL from a connection key.
 */
using System;
using System.Linq;
using System.Data;
using MdImportDB.DAL;
using Galrarix.Data;

namespace MdImportDB.BLL
{
    public class PkgClassExtBLL
    {
        public static bool IsExist(int id, PkgClassExtDAL dal)
        {
            return dal.IsExist(id);
        }

        public static void Update(DataRow dr,PkgClassExtDAL dal)
        {
            dal.Update(dr);
        }

        public static void InsertNewData(DataRow dr, PkgClassExtDAL dal)
        {
            dal.InsertNew(dr);
        }

        public static DataTable GetAllObj(string strConKey)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            PkgClassExtDAL dal = new PkgClassExtDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            dal.ConnectionKeyExt = strConKey;
            System.Data.DataSet ds = dal.GetList();
            // A null set or a set with no tables gives an empty table; an empty first table is
            // returned as it is.
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            return ds.Tables[0];
        }
        public static DataTable GetAllObj(string strSql, string strConKey)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            PkgClassExtDAL dal = new PkgClassExtDAL();
            if (strConKey != "") dal.ConnectionKeyExt = strConKey;
            // strSql is executed exactly as passed; when strConKey is empty, the DAL keeps its own
            // default key.
            System.Data.DataSet ds = dal.GetListExecSql(strSql);
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            return ds.Tables[0];
        }

        public static void Delete(int id, PkgClassExtDAL dal)
        {
            dal.Delete(id);
        }
    }
}
