/*
 * Runs each BLL import on fresh databases from Db.Create, seeds them with plain SQL and checks the
 * target by counting its rows. Most tests run an import twice, to show that a second run updates
 * the rows it finds present instead of adding duplicates. Others give source and target different
 * columns, page through thousands of products, or add a row the target refuses and check that the
 * failed page leaves the target as it was. A target opened read only shows how each import reports
 * a failure: by throwing or by returning false.
 */
using System;
using System.Collections.Generic;
using MdImportDB.BLL;
using Xunit;

namespace MdImportDB.Tests
{
    public class ImportTests
    {
        const string Products = "insert into PKG_INFO(ProdID,CompID,CID,CPath,ProdName,RandID,Version) with recursive n(i) as (select 1 union all select i+1 from n where i<@p0) select printf('P%011d',i),1,1,'01',printf('name%d',i),i,3 from n";

        [Fact]
        public void ImportCoInfoCopiesOneCompanyAndUpdatesItOnTheSecondRun()
        {
            // first is a second target, used for the imports given ids 0 and -1.
            string source = Db.Create(), target = Db.Create(), first = Db.Create();
            Db.Scalar(source, "insert into CO_INFO(Id,CompName) values(1,'one'),(2,'two')");
            ImportCoInfo import = new ImportCoInfo { ConnectKey = source };

            import.ImportCoInfoData(2, target);
            // Changing the source between runs shows that the second run updates the copied row.
            Db.Scalar(source, "update CO_INFO set CompName='renamed' where Id=2");
            import.ImportCoInfoData(2, target);
            import.ImportCoInfoData(0, first);
            // Passing 0 copies company 1, the first in the source, and marks it with
            // DataSourceType 1.
            Assert.Equal(1L, Db.Count(first, "CO_INFO", "Id=1 and CompName='one' and DataSourceType=1"));
            // A negative id takes the first company too, and finds it present.
            Db.Scalar(source, "update CO_INFO set CompName='again' where Id=1");
            import.ImportCoInfoData(-1, first);

            Assert.Equal(1L, Db.Count(target, "CO_INFO"));
            Assert.Equal(1L, Db.Count(target, "CO_INFO", "Id=2 and CompName='renamed' and DataSourceType=1"));
            Assert.Equal(1L, Db.Count(first, "CO_INFO", "Id=1 and CompName='again' and DataSourceType=1"));
            // A write that fails comes out of ImportCoInfoData as an exception.
            Assert.ThrowsAny<Exception>(() => import.ImportCoInfoData(1, target + ";Read Only=True"));
        }

        [Fact]
        public void ImportPkgClsTakesHasChildAndKeepsTheSourceCountOnReImport()
        {
            string source = Db.Create(), target = Db.Create();
            // The source names the column HasChild, while the target keeps HaveChild; the asserts
            // show the import still fills HaveChild.
            Db.Scalar(source, "alter table PKG_CLASS rename column HaveChild to HasChild");
            Db.Scalar(source, "insert into PKG_CLASS(Id,CPath,CName,HasChild,ProdCount) values(5,'01','box','1',3),(6,'01_02','lid','0',2)");
            Db.Scalar(source, Products, 3);
            // Products 1 and 2 move to sub-category 01_02 and product 3 stays in 01, so category 5
            // has one product of its own and two below it, and category 6 has two.
            Db.Scalar(source, "update PKG_INFO set CPath='01_02' where RandID<3");
            ImportPkgClass import = new ImportPkgClass { ConnectKey = source };

            // The second run finds both categories present: each adds its count less its own and its sub-categories' products.
            for (int run = 0; run < 2; run++)
            {
                Assert.True(import.ImportPkgCls(1, ProductBLL.GetProductListByCompId(1, source), target));
                Assert.Equal(1L, Db.Count(target, "PKG_CLASS", "Id=5 and HaveChild='1' and ProdCount=3"));
                Assert.Equal(1L, Db.Count(target, "PKG_CLASS", "Id=6 and ProdCount=2"));
            }
            // ImportPkgCls returns false instead of throwing when the target can't be written.
            Assert.False(import.ImportPkgCls(1, ProductBLL.GetProductListByCompId(1, source), target + ";Read Only=True"));
        }

