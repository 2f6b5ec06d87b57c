/*
 * Copies one company record from the source connection named by ConnectKey into the target
 * connection strConTarget. The record is updated if its id exists in the target and inserted if it
 * does not, with DataSourceType set to 1. All writes run in a single CompanyDAL transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MdImportDB.DAL;

namespace MdImportDB.BLL
{
    public class ImportCoInfo : ImportBaseClass
    {

        /// <summary>
        /// 导入公司信息
        /// </summary>
        /// <param name="compId"></param>
        public void ImportCoInfoData(int compId, string strConTarget)
        {
            DataTable dtData = null;


            if (compId > 0)
                dtData = ComparyBLL.GetCompanyById(compId, this.ConnectKey);
            else
                dtData = ComparyBLL.GetAllData(this.ConnectKey);

            // An empty source returns before any transaction begins.
            if (dtData.Rows.Count <= 0)
                return;
            // The column is added when the source lacks it, so setting DataSourceType below cannot
            // fail.
            if (!dtData.Columns.Contains("DataSourceType"))
            {
                DataColumn col = new DataColumn("DataSourceType");
                dtData.Columns.Add(col);
            }

            CompanyDAL dal = new CompanyDAL();
            dal.ConnectionKeyExt = strConTarget;

            // For example, with compId 0 and source rows with Id 5 and 8, only row 5 is checked
            // and written.
            if (compId <= 0)
            {
                // With zero or below requested, the existence check uses the id of the first source
                // row.
                compId = int.Parse(dtData.Rows[0]["Id"].ToString());
            }

            dal.BeginCommand();

            try
            {
                // The target's column list is read inside the transaction and passed to both write
                // paths.
                List<MyColumnInfo> colName = dal.GetCurrentTableColumns();

                if (ComparyBLL.IsExist(compId, dal))
                {
                    DataRow _row = dtData.Rows[0];
                    _row["DataSourceType"] = 1;
                    ComparyBLL.Update(_row, colName, dal);
                }
                else
                {
                    DataRow _row = dtData.Rows[0];
                    _row["DataSourceType"] = 1;
                    ComparyBLL.InsertNewData( dtData.Rows[0], colName, dal);
                }

                dal.CommitCommand();
            }
            catch (Exception)
            {
                // Any failure is rolled back, so the target is left unchanged, and goes on to the
                // caller.
                dal.RollbackCommand();
                throw;
            }

        }
    }
}
