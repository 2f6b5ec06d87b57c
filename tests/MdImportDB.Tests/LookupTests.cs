/*
 * xUnit tests that build a fresh SQLite database per test with Db.Create, seed rows with raw SQL
 * through Db.Scalar, then drive the BLL classes and check the results by querying the tables
 * again. Most BLL calls take either the connection string or a DAL whose ConnectionKeyExt is set
 * to it, so reads and writes in one test hit the same database. The last test instead creates the
 * database at a fixed file name in the base directory, where parameterless BLL calls find it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Galrarix.Data.SQLite;
using MdImportDB.BLL;
using MdImportDB.DAL;
using Xunit;

namespace MdImportDB.Tests
{
    public class LookupTests
    {
        /// <summary>
        /// Projects one column of every row to strings in table order, so assertions compare row
        /// order as well as content.
        /// </summary>
        static string[] Ids(DataTable dt, string column = "ProdID")
        {
            return dt.AsEnumerable().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void ProductBLLReadsAndChangesTheRightProducts()
        {
            string con = Db.Create();
            Db.Scalar(con, "insert into PKG_INFO(ProdID,CompID,ProdName,RandID) values('P1',1,'a',1),('P2',1,'b',2),('P3',2,'c',3)");
            ProductDAL dal = new ProductDAL { ConnectionKeyExt = con };

            // Both rows of company 1 come back, but P2 first, so this list is not returned in
            // insertion order.
            Assert.Equal(new[] { "P2", "P1" }, Ids(ProductBLL.GetProductListByCompId(1, con)));
            Assert.Equal(new[] { "P3" }, Ids(ProductBLL.GetProductInfo("P3", con)));
            Assert.True(ProductBLL.IsExist("P1", dal));
            Assert.False(ProductBLL.IsExist("P9", dal));
            Assert.Equal(3, ProductBLL.GetAllCount(con));
            Assert.Equal(3, ProductBLL.GetAllObj(con).Rows.Count);
            Assert.Equal(new[] { "P3" }, Ids(ProductBLL.GetAllObj("select * from PKG_INFO where CompID=2", con)));
            // Page index is zero-based with page size 2: page 0 yields the first two rows and page
            // 1 skips them, leaving only P3.
            Assert.Equal(new[] { "P1", "P2" }, Ids(ProductBLL.GetObjByPage(0, 2, "select ProdID from PKG_INFO", con)));
            Assert.Equal(new[] { "P3" }, Ids(ProductBLL.GetObjByPage(1, 2, "select ProdID from PKG_INFO", con)));

            DataRow row = ProductBLL.GetProductInfo("P1", con).Rows[0];
            row["ProdName"] = "changed";
            ProductBLL.Update(row, dal);
            // Db.Count returns a long, hence 1L; matching both name and id shows Update wrote back
            // to the row it was read from.
            Assert.Equal(1L, Db.Count(con, "PKG_INFO", "ProdName='changed' and ProdID='P1'"));

            ProductBLL.Delete("P1", dal);
            Assert.Equal(new[] { "P2", "P3" }, Ids(ProductBLL.GetAllObj("select * from PKG_INFO order by ProdID", con)));
            // The int overload removed P3, the only row with CompID 2, and kept P2, whose RandID
            // is 2, so it deletes by company rather than by RandID.
            ProductBLL.Delete(2, dal);
            Assert.Equal(new[] { "P2" }, Ids(ProductBLL.GetAllObj(con)));
        }

        [Fact]
        public void PropertiesAndSkusOfAProductAreFoundByBothKeys()
        {
            string con = Db.Create();
            Db.Scalar(con, "insert into PKG_INFO_PRO(ID,ProdID) values(1,'P1'),(2,'P1'),(3,'P2')");
            Db.Scalar(con, "insert into PKG_INFO_SKU(SkuID,ProdID,SkuName) values('S1','P1','a'),('S1','P2','b'),('S2','P1','c')");
            ProductSkuDAL skuDal = new ProductSkuDAL { ConnectionKeyExt = con };

            ProductProBLL.DeleteByProductId("P1", new ProductProDAL { ConnectionKeyExt = con });
            // Both property rows of P1 are gone and the P2 row stays, so only the product id
            // selects the rows.
            Assert.Equal(new[] { "3" }, Ids(ProductProBLL.GetAllObj(con), "ID"));

            // SKUs are keyed by the SkuID and ProdID pair: S1 exists for P2, while S2 exists only
            // for P1.
            Assert.True(ProductStuBLL.IsExist("S1", "P2", skuDal));
            Assert.False(ProductStuBLL.IsExist("S2", "P2", skuDal));
            DataRow row = ProductStuBLL.GetAllObj("select * from PKG_INFO_SKU where SkuID='S1' and ProdID='P2'", con).Rows[0];
            row["SkuName"] = "changed";
            ProductStuBLL.Update(row, skuDal);
            // Ordering by rowid keeps insertion order, so the check shows that only the S1 row of
            // P2 changed.
            Assert.Equal(new[] { "a", "changed", "c" }, Ids(ProductStuBLL.GetAllObj("select * from PKG_INFO_SKU order by rowid", con), "SkuName"));

            // S1 of P1 goes, S1 of P2 stays.
            ProductStuBLL.Delete("S1", "P1", skuDal);
            Assert.Equal(new[] { "changed", "c" }, Ids(ProductStuBLL.GetAllObj("select * from PKG_INFO_SKU order by rowid", con), "SkuName"));
            // Removes every remaining SKU of P1, here S2, leaving the single P2 row.
            ProductStuBLL.DeleteAllByPkgId("P1", skuDal);
            Assert.Equal(new[] { "P2" }, Ids(ProductStuBLL.GetAllObj(con)));
        }

        [Fact]
        public void OtherTablesAreFoundChangedAndDeletedById()
        {
            string con = Db.Create();
            Db.Scalar(con, "insert into PKG_INFO_SPEC(ID,ProdID,SkuID,V1,CreateUser,CreateDate) values(1,'P1','S1','a',1,'2024-01-01'),(2,'P1','S2','b',1,'2024-01-01')");
            Db.Scalar(con, "insert into PKG_INFO_PICTURE(Id,ProdID) values(1,'P1'),(2,'P1')");
            PkgInfoSpecDAL specDal = new PkgInfoSpecDAL { ConnectionKeyExt = con };
            ProductPictureDAL pictureDal = new ProductPictureDAL { ConnectionKeyExt = con };

            Assert.True(PkgInfoSpecBLL.IsExist("2", specDal));
            // IsExist also accepts a connection string instead of a DAL.
            Assert.False(PkgInfoSpecBLL.IsExist("3", con));
            DataRow row = PkgInfoSpecBLL.GetAllObj("select * from PKG_INFO_SPEC where ID=1", con).Rows[0];
            row["V1"] = "changed";
            PkgInfoSpecBLL.Update(row, specDal);
            PkgInfoSpecBLL.Delete("2", specDal);
            // Only row 1 remains, carrying the updated V1, so Update and Delete each touched just
            // their own id.
            Assert.Equal(new[] { "changed" }, Ids(PkgInfoSpecBLL.GetAllObj(con), "V1"));

            // Pictures are looked up by an int id, and deleting id 2 leaves id 1 in place.
            Assert.True(ProductPictureBLL.IsExist(2, pictureDal));
            ProductPictureBLL.Delete(2, pictureDal);
            Assert.False(ProductPictureBLL.IsExist(2, pictureDal));
            Assert.True(ProductPictureBLL.IsExist(1, pictureDal));

            Db.Scalar(con, "insert into pkg_info_yb(ID,ProdID,YbName) values(1,'P1','a')");
            // The yb table is read through GetAllIndustrys; the single seeded row is the one
            // updated.
            row = ProdYBBLL.GetAllIndustrys(con).Rows[0];
            row["YbName"] = "changed";
            ProdYBBLL.Update(row, new ProdYBDAL { ConnectionKeyExt = con });
            Assert.Equal(new[] { "changed" }, Ids(ProdYBBLL.GetAllIndustrys(con), "YbName"));
        }

        [Fact]
        public void CallsBetweenBeginAndRollbackShareOneTransaction()
        {
            string con = Db.Create();
            Db.Scalar(con, "insert into PKG_INFO_PICTURE(Id,ProdID) values(1,'P1')");
            ProductPictureDAL dal = new ProductPictureDAL { ConnectionKeyExt = con };
            DataRow row = ProductPictureBLL.GetAllObj(con).Rows[0];
            row["Id"] = 2;

            // This rollback runs with no transaction begun, and the test expects it to pass
            // without throwing.
            dal.RollbackCommand();
            dal.BeginCommand();
            ProductPictureBLL.InsertNewData(row, dal);
            // The insert is visible through the same DAL while its transaction is open.
            Assert.True(ProductPictureBLL.IsExist(2, dal));
            dal.RollbackCommand();

            // After rollback the inserted id 2 is gone, so the insert ran inside the transaction
            // started by BeginCommand.
            Assert.False(ProductPictureBLL.IsExist(2, dal));
        }

        [Fact]
        public void PackageChecksLookAtTheTablesThere()
        {
            string con = Db.Create();
            Db.Scalar(con, "insert into pkg_info_pro_compress(ProdID,ProName) values('P1','a')");

            Assert.True(SqliteMasterBLL.IsExists("pkg_info_pro_compress", con));
            Assert.False(SqliteMasterBLL.IsExists("no_table", con));
            // IsNewPack is true while PKG_PRO_EXPLAIN and pkg_info_pro_compress both exist in the
            // schema from Db.Create.
            Assert.True(SystemTableBLL.IsNewPack(con));
            Assert.Equal(new[] { "P1" }, Ids(PkgInfoProCompressBLL.GetAllIndustrys("select * from pkg_info_pro_compress", con)));

            Db.Scalar(con, "drop table PKG_PRO_EXPLAIN");
            Db.Scalar(con, "drop table pkg_info_pro_compress");
            Assert.False(SystemTableBLL.IsNewPack(con));
            // With the table dropped, GetAllIndustrys returns null instead of throwing.
            Assert.Null(PkgInfoProCompressBLL.GetAllIndustrys("select * from pkg_info_pro_compress", con));
        }

        [Fact]
        public void ImportCompressWorksThroughTheDalItIsGiven()
        {
            string con = Db.Create();
            Db.Scalar(con, "insert into pkg_info_pro_compress(ID,ProdID,ProName) values(1,'P1','a')");
            PkgInfoProCompressDAL dal = new PkgInfoProCompressDAL { ConnectionKeyExt = con };
            DataRow row = ImportCompress.GetAllIndustrys(con).Rows[0];

            Assert.True(ImportCompress.IsExist(1, dal));
            Assert.False(ImportCompress.IsExist(2, dal));
            row["ProName"] = "changed";
            // Update is given the table's column list from the same DAL, and writes back to the
            // row matching ID 1.
            ImportCompress.Update(row, dal.GetCurrentTableColumns(), dal);
            Assert.Equal(1L, Db.Count(con, "pkg_info_pro_compress", "ID=1 and ProName='changed'"));

            row["ID"] = 2;
            // With ID changed to 2, InsertNewData adds a second row that copies the other values,
            // including the changed ProName.
            ImportCompress.InsertNewData(row, dal.GetCurrentTableColumns(), dal);
            Assert.Equal(1L, Db.Count(con, "pkg_info_pro_compress", "ID=2 and ProdID='P1' and ProName='changed'"));
        }

        [Fact]
        public void LocalLibraryGivesTheHighestVersionAndKeepsOneUserSetting()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mdpartslibrary.db");
            // The file sits in the base directory under this name, and DataConn.GetSingle must
            // build the same connection string from that name and folder.
            string con = Db.Create(path);
            Assert.Equal(con, DataConn.GetSingle("mdpartslibrary.db", AppDomain.CurrentDomain.BaseDirectory));

            // GetMaxVersion takes no connection, so it reads the local library file, and gives 0
            // while PKG_INFO is empty.
            Assert.Equal(0, ProductBLL.GetMaxVersion());
            Db.Scalar(con, "insert into PKG_INFO(ProdID,Version) values('P1',3),('P2',9)");
            Assert.Equal(9, ProductBLL.GetMaxVersion());

            UserSettingBLL.Add("first", "key1");
            UserSettingBLL.Add("second", "key2");
            DataTable settings = UserSettingBLL.GetUserSetting().Tables[0];
            // After two Add calls only the second setting remains, with its COMPNAME and KEY.
            Assert.Equal(new[] { "second" }, Ids(settings, "COMPNAME"));
            Assert.Equal("key2", settings.Rows[0]["KEY"]);
        }
    }
}