        [Fact]
        public void ImportPkgClassExtInsertsNewIdsAndUpdatesPresentOnes()
        {
            string source = Db.Create(), target = Db.Create();
            Db.Scalar(source, "insert into PKG_CLASS_EXT(Id,PID,SName) values(1,0,'new'),(2,0,'two')");
            // Id 1 is already in the target under another name, so it must be updated, while Id 2
            // is inserted.
            Db.Scalar(target, "insert into PKG_CLASS_EXT(Id,PID,SName) values(1,0,'old')");

            new ImportComm { ConnectKey = source }.ImportPkgClassExt(target);

            Assert.Equal(2L, Db.Count(target, "PKG_CLASS_EXT"));
            Assert.Equal(1L, Db.Count(target, "PKG_CLASS_EXT", "Id=1 and SName='new'"));
            Assert.ThrowsAny<Exception>(() => new ImportComm { ConnectKey = source }.ImportPkgClassExt(target + ";Read Only=True"));
        }

        [Fact]
        public void ImportPkgInfoReplacesEveryProductPageByPage()
        {
            string source = Db.Create(), target = Db.Create();
            Db.Scalar(source, Products, 2500);
            // Two stale rows share the first product's ProdID; after the import none of them is
            // left and each ProdID appears once.
            Db.Scalar(target, "insert into PKG_INFO(ProdID,ProdName) values('P00000000001','stale'),('P00000000001','stale')");
            List<int> reported = new List<int>();
            ImportComm import = new ImportComm { ConnectKey = source };

            import.ImportPkgInfo(1, target, 7, (message, count) => reported.Add(count), 0, 100);
            import.ImportPkgInfo(1, target, 7, null, 0, 100);

            Assert.Equal(2500L, Db.Count(target, "PKG_INFO"));
            // Every row carries the version passed in, 7, rather than the source's 3, and
            // DataSourceType 1.
            Assert.Equal(2500L, Db.Count(target, "PKG_INFO", "DataSourceType=1 and Version=7"));
            Assert.Equal(2500L, (long)Db.Scalar(target, "select count(distinct ProdID) from PKG_INFO"));
            Assert.Equal(0L, Db.Count(target, "PKG_INFO", "ProdName='stale'"));
            Assert.Equal(new[] { 1 }, reported);
        }

        [Fact]
        public void ImportPkgInfoCopiesTheColumnsBothTablesHave()
        {
            string source = Db.Create(), target = Db.Create();
            // Source and target now differ: Version exists only in the target, while Extra and
            // HasWX exist only in the source.
            Db.Scalar(source, "alter table PKG_INFO drop column Version");
            Db.Scalar(source, "alter table PKG_INFO add column Extra text");
            Db.Scalar(source, "insert into PKG_INFO(ProdID,ProdName,Extra) values('P1','one','x')");
            Db.Scalar(target, "alter table PKG_INFO drop column HasWX");

            new ImportComm { ConnectKey = source }.ImportPkgInfo(1, target, -1, null, 0, 100);

            // Only the shared columns are copied; with -1 passed and no Version in the source, the
            // row has Version 0.
            Assert.Equal(1L, Db.Count(target, "PKG_INFO", "ProdID='P1' and ProdName='one' and Version=0"));
            // A page with a product that the target refuses fails whole, and P1 keeps its row.
            Db.Scalar(source, "drop view viewCompanyClass");
            // Loosen drops the source's constraints, so the source can hold a product without a
            // ProdID.
            Db.Loosen(source, "PKG_INFO");
            Db.Scalar(source, "update PKG_INFO set ProdName='two'; insert into PKG_INFO(ProdName) values('no id')");
            Assert.ThrowsAny<Exception>(() => new ImportComm { ConnectKey = source }.ImportPkgInfo(1, target, -1, null, 0, 100));
            Assert.Equal(1L, Db.Count(target, "PKG_INFO", "ProdID='P1' and ProdName='one'"));
        }

        [Fact]
        public void DetailImportKeepsTheRowsOfAProductOnTwoPages()
        {
            string source = Db.Create(), target = Db.Create();
            // IDs 2000 and 2001 both belong to P1000, the first on page one, the second on page two.
            Db.Scalar(source, "insert into PKG_INFO_PRO(ID,ProdID) with recursive n(i) as (select 1 union all select i+1 from n where i<2001) select i,printf('P%d',i/2) from n");
            ImportComm import = new ImportComm { ConnectKey = source };

            // ProdID is P followed by i/2 in integer division, so P0 has one row and P1 to P1000
            // have two each: 1 + 1000*2 = 2001 rows. Both runs must keep that count and both of
            // P1000's rows.
            for (int run = 0; run < 2; run++)
            {
                import.ImportProductPro(target, null, 0, 100);
                Assert.Equal(2001L, Db.Count(target, "PKG_INFO_PRO"));
                Assert.Equal(2L, Db.Count(target, "PKG_INFO_PRO", "ProdID='P1000'"));
            }
        }

