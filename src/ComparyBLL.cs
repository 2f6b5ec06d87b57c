/*
 * Reads the CO_INFO company table through CompanyDAL. Existence checks, updates and inserts are
 * passed on to a DAL that the caller supplies, so those calls share whatever connection or
 * transaction that DAL has begun.
 */
using System.Collections.Generic;
using System.Data;
using MdImportDB.DAL;
using Galrarix.Data;

namespace MdImportDB.BLL
{
    /// <summary>
    /// 公司信息业务逻辑类
    /// </summary>
    public class ComparyBLL
    {
        /// <summary>
        /// 根据公司Id获取公司信息
        /// </summary>
        /// <param name="compId">公司Id</param>
        /// <param name="conKey">数据库连接</param>
        public static DataTable GetCompanyById(int compId, string conKey)
        {
            CompanyDAL dal = new CompanyDAL();
            // An empty key leaves ConnectionKeyExt unset, so the DAL opens the local
            // mdpartslibrary.db in the program folder.
            if (conKey != "") dal.ConnectionKeyExt = conKey;
            DataSet ds = dal.GetList("*", new List<SearchParameter> { new SearchParameter("Id", compId) });
            return ds.Tables[0];
        }

        /// <summary>
        /// 获取所有公司信息, in the order of their Id
        /// </summary>
        public static DataTable GetAllData(string conKey)
        {
            CompanyDAL dal = new CompanyDAL();
            if (conKey != "") dal.ConnectionKeyExt = conKey;
            // With no conditions, every company is returned, ordered by Id.
            DataSet ds = dal.GetList("*", " Id", null);
            return ds.Tables[0];
        }

        public static bool IsExist(int id, CompanyDAL dal)
        {
            return dal.IsExist(id);
        }

        /// <summary>
        /// Writes the row's listed columns, except the key Id, to the table row with the same Id.
        /// </summary>
        public static void Update(DataRow dr, List<MyColumnInfo> lstColumns, CompanyDAL dal)
        {
            dal.Update(dr, lstColumns);
        }

        public static void InsertNewData(DataRow dr, List<MyColumnInfo> lstColumns, CompanyDAL dal)
        {
            dal.InsertNew(dr, lstColumns);
        }
    }
}
