/*
 * Copies product and package records from the source connection held in the inherited ConnectKey
 * into the target connection passed as strTarget. Each public method handles one kind of record
 * through its own DAL and BLL pair. ImportPkgClassExt upserts all rows in a single command. The
 * other methods read the source in pages of 2000 rows and run each page in its own command on the
 * target: delete the target rows of ProdIDs first seen in this run, insert the page, commit. A
 * per-call HashSet of deleted ProdIDs is the only state carried between pages, and a failed page
 * rolls back and rethrows while earlier pages stay committed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using ICSharpCode.SharpZipLib.Zip;
using MdImportDB.DAL;
using Galrarix.Data;

namespace MdImportDB.BLL
{
    /// <summary>
    /// 导入公共数据
    /// </summary>
    public class ImportComm : ImportBaseClass
    {
        /// <summary> 
        /// 导入包装类别的扩展信息
        /// </summary>
        public void ImportPkgClassExt(string strTarget)
        {
            // Upserts every source row into the target by Id inside one command. Any failure rolls
            // back the whole batch and goes on to the caller.
            MdImportDB.DAL.PkgClassExtDAL dal = new PkgClassExtDAL();
            // The DAL writes to the target named by strTarget, while the column list and the
            // source rows below are read through ConnectKey.
            dal.ConnectionKeyExt = strTarget;
            string columns = dal.GetSelectedColumns(ConnectKey);
            DataTable dtSource = PkgClassExtBLL.GetAllObj(columns, ConnectKey);
            // An empty source returns before BeginCommand, so the target is left untouched.
            if (dtSource.Rows.Count <= 0)
                return;

            dal.BeginCommand();
            try
            {
                foreach (DataRow dr in dtSource.Rows)
                {
                    // int.Parse throws on an empty or non-numeric Id; the catch then undoes every
                    // row already written in this batch.
                    int id = int.Parse(dr["Id"].ToString());
                    // One existence query per source row decides between Update and InsertNewData,
                    // so every row goes to the target exactly once.
                    if (PkgClassExtBLL.IsExist(id, dal))
                    {
                        PkgClassExtBLL.Update(dr, dal);
                    }
                    else
                    {
                        PkgClassExtBLL.InsertNewData(dr, dal);
                    }
                }
                // The commit is reached only after the last row, so a partial batch is never
                // committed.
                dal.CommitCommand();
            }
            catch (Exception)
            {
                dal.RollbackCommand();
                throw;
            }
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="strTarget">目标平台连接</param>
        /// <remarks>第一步：导入包材基本信息</remarks>
        public void ImportPkgInfo(int compId, string strTarget, int version,
            ImportProecessEventHandle process, int processCount, int percent)
        {
            // Copies products page by page. Each page deletes the target rows of every ProdID that
            // comes up for the first time in this run, then inserts the page's rows. A product
            // therefore ends up with exactly the rows the source holds for it.
            ProductDAL dal = new ProductDAL();
            // Writes go to strTarget; GetSelectedColumns and the paged reads use the source key
            // ConnectKey.
            dal.ConnectionKeyExt = strTarget;
            string columns = dal.GetSelectedColumns(ConnectKey);

            // A fixed page size also caps each page's delete at 2000 ProdID conditions.
            int PageSize = 2000;
            int allCounts = ProductBLL.GetAllCount(ConnectKey);

            // Ceiling division: 4,500 rows gives 4500 / 2000 = 2 with remainder 500, so 3 pages; 0
            // rows gives 0 pages and the loop never runs.
            int iPageCount = allCounts / PageSize;
            if (allCounts % PageSize > 0)
            {
                //有余数需要+1
                iPageCount++;
            }

            int processIndex = 1;
            int processCountI = 0;
            // percent must be above zero whenever there is a page, or this division throws.
            // Example: 23 pages and percent 10 give processIndex 2; with 8 pages and percent 10 it
            // stays 1.
            if (iPageCount > percent)
            {
                processIndex = iPageCount / percent;
            }
            else
            {
                processIndex = 1;
            }

            // Kept across pages so that when one product's rows span two pages, the second page
            // does not delete what the first page just inserted. The set also accepts null, so a
            // null ProdID is deleted at most once.
            HashSet<string> deletedProdIDs = new HashSet<string>();
            for (int i = 0; i < iPageCount; i++)
            {
                //dt分批读数据
                DataTable dtSource = ProductBLL.GetObjByPage(i, PageSize, columns, ConnectKey);
                // The total is read once before the loop, so if the source yields an empty page,
                // return ends the whole method, skipping later pages and the progress callback for
                // this page.
                if (dtSource.Rows.Count <= 0)
                    return;//没有数据则退出

                if (!dtSource.Columns.Contains("DataSourceType"))
                {
                    // The added column starts empty; the insert loop below sets every row to 1.
                    dtSource.Columns.Add("DataSourceType");
                }
                if (!dtSource.Columns.Contains("Version"))
                {
                    // A Version column added here is filled with 0 when version is -1, otherwise
                    // with version.
                    dtSource.Columns.Add("Version");
                    foreach (DataRow drTemp in dtSource.Rows)
                    {
                        // When the source already has Version and version is -1, the source values
                        // are kept untouched.
                        if (version == -1)
                            drTemp["Version"] = 0;
                        else
                            drTemp["Version"] = version;
                    }
                }

                //分批迁移数据
                dal.BeginCommand();
                try
                {
                    // The distinct ProdIDs of this page that no earlier page deleted become the keys for
                    // the delete. A null ProdID forms its own group, and an Equal test against null may
                    // match no rows.
                    var group = from item in dtSource.AsEnumerable()
                                group item by new { ProdID = item.Field<string>("ProdID") } into m
                                select new
                                {
                                    ProdID = m.Key.ProdID
                                };
                    #region Linq
                    if (group.Count() > 0)
                    {
                        //先删除数据[修改保存为先删除数据再插入]
                        List<SearchParameter> lstParameter = new List<SearchParameter>();
                        // HashSet.Add returns false for a ProdID taken by an earlier page, so that
                        // ProdID gets no delete condition.
                        group.ToList().ForEach(q =>
                        {
                            if (!deletedProdIDs.Add(q.ProdID))
                                return;
                            // One Equal condition per newly seen ProdID, each flagged Or, so a
                            // page with 300 new products sends 300 conditions in one Delete call.
                            SearchParameter sp = new SearchParameter("ProdID", q.ProdID, OperateChar.Equal, LogicChar.Or);
                            lstParameter.Add(sp);
                        });
                        // The delete runs in the page's command, so a rollback restores the rows.
                        if (lstParameter.Count > 0)
                            dal.Delete(lstParameter.ToArray());
                    }
                    #endregion

                    foreach (DataRow dr in dtSource.Rows)
                    {
                        // Every inserted row is stamped 1, whatever the source held.
                        dr["DataSourceType"] = 1;

                        // With version 5 every row gets 5, replacing any source value. With -1 the
                        // source value stays, or the 0 filled in above.
                        if (version != -1)
                            dr["Version"] = version;
                        // One failed insert rolls back this page, its delete included, and the
                        // exception goes on to the caller.
                        ProductBLL.InsertNewData(dr, dal);
                    }
                    // Once committed, a page stays in the target even if a later page fails.
                    dal.CommitCommand();
                }
                catch (Exception)
                {
                    // throw; keeps the original exception and stack trace. A failed page never
                    // reaches the progress step below.
                    dal.RollbackCommand();
                    throw;
                }

                // processCount is passed by value, so the increments reach only the callback and
                // never the caller.
                if (process != null)
                {
                    if (processCountI == processIndex)
                    {
                        // The counter climbs from 0 to processIndex before firing, so the callback
                        // runs every processIndex + 1 pages. With processIndex 2 over 23 pages it
                        // fires after pages 3, 6, …, 21: seven times.
                        processCount++;
                        processCountI = 0;
                        process("导入关系数据...", processCount);
                    }
                    else
                    {
                        processCountI++;
                    }
                }
            }
        }

        /// <summary>
        /// 导入产品性能分段数据
        /// </summary>
        /// <param name="strTarget"></param>
        public void ImportProductPro(string strTarget,
            ImportProecessEventHandle process, int processCount, int percent)
        {
            // Same paged delete-then-insert as ImportPkgInfo, for product performance rows. A
            // blank isPublic becomes "1", and no version or source-type stamping is done.
            ProductProDAL dal = new ProductProDAL();
            dal.ConnectionKeyExt = strTarget;
            string columns = dal.GetSelectedColumns(ConnectKey);

            int PageSize = 2000;
            // The page total is counted in the source through ProductProBLL, and the paged reads
            // below use the same BLL.
            int allCounts = ProductProBLL.GetAllCount(ConnectKey);
            int iPageCount = allCounts / PageSize;
            if (allCounts % PageSize > 0)
            {
                //有余数需要+1
                iPageCount++;
            }

            int processIndex = 1;
            int processCountI = 0;
            if (iPageCount > percent)
            {
                processIndex = iPageCount / percent;
            }
            else
            {
                processIndex = 1;
            }
            // A new set per call: ProdIDs deleted by another import method are not counted here,
            // so this table is cleared independently.
            HashSet<string> deletedProdIDs = new HashSet<string>();
            for (int i = 0; i < iPageCount; i++)
            {
                //dt分批读数据
                DataTable dtSource = ProductProBLL.GetObjByPage(i, PageSize, columns, ConnectKey);
                // An empty page ends the method and skips all later pages.
                if (dtSource.Rows.Count <= 0)
                    return;//没有数据则退出

                // A column added here is blank in every row, so the loop below turns all of them
                // into "1".
                if (!dtSource.Columns.Contains("isPublic"))
                {
                    dtSource.Columns.Add("isPublic");
                }

                //分批迁移数据
                try
                {
                    // BeginCommand sits inside the try, so a failure to begin also reaches
                    // RollbackCommand in the catch.
                    dal.BeginCommand();
                    var group = from item in dtSource.AsEnumerable()
                                group item by new { ProdID = item.Field<string>("ProdID") } into m
                                select new
                                {
                                    ProdID = m.Key.ProdID
                                };
                    #region Linq
                    if (group.Count() > 0)
                    {
                        //先删除数据[修改保存为先删除数据再插入]
                        List<SearchParameter> lstParameter = new List<SearchParameter>();
                        group.ToList().ForEach(q =>
                        {
                            if (!deletedProdIDs.Add(q.ProdID))
                                return;
                            SearchParameter sp = new SearchParameter("ProdID", q.ProdID, OperateChar.Equal, LogicChar.Or);
                            lstParameter.Add(sp);
                        });
                        // The delete runs in the page's command, so a rollback restores the rows.
                        if (lstParameter.Count > 0)
                            dal.Delete(lstParameter.ToArray());
                    }
                    #endregion

                    //执行基础数据转换
                    //1.转换IsPublic
                    foreach (DataRow dr in dtSource.Rows)
                    {
                        // A DataRow returns DBNull rather than null, and DBNull.ToString() is
                        // empty, so database nulls and empty strings both become "1"; any other
                        // value is kept.
                        if (dr["isPublic"] == null || dr["isPublic"].ToString().Length == 0)
                        {//查询以后发现IsPublic=null的数据
                            dr["isPublic"] = "1";
                        }
                        // int.Parse throws FormatException on a non-numeric Id, which rolls the
                        // whole page back, its delete included.
                        int id = int.Parse(dr["Id"].ToString());
                        // A failing insert goes on to the page's catch, which rolls the page back.
                        ProductProBLL.InsertNewData(dr, dal);
                    }
                    // Commits this page's delete and inserts together.
                    dal.CommitCommand();
                }
                catch (Exception)
                {
                    // The rollback runs before the rethrow, so the command is closed out before
                    // the exception leaves the method.
                    dal.RollbackCommand();
                    throw;
                }
                // Progress follows the same every processIndex + 1 pages rule as ImportPkgInfo.
                if (process != null)
                {
                    if (processCountI == processIndex)
                    {
                        processCount++;
                        processCountI = 0;
                        process("导入关系数据...", processCount);
                    }
                    else
                    {
                        processCountI++;
                    }
                }
            }
        }

        /// <summary> 
        /// 导入产品SKU
        /// </summary>
        /// <param name="strTarget"></param>
        public void ImportProductStu(string strTarget,
            ImportProecessEventHandle process, int processCount, int percent)
        {
            // SKU rows are written through ProductSkuDAL, while counts and pages come from
            // ProductStuBLL.
            ProductSkuDAL dal = new ProductSkuDAL();
            dal.ConnectionKeyExt = strTarget;
            string columns = dal.GetSelectedColumns(ConnectKey);

            int PageSize = 2000;
            // Counted once up front. The page count derives from it exactly as in ImportPkgInfo.
            int allCounts = ProductStuBLL.GetAllCount(ConnectKey);
            int iPageCount = allCounts / PageSize;
            if (allCounts % PageSize > 0)
            {
                //有余数需要+1
                iPageCount++;
            }

            int processIndex = 1;
            int processCountI = 0;
            if (iPageCount > percent)
            {
                processIndex = iPageCount / percent;
            }
            else
            {
                processIndex = 1;
            }
            // Tracks ProdIDs, not SKUs: deletes are per product even though rows are SKUs.
            HashSet<string> deletedProdIDs = new HashSet<string>();
            for (int i = 0; i < iPageCount; i++)
            {
                //dt分批读数据
                DataTable dtSource = ProductStuBLL.GetObjByPage(i, PageSize, columns, ConnectKey);
                // Returning here ends the import for all remaining SKU pages.
                if (dtSource.Rows.Count <= 0)
                    return;//没有数据则退出

                //分批迁移数据
                try
                {
                    // The delete runs in the page's command, so a rollback restores the rows.
                    dal.BeginCommand();
                    // Grouping by ProdID means every SKU of a first-seen product is removed before
                    // this page's SKUs go in. A later page adding more SKUs for the same product
                    // deletes nothing.
                    var group = from item in dtSource.AsEnumerable()
                                group item by new { ProdID = item.Field<string>("ProdID") } into m
                                select new
                                {
                                    ProdID = m.Key.ProdID
                                };
                    #region Linq
                    if (group.Count() > 0)
                    {
                        //先删除数据[修改保存为先删除数据再插入]
                        List<SearchParameter> lstParameter = new List<SearchParameter>();
                        group.ToList().ForEach(q =>
                        {
                            if (!deletedProdIDs.Add(q.ProdID))
                                return;
                            SearchParameter sp = new SearchParameter("ProdID", q.ProdID, OperateChar.Equal, LogicChar.Or);
                            lstParameter.Add(sp);
                        });
                        if (lstParameter.Count > 0)
                            dal.Delete(lstParameter.ToArray());
                    }
                    #endregion

                    foreach (DataRow dr in dtSource.Rows)
                    {
                        // Reading SkuID throws if the source lacks the column. That aborts this
                        // page's batch.
                        string id = dr["SkuID"].ToString();
                        ProductStuBLL.InsertNewData(dr, dal);
                    }
                    // This page's deletes and SKU inserts become visible in the target only here.
                    dal.CommitCommand();
                }
                catch (Exception)
                {
                    dal.RollbackCommand();
                    // Rethrows unchanged after the rollback. Earlier committed pages remain in the
                    // target.
                    throw;
                }
                // The callback is optional; a null handler only skips the reporting.
                if (process != null)
                {
                    if (processCountI == processIndex)
                    {
                        processCount++;
                        processCountI = 0;
                        process("导入关系数据...", processCount);
                    }
                    else
                    {
                        processCountI++;
                    }
                }
            }
        }

        /// <summary>
        /// 导入包材规格信息
        /// </summary>
        /// <param name="strTarget"></param>
        public void ImportPkgInfoSpec(string strTarget,
            ImportProecessEventHandle process, int processCount, int percent)
        {
            // Same page-wise delete-then-insert, for package specifications. A failure is rethrown
            // with this method's name, which stops all remaining pages.
            PkgInfoSpecDAL dal = new PkgInfoSpecDAL();
            // The target connection comes from strTarget; source reads stay on ConnectKey.
            dal.ConnectionKeyExt = strTarget;
            string columns = dal.GetSelectedColumns(ConnectKey);

            int PageSize = 2000;
            // An empty source gives zero pages, so the method ends without opening a command.
            int allCounts = PkgInfoSpecBLL.GetAllCount(ConnectKey);
            int iPageCount = allCounts / PageSize;
            if (allCounts % PageSize > 0)
            {
                //有余数需要+1
                iPageCount++;
            }

            int processIndex = 1;
            int processCountI = 0;
            if (iPageCount > percent)
            {
                processIndex = iPageCount / percent;
            }
            else
            {
                processIndex = 1;
            }
            // Fresh per call, so repeating this method in one run deletes the products again
            // before reinserting.
            HashSet<string> deletedProdIDs = new HashSet<string>();
            for (int i = 0; i < iPageCount; i++)
            {
                //dt分批读数据
                DataTable dtSource = PkgInfoSpecBLL.GetObjByPage(i, PageSize, columns, ConnectKey);
                // An empty page is treated as the end of data even if the earlier count promised
                // more.
                if (dtSource.Rows.Count <= 0)
                    return;//没有数据则退出

                //分批迁移数据
                try
                {
                    dal.BeginCommand();
                    // The delete keys come from ProdID, so each row of this table must carry that
                    // column for the grouping to work.
                    var group = from item in dtSource.AsEnumerable()
                                group item by new { ProdID = item.Field<string>("ProdID") } into m
                                select new
                                {
                                    ProdID = m.Key.ProdID
                                };
                    #region Linq
                    if (group.Count() > 0)
                    {
                        //先删除数据[修改保存为先删除数据再插入]
                        List<SearchParameter> lstParameter = new List<SearchParameter>();
                        group.ToList().ForEach(q =>
                        {
                            if (!deletedProdIDs.Add(q.ProdID))
                                return;
                            SearchParameter sp = new SearchParameter("ProdID", q.ProdID, OperateChar.Equal, LogicChar.Or);
                            lstParameter.Add(sp);
                        });
                        if (lstParameter.Count > 0)
                            dal.Delete(lstParameter.ToArray());
                    }
                    #endregion

                    foreach (DataRow dr in dtSource.Rows)
                    {
                        // Reading ID throws ArgumentException when the page has no such column,
                        // sending the page to the catch.
                        string id = dr["ID"].ToString();
                        PkgInfoSpecBLL.InsertNewData(dr, dal);
                    }
                    dal.CommitCommand();
                }
                catch (Exception ex)
                {
                    dal.RollbackCommand();
                    // Only the message text is carried into the new exception, appended directly
                    // after the method label. The original type and stack trace are not attached.
                    throw new Exception("类：ImportCommDB,方法：ImportPkgInfoSpec" + ex.Message);
                }
                // Reached only when the page committed.
                if (process != null)
                {
                    if (processCountI == processIndex)
                    {
                        processCount++;
                        processCountI = 0;
                        process("导入关系数据...", processCount);
                    }
                    else
                    {
                        processCountI++;
                    }
                }
            }
        }

        /// <summary>
        /// 导入包材约束条件
        /// </summary>
        /// <param name="strTarget"></param>
        public void ImportPkgInfoConstraint(string strTarget,
            ImportProecessEventHandle process, int processCount, int percent)
        {
            // Same page-wise delete-then-insert, for package constraints. A failure rolls back the
            // current page and stops the import.
            PkgInfoConstraintDAL dal = new PkgInfoConstraintDAL();
            // Constraint rows are written through PkgInfoConstraintDAL on the target named by
            // strTarget.
            dal.ConnectionKeyExt = strTarget;
            string columns = dal.GetSelectedColumns(ConnectKey);

            int PageSize = 2000;
            // The total comes from the source; at 2000 rows per page, 2001 rows make 2 pages.
            int allCounts = PkgInfoConstraintBLL.GetAllCount(ConnectKey);
            int iPageCount = allCounts / PageSize;
            if (allCounts % PageSize > 0)
            {
                //有余数需要+1
                iPageCount++;
            }

            int processIndex = 1;
            int processCountI = 0;
            if (iPageCount > percent)
            {
                processIndex = iPageCount / percent;
            }
            else
            {
                processIndex = 1;
            }
            // Guards against a product spanning pages being cleared twice, which would drop the
            // rows the first page inserted.
            HashSet<string> deletedProdIDs = new HashSet<string>();
            for (int i = 0; i < iPageCount; i++)
            {
                //dt分批读数据
                DataTable dtSource = PkgInfoConstraintBLL.GetObjByPage(i, PageSize, columns, ConnectKey);
                // Leaves the method entirely, skipping progress and later pages.
                if (dtSource.Rows.Count <= 0)
                    return;//没有数据则退出

                //分批迁移数据
                try
                {
                    // Each page gets its own command, so pages commit independently.
                    dal.BeginCommand();
                    var group = from item in dtSource.AsEnumerable()
                                group item by new { ProdID = item.Field<string>("ProdID") } into m
                                select new
                                {
                                    ProdID = m.Key.ProdID
                                };
                    #region Linq
                    if (group.Count() > 0)
                    {
                        //先删除数据[修改保存为先删除数据再插入]
                        List<SearchParameter> lstParameter = new List<SearchParameter>();
                        group.ToList().ForEach(q =>
                        {
                            if (!deletedProdIDs.Add(q.ProdID))
                                return;
                            SearchParameter sp = new SearchParameter("ProdID", q.ProdID, OperateChar.Equal, LogicChar.Or);
                            lstParameter.Add(sp);
                        });
                        // Skipped when every ProdID on the page was already cleared, so no empty
                        // delete is sent.
                        if (lstParameter.Count > 0)
                            dal.Delete(lstParameter.ToArray());
                    }
                    #endregion

                    foreach (DataRow dr in dtSource.Rows)
                    {
                        // Reading ID throws if the column is missing, which rolls back this page.
                        string id = dr["ID"].ToString();
                        PkgInfoConstraintBLL.InsertNewData(dr, dal);
                    }
                    // After this commit the page's rows survive any later failure.
                    dal.CommitCommand();
                }
                catch (Exception)
                {
                    dal.RollbackCommand();
                    // Rethrows the original exception unchanged.
                    throw;
                }
                // Progress counting is local to this call and starts at 0 whatever was reported
                // before.
                if (process != null)
                {
                    if (processCountI == processIndex)
                    {
                        processCount++;
                        processCountI = 0;
                        process("导入关系数据...", processCount);
                    }
                    else
                    {
                        processCountI++;
                    }
                }
            }

        }

        /// <summary> 
        /// 导入包装说明信息
        /// </summary>
        /// <param name="strTarget"></param>
        public void ImportPkgProExplain(string strTarget,
            ImportProecessEventHandle process, int processCount, int percent)
        {
            // Package explanation rows are written through PkgProExplaninDAL while
            // PkgProExplainBLL reads and counts the source.
            PkgProExplaninDAL dal = new PkgProExplaninDAL();
            dal.ConnectionKeyExt = strTarget;
            string columns = dal.GetSelectedColumns(ConnectKey);

            int PageSize = 2000;
            // Source row total; a remainder adds one more, partly filled page.
            int allCounts = PkgProExplainBLL.GetAllCount(ConnectKey);
            int iPageCount = allCounts / PageSize;
            if (allCounts % PageSize > 0)
            {
                //有余数需要+1
                iPageCount++;
            }

            int processIndex = 1;
            int processCountI = 0;
            if (iPageCount > percent)
            {
                processIndex = iPageCount / percent;
            }
            else
            {
                processIndex = 1;
            }
            // Shared by every page of this call so each ProdID is cleared once per run.
            HashSet<string> deletedProdIDs = new HashSet<string>();
            for (int i = 0; i < iPageCount; i++)
            {
                //dt分批读数据
                DataTable dtSource = PkgProExplainBLL.GetObjByPage(i, PageSize, columns, ConnectKey);
                // An empty page returns from the method, not just from the loop.
                if (dtSource.Rows.Count <= 0)
                    return;//没有数据则退出

                //分批迁移数据
                try
                {
                    // Opened inside the try, so a failing begin still goes through
                    // RollbackCommand.
                    dal.BeginCommand();
                    var group = from item in dtSource.AsEnumerable()
                                group item by new { ProdID = item.Field<string>("ProdID") } into m
                                select new
                                {
                                    ProdID = m.Key.ProdID
                                };
                    #region Linq
                    if (group.Count() > 0)
                    {
                        //先删除数据[修改保存为先删除数据再插入]
                        List<SearchParameter> lstParameter = new List<SearchParameter>();
                        group.ToList().ForEach(q =>
                        {
                            if (!deletedProdIDs.Add(q.ProdID))
                                return;
                            SearchParameter sp = new SearchParameter("ProdID", q.ProdID, OperateChar.Equal, LogicChar.Or);
                            lstParameter.Add(sp);
                        });
                        if (lstParameter.Count > 0)
                            dal.Delete(lstParameter.ToArray());
                    }
                    #endregion

                    foreach (DataRow dr in dtSource.Rows)
                    {
                        // Reading ID throws if the column is absent, which aborts the page.
                        string id = dr["ID"].ToString();
                        PkgProExplainBLL.InsertNewData(dr, dal);
                    }
                    // Commits the page's deletes and inserts as one unit.
                    dal.CommitCommand();
                }
                catch (Exception)
                {
                    dal.RollbackCommand();
                    throw;
                }
                // Fires every processIndex + 1 pages; with processIndex 1 that is every second
                // page.
                if (process != null)
                {
                    if (processCountI == processIndex)
                    {
                        processCount++;
                        processCountI = 0;
                        process("导入关系数据...", processCount);
                    }
                    else
                    {
                        processCountI++;
                    }
                }
            }
        }

        /// <summary>
        /// 导入产品图片
        /// </summary>
        /// <param name="strTarget"></param>
        public void ImportPkgInfoPicture(string strTarget,
            ImportProecessEventHandle process, int processCount, int percent)
        {
            // Picture rows are written to the target connection strTarget through
            // ProductPictureDAL.
            ProductPictureDAL dal = new ProductPictureDAL();
            dal.ConnectionKeyExt = strTarget;
            string columns = dal.GetSelectedColumns(ConnectKey);

            int PageSize = 2000;
            // Pages and their count come from the source through ProductPictureBLL.
            int allCounts = ProductPictureBLL.GetAllCount(ConnectKey);
            int iPageCount = allCounts / PageSize;
            if (allCounts % PageSize > 0)
            {
                //有余数需要+1
                iPageCount++;
            }

            int processIndex = 1;
            int processCountI = 0;
            if (iPageCount > percent)
            {
                processIndex = iPageCount / percent;
            }
            else
            {
                processIndex = 1;
            }
            // Keeps the pictures of a product that spans pages from being deleted by the second
            // page.
            HashSet<string> deletedProdIDs = new HashSet<string>();
            for (int i = 0; i < iPageCount; i++)
            {
                //dt分批读数据
                DataTable dtSource = ProductPictureBLL.GetObjByPage(i, PageSize, columns, ConnectKey);
                // An empty page ends the whole picture import.
                if (dtSource.Rows.Count <= 0)
                    return;//没有数据则退出

                //分批迁移数据
                try
                {
                    dal.BeginCommand();
                    // All picture rows of each first-seen ProdID on the page are removed inside
                    // this command, before the page's own pictures are inserted.
                    var group = from item in dtSource.AsEnumerable()
                                group item by new { ProdID = item.Field<string>("ProdID") } into m
                                select new
                                {
                                    ProdID = m.Key.ProdID
                                };
                    #region Linq
                    if (group.Count() > 0)
                    {
                        //先删除数据[修改保存为先删除数据再插入]
                        List<SearchParameter> lstParameter = new List<SearchParameter>();
                        group.ToList().ForEach(q =>
                        {
                            if (!deletedProdIDs.Add(q.ProdID))
                                return;
                            SearchParameter sp = new SearchParameter("ProdID", q.ProdID, OperateChar.Equal, LogicChar.Or);
                            lstParameter.Add(sp);
                        });
                        if (lstParameter.Count > 0)
                            dal.Delete(lstParameter.ToArray());
                    }
                    #endregion

                    foreach (DataRow dr in dtSource.Rows)
                    {
                        // int.Parse rejects an empty or non-numeric Id, failing the page and
                        // undoing its delete.
                        int id = int.Parse(dr["Id"].ToString());
                        ProductPictureBLL.InsertNewData(dr, dal);
                    }
                    // Commits the page; a failure on a later page leaves it in place.
                    dal.CommitCommand();
                }
                catch (Exception)
                {
                    dal.RollbackCommand();
                    throw;
                }
                // The callback receives the running count, starting from the caller's
                // processCount.
                if (process != null)
                {
                    if (processCountI == processIndex)
                    {
                        processCount++;
                        processCountI = 0;
                        process("导入关系数据...", processCount);
                    }
                    else
                    {
                        processCountI++;
                    }
                }
            }
        }

        /// <summary>
        /// 导入原包图片
        /// </summary>
        /// <param name="strTarget"></param>
        public void ImportPkgInfoYBPicture(string strTarget,
            ImportProecessEventHandle process, int processCount, int percent)
        {
            // Source-package picture rows are written through ProdYBDAL and counted and read
            // through ProdYBBLL.
            ProdYBDAL dal = new ProdYBDAL();
            dal.ConnectionKeyExt = strTarget;
            string columns = dal.GetSelectedColumns(ConnectKey);

            int PageSize = 2000;
            // With a zero count no pages run and the target is not touched.
            int allCounts = ProdYBBLL.GetAllCount(ConnectKey);
            int iPageCount = allCounts / PageSize;
            if (allCounts % PageSize > 0)
            {
                //有余数需要+1
                iPageCount++;
            }

            int processIndex = 1;
            int processCountI = 0;
            if (iPageCount > percent)
            {
                processIndex = iPageCount / percent;
            }
            else
            {
                processIndex = 1;
            }
            // Starts empty on every call; only deletes from this call are remembered.
            HashSet<string> deletedProdIDs = new HashSet<string>();
            for (int i = 0; i < iPageCount; i++)
            {
                //dt分批读数据
                DataTable dtSource = ProdYBBLL.GetObjByPage(i, PageSize, columns, ConnectKey);
                // A short read from the source stops the import here without an error.
                if (dtSource.Rows.Count <= 0)
                    return;//没有数据则退出

                //分批迁移数据
                try
                {
                    dal.BeginCommand();
                    var group = from item in dtSource.AsEnumerable()
                                group item by new { ProdID = item.Field<string>("ProdID") } into m
                                select new
                                {
                                    ProdID = m.Key.ProdID
                                };
                    #region Linq
                    if (group.Count() > 0)
                    {
                        //先删除数据[修改保存为先删除数据再插入]
                        List<SearchParameter> lstParameter = new List<SearchParameter>();
                        group.ToList().ForEach(q =>
                        {
                            if (!deletedProdIDs.Add(q.ProdID))
                                return;
                            SearchParameter sp = new SearchParameter("ProdID", q.ProdID, OperateChar.Equal, LogicChar.Or);
                            lstParameter.Add(sp);
                        });
                        if (lstParameter.Count > 0)
                            dal.Delete(lstParameter.ToArray());
                    }
                    #endregion

                    foreach (DataRow dr in dtSource.Rows)
                    {
                        // Throws on a non-numeric Id, which rolls the page back.
                        int id = int.Parse(dr["Id"].ToString());
                        ProdYBBLL.InsertNewData(dr, dal);
                    }
                    // Commits this page's deletes and inserts together.
                    dal.CommitCommand();
                }
                catch (Exception)
                {
                    dal.RollbackCommand();
                    throw;
                }
                if (process != null)
                {
                    if (processCountI == processIndex)
                    {
                        processCount++;
                        processCountI = 0;
                        process("导入关系数据...", processCount);
                    }
                    else
                    {
                        processCountI++;
                    }
                }
            }
        }

        /// <summary>
        /// 导入产品包材对应包装压缩系数
        /// </summary>
        /// <param name="strTarget"></param>
        public void ImportPkgCompress(string strTarget,
            ImportProecessEventHandle process, int processCount, int percent)
        {
            // Compression coefficient rows are written to strTarget through PkgInfoProCompressDAL.
            PkgInfoProCompressDAL dal = new PkgInfoProCompressDAL();
            dal.ConnectionKeyExt = strTarget;
            string columns = dal.GetSelectedColumns(ConnectKey);

            int PageSize = 2000;
            // The source total fixes the number of pages before any page is read.
            int allCounts = PkgInfoProCompressBLL.GetAllCount(ConnectKey);
            int iPageCount = allCounts / PageSize;
            if (allCounts % PageSize > 0)
            {
                //有余数需要+1
                iPageCount++;
            }

            int processIndex = 1;
            int processCountI = 0;
            if (iPageCount > percent)
            {
                processIndex = iPageCount / percent;
            }
            else
            {
                processIndex = 1;
            }
            HashSet<string> deletedProdIDs = new HashSet<string>();
            for (int i = 0; i < iPageCount; i++)
            {
                //dt分批读数据
                DataTable dtSource = PkgInfoProCompressBLL.GetObjByPage(i, PageSize, columns, ConnectKey);
                // Only this method also treats a null table as the end of data, returning without
                // touching the target.
                if (dtSource == null || dtSource.Rows.Count <= 0)
                    return;//没有数据则退出

                //分批迁移数据
                try
                {
                    dal.BeginCommand();
                    var group = from item in dtSource.AsEnumerable()
                                group item by new { ProdID = item.Field<string>("ProdID") } into m
                                select new
                                {
                                    ProdID = m.Key.ProdID
                                };
                    #region Linq
                    if (group.Count() > 0)
                    {
                        //先删除数据[修改保存为先删除数据再插入]
                        List<SearchParameter> lstParameter = new List<SearchParameter>();
                        group.ToList().ForEach(q =>
                        {
                            if (!deletedProdIDs.Add(q.ProdID))
                                return;
                            SearchParameter sp = new SearchParameter("ProdID", q.ProdID, OperateChar.Equal, LogicChar.Or);
                            lstParameter.Add(sp);
                        });
                        if (lstParameter.Count > 0)
                            dal.Delete(lstParameter.ToArray());
                    }
                    #endregion

                    foreach (DataRow dr in dtSource.Rows)
                    {
                        // Throws on a non-numeric Id, ending this page in the catch.
                        int id = int.Parse(dr["Id"].ToString());
                        PkgInfoProCompressBLL.InsertNewData(dr, dal);
                    }
                    // Commits the page; earlier committed pages are not affected by later
                    // failures.
                    dal.CommitCommand();
                }
                catch (Exception)
                {
                    // Undoes the page's delete and inserts, then rethrows the original exception.
                    dal.RollbackCommand();
                    throw;
                }
                if (process != null)
                {
                    if (processCountI == processIndex)
                    {
                        processCount++;
                        processCountI = 0;
                        process("导入关系数据...", processCount);
                    }
                    else
                    {
                        processCountI++;
                    }
                }
            }
        }
    }
}