        [Fact]
        public void DetailImportsCopyTheirRowsOnceAndDefaultIsPublic()
        {
            string source = Db.Create(), target = Db.Create();
            string[] tables = { "PKG_INFO_PRO", "PKG_INFO_SKU", "PKG_INFO_SPEC", "PKG_INFO_CONSTRAINT", "PKG_PRO_EXPLAIN", "PKG_INFO_PICTURE", "pkg_info_yb", "pkg_info_pro_compress" };
            // Row 1 has an empty ispublic, which the import turns into '1'; row 2's '0' is kept.
            Db.Scalar(source, "insert into PKG_INFO_PRO(ID,ProdID,ProName,ispublic) values(1,'P1','a',''),(2,'P1','b','0')");
            Db.Scalar(source, "insert into PKG_INFO_SKU(SkuID,ProdID,CreateDate) values('S1','P1','2024-01-01'),('S2','P1','2024-01-02')");
            Db.Scalar(source, "insert into PKG_INFO_SPEC(ID,ProdID,SkuID,CreateUser,CreateDate) values(1,'P1','S1',1,'2024-01-01'),(2,'P2','S1',1,'2024-01-01')");
            Db.Scalar(source, "insert into PKG_INFO_CONSTRAINT(ID,ProdID,SkuID,CreateUser,CreateDate) values(1,'P1','S1',1,'2024-01-01'),(2,'P2','S1',1,'2024-01-01')");
            Db.Scalar(source, "insert into PKG_PRO_EXPLAIN values(1,'P1','1','a','a',1,1,'0','0'),(2,'P2','1','b','b',1,1,'0','0')");
            Db.Scalar(source, "insert into PKG_INFO_PICTURE(Id,ProdID,PicName) values(1,'P1','a'),(2,'P2','b')");
            Db.Scalar(source, "insert into pkg_info_yb(ID,ProdID,YbName) values(1,'P1','a'),(2,'P2','b')");
            Db.Scalar(source, "insert into pkg_info_pro_compress(ID,ProdID,ProName) values(1,'P1','a'),(2,'P2','b')");
            ImportComm import = new ImportComm { ConnectKey = source };

            Action[] imports =
            {
                () => import.ImportProductPro(target, null, 0, 100), () => import.ImportProductStu(target, null, 0, 100),
                () => import.ImportPkgInfoSpec(target, null, 0, 100), () => import.ImportPkgInfoConstraint(target, null, 0, 100),
                () => import.ImportPkgProExplain(target, null, 0, 100), () => import.ImportPkgInfoPicture(target, null, 0, 100),
                () => import.ImportPkgInfoYBPicture(target, null, 0, 100), () => import.ImportPkgCompress(target, null, 0, 100)
            };

            // Each import runs twice, so a count of 2 afterwards means the second run replaced
            // rows rather than adding to them.
            for (int run = 0; run < 2; run++)
                foreach (Action runImport in imports)
                    runImport();

            foreach (string table in tables)
                Assert.Equal(2L, Db.Count(target, table));
            Assert.Equal(1L, Db.Count(target, "PKG_INFO_PRO", "ID=1 and ispublic='1'"));
            Assert.Equal(1L, Db.Count(target, "PKG_INFO_PRO", "ID=2 and ispublic='0'"));

            // A copy of each table's first row with no ProdID (pkg_info_yb takes that, so its copy has no Id either) fails
            // its page: the import reports it, and the target keeps the rows that the page had deleted.
            foreach (string table in tables)
            {
                Db.Loosen(source, table);
                // rowid 3 is the copied row, since each table held two rows before.
                Db.Scalar(source, "insert into " + table + " select * from " + table + " limit 1; update " + table + " set ProdID=null where rowid=3");
            }
            Db.Scalar(source, "update pkg_info_yb set ID=null where rowid=3");
            foreach (Action runImport in imports)
                Assert.ThrowsAny<Exception>(runImport);
            // Each table still holds its two rows, so the failed page's deletes did not stay.
            foreach (string table in tables)
                Assert.Equal(2L, Db.Count(target, table));
        }
    }
}
