/*
 * Copies package-class rows from the source connection into the target connection named by
 * strTarget, updating rows whose Id already exists there and inserting the rest. For each row,
 * GetChildrenCount counts the dtPrk rows at or under its CPath, and that count adjusts the
 * ProdCount handed to PkgClassBLL.Update. All writes share one PkgClassDAL, so BeginCommand comes
 * before the loop and CommitCommand or RollbackCommand ends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MdImportDB.DAL;
using Galrarix.Data;

namespace MdImportDB.BLL
{
    /// <summary>
    /// Reads from the inherited ConnectKey and writes to the key passed into each ImportPkgCls
    /// call.
    /// </summary>
    public class ImportPkgClass:ImportBaseClass
    {
        /// <summary>
        /// Returns false when the loop fails and the target is rolled back; compId is not read
        /// here.
        /// </summary>
        public bool ImportPkgCls(int compId, DataTable dtPrk, string strTarget)
        {
            // An empty source leaves the loop with nothing to do, so the method commits and
            // returns true.
            DataTable dtImportPkgClass = GetImportAllPkgClass();
            //可能存在字符串不一样的情况
            if (!dtImportPkgClass.Columns.Contains("HaveChild"))
            {
                if (dtImportPkgClass.Columns.Contains("HasChild"))
                {
                    DataColumn dc = dtImportPkgClass.Columns["HasChild"];
                    dc.ColumnName = "HaveChild";
                }
            }

            PkgClassDAL pkgClassDal = new PkgClassDAL();
            pkgClassDal.ConnectionKeyExt = strTarget;
            // One DAL and one command carry every update and insert, which lets the catch below
            // undo them together.
            pkgClassDal.BeginCommand();
            try
            {
                List<MyColumnInfo> lstPkgClsColumns = pkgClassDal.GetCurrentTableColumns();
                foreach (DataRow dr in dtImportPkgClass.Rows)
                {
                    string cPath = dr["CPath"].ToString();
                    //计算是否存在下级分类，不存在下部分类，则更新分类的产品数量
                    int nNumCount = GetChildrenCount(cPath, dtPrk);
                    // A non-numeric Id makes int.Parse throw, which rolls the whole batch back.
                    int nPkgClsId = int.Parse(dr["Id"].ToString());
                    if (PkgClassBLL.IsExist(nPkgClsId, pkgClassDal))
                    {
                        //这里要处理产品数量的关系，因为我们在pkgDal里面添加了映射处理
                        //如果现场存在图标库表结构变更，将带来不可预估的结果
                        string strCnt = dr["ProdCount"] == null ? "0" : dr["ProdCount"].ToString();
                        strCnt = string.IsNullOrEmpty(strCnt.Trim())? "0":strCnt;
                        int nCount = int.Parse(strCnt);
                        // Example: ProdCount "12" with 3 matching dtPrk rows gives nCount 9;
                        // Update then adds 9 to the row's own 12 and writes 21.
                        nCount -= nNumCount;
                        //更新
                        PkgClassBLL.Update(dr, lstPkgClsColumns, nCount, pkgClassDal);
                    }
                    else
                    {
                        //插入
                        pkgClassDal.InsertNew(dr, lstPkgClsColumns);
                    }
                }
                // Commit only after every row is written; any exception rolls back the whole batch
                // and gives false.
                pkgClassDal.CommitCommand();
            }
            catch (Exception)
            {
                pkgClassDal.RollbackCommand();
                return false;
            }
            return true;
        }

        private DataRow GetPkgClassById(DataTable dt, int pkgClsId)
        {
            var q = from r in dt.AsEnumerable()
                    where r.Field<int>("Id") == pkgClsId
                    select r;
            // Gives the first row whose Id equals pkgClsId, or null when there is none; Field<int>
            // requires Id to hold an int.
            return q.AsEnumerable().FirstOrDefault();
        }

        /// <summary>
        /// Counts rows of dt whose CPath lies below strCPath (strCPath followed by "_") or equals it.
        /// </summary>
        private int GetChildrenCount(string strCPath, DataTable dt)
        {
            // && binds tighter than ||, so a row counts either as a descendant or on an exact
            // match. For "1_2": "1_2_5" counts, "1_20" does not because the next character is "0",
            // and "1_2" counts by equality.
            var q = from r in dt.AsEnumerable()
                    where r.Field<string>("CPath").Length > strCPath.Length
                    && r.Field<string>("CPath").Substring(0, strCPath.Length) == strCPath 
                    &&r.Field<string>("CPath").Substring(strCPath.Length,1)=="_" 
                    || r.Field<string>("CPath")==strCPath//这个条件一定要加上，因为有可能人工指定的分类，不受我们分类路径的限制

                    select r;
            return q.AsEnumerable().Count();
        }

        DataTable GetImportAllPkgClass()
        {
            DataTable dt = new DataTable();
            PkgClassDAL pkgClassDal = new PkgClassDAL();
            pkgClassDal.ConnectionKeyExt = ConnectKey;
            DataSet ds = pkgClassDal.GetList();
            // A null set, no table or no rows all give a new table with no columns.
            if (ds == null) return dt;
            if (ds.Tables.Count <= 0) return dt;
            if (ds.Tables[0].Rows.Count <= 0) return dt;
            dt = ds.Tables[0];
            return dt;
        }
    }
}
