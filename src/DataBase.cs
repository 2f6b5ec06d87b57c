/*
 * Builds a new password-protected SQLite database that holds the empty schema the importer writes
 * into. CreateDataBase creates the file at dbPath, opens it through connStr and sets the password.
 * It then points the static SQLiteHelper at the same connection string and runs, one call per
 * statement, the CREATE statements held in the private string fields below. Only CreateDataBase
 * reads those fields, and it runs the view statement after the three tables the view joins.
 */
using Galrarix.Data.SQLite;
using System;
using System.Data.SQLite;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace MdImportDB.BLL
{
    public static class DataBase
    {

        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="connStr"></param>
        public static void CreateDataBase(string dbPath, string connStr)
        {
            // dbPath and connStr must name the same file, because the file is created from the
            // path but every later step reaches it only through the connection string.
            SQLiteConnection.CreateFile(dbPath);
            var sqlCon = new SQLiteConnection(connStr);

            // The connection has to be open before ChangePassword can set the password on the
            // newly created, still empty file.
            sqlCon.Open();
            sqlCon.ChangePassword("DB_PASSWORD_PLACEHOLDER");
            //执行Sql创建表
            SQLiteHelper.ConnectionString = connStr;
            // SQLiteHelper.ConnectionString is static, so it stays set to connStr after this
            // method returns. A statement that throws ends the method there, and the tables
            // already created stay in the file.
            SQLiteHelper.Execute(CO_INFO);
            SQLiteHelper.Execute(PKG_INFO);
            SQLiteHelper.Execute(PKG_INFO_PICTURE);
            SQLiteHelper.Execute(PKG_INFO_SKU);
            SQLiteHelper.Execute(PKG_INFO_PRO);
            SQLiteHelper.Execute(PKG_CLASS);
            SQLiteHelper.Execute(PKG_CLASS_EXT);
            SQLiteHelper.Execute(PKG_BRANK);
            SQLiteHelper.Execute(PKG_INDUSTRY);
            SQLiteHelper.Execute(LINK_BRANK_INDUSTRY);
            SQLiteHelper.Execute(LINK_CLASS_INDUSTRY);
            SQLiteHelper.Execute(LINK_CLASS_BRANK);
            // The view joins pkg_class, pkg_info and Co_Info, which are all created earlier in
            // this sequence; SQLite matches these names to PKG_CLASS, PKG_INFO and CO_INFO
            // regardless of case.
            SQLiteHelper.Execute(PKG_VIEWCOMPANYCLASS);
            SQLiteHelper.Execute(PKG_INFO_YB);
            SQLiteHelper.Execute(PKG_INFO_SPEC);
            SQLiteHelper.Execute(PKG_PRO_EXPLAIN);
            SQLiteHelper.Execute(PKG_INFO_CONSTRAINT);
            SQLiteHelper.Execute(USER_SETTING);
            SQLiteHelper.Execute(PKG_INFO_PRO_COMPRESS);
            sqlCon.Close();  
        }

        /// <summary>
        /// This company table has the DataSourceType column that ImportCoInfo sets to 1. SQLite
        /// does not enforce declared lengths such as text(12), so longer values are still stored.
        /// </summary>
        private static string CO_INFO = "CREATE TABLE[CO_INFO]([Id]integer NOT NULL PRIMARY KEY AUTOINCREMENT,[Mdt]text(12),[CompName]text(150),[Province]text(20),[City]text(20),[District]text(20),[PostCode]text(6),[Address]text(150),[MainUser]text(30),[Phone]text,[EMail]text(150),[Tel]text(20),[Fax]text,[MainProduct]text,[AppArea]text,[Remark]text(300),[Domain]text(50),[JoinLevel]text,[CreateDate]text,[CreateUser]integer,[State]text,[RandID]integer,[ProdCount]integer,[DataSourceType]integer)";
        private static string LINK_BRANK_INDUSTRY = "CREATE TABLE[LINK_BRANK_INDUSTRY]([Id]integer NOT NULL PRIMARY KEY AUTOINCREMENT,[BkID]integer NOT NULL,[IndID]text,[IndPath]text)";
        private static string LINK_CLASS_BRANK = "CREATE TABLE[LINK_CLASS_BRANK]([Id]integer NOT NULL PRIMARY KEY AUTOINCREMENT,[CID]integer NOT NULL,[CPath]text(50),[BkID]integer)";
        private static string LINK_CLASS_INDUSTRY = "CREATE TABLE[LINK_CLASS_INDUSTRY]([Id]integer NOT NULL PRIMARY KEY AUTOINCREMENT,[CID]integer NOT NULL,[CPath]text(50),[IndID]text,[IndPath]text(50))";
        private static string PKG_BRANK = "CREATE TABLE[PKG_BRANK]([Id]integer NOT NULL PRIMARY KEY AUTOINCREMENT,[BkName]text(50),[BkIntro]text(500),[State]text(1),[CreateDate]datetime,[CreateUser]integer,[BkKey]text,[ProdCount]integer)";
        /// <summary>
        /// Neither PKG_CLASS nor PKG_CLASS_EXT has a primary key or autoincrement, so each Id comes
        /// from the imported data and the schema does not reject duplicates.
        /// </summary>
        private static string PKG_CLASS = "CREATE TABLE[PKG_CLASS]([Id]integer NOT NULL,[PID]integer,[CPath]text(50),[CName]text(50),[CKey]text(150),[SortID]integer,[CreateDate]datetime,[CreateUser]text,[HaveChild]text(1),[State]text(1),[ProdCount]integer,ProSortBy nvarchar(500))";
        private static string PKG_CLASS_EXT = "CREATE TABLE[PKG_CLASS_EXT]([Id]integer NOT NULL,[PID]integer NOT NULL,[CompID]integer,[SPath]text(50),[SName]text(50),[SKey]text(150),[SortID]integer,[CreateDate]datetime,[CreateUser]integer,[HaveChild]text(1),[ProdCount]integer,[DirType] char(1))";
        private static string PKG_INDUSTRY = "CREATE TABLE[PKG_INDUSTRY]([Id]integer NOT NULL PRIMARY KEY AUTOINCREMENT,[PID]integer NOT NULL,[IndPath]text(50),[IndName]text(50),[IndKey]text(150),[SortID]integer,[CreateDate]datetime,[CreateUser]integer,[HaveChild]text,[State]text,[ProdCount]integer)";
        /// <summary>
        /// ProdID is NOT NULL but not unique here, and each product child table carries a matching
        /// ProdID column.
        /// </summary>
        private static string PKG_INFO = "CREATE TABLE[PKG_INFO]([ProdID]text(12)NOT NULL,[CompID]integer,[CID]integer,[CPath]text(50),[SID]integer,[SPath]text(50),[BkID]text,[IndID]text,[IndPath]text(50),[ProdName]text(150),[PromoteName]text(150),[CreateDate]text,[CreateUser]text,[PublishDate]text,[PublishUser]integer,[RandID]integer,[HasParamRef]text(1),[ProdBrief]text,[HasWX]text,[ProdType]text,[DataSourceType]integer,[Version]integer)";
        private static string PKG_INFO_PICTURE = "CREATE TABLE[PKG_INFO_PICTURE]([Id]integer NOT NULL PRIMARY KEY AUTOINCREMENT,[ProdID]text(12)NOT NULL,[PicName]text(150),[PicPath]text,[State]text(1),[SortID]integer,[EntityPicPath]text(150))";
        private static string PKG_INFO_PRO = "CREATE TABLE[PKG_INFO_PRO]([ID]integer NOT NULL,[ProdID]text NOT NULL,[SkuID]text(4),[ProID]integer,[ProName]text(50),[ProKind]text(1),[SortID]integer,[ProValue]text(150),[ProSource]text(1),[ProName2]text(50),[ispublic] char(1))";
        private static string PKG_INFO_SKU = "CREATE TABLE[PKG_INFO_SKU]([SkuID]varchar(4)NOT NULL,[ProdID]varchar NOT NULL,[SkuName]nvarchar(254),[CreateDate]datetime,[CreateUser]integer,[Sales]integer,[State]varchar(1))";
        /// <summary>
        /// Returns every CO_INFO column plus the class Id as classId and its cpath, one row per
        /// product. The inner joins drop any product that lacks either a matching class or a
        /// matching company.
        /// </summary>
        private static string PKG_VIEWCOMPANYCLASS = "CREATE VIEW [viewCompanyClass] AS select a.ID classId,a.cpath,c.* from pkg_class a inner join pkg_info b on a.ID= b.CID inner join  Co_Info c on b.CompID= c.ID";
        private static string PKG_INFO_YB = "CREATE TABLE [pkg_info_yb] ( [ID] int,[ProdID] char(12),[YbName] varchar(50), [YbPath] varchar(150), [YbSize] varchar(15), [ImgPath] varchar(150),[DownTimes] int,[CreateDate] datetime, [CreateUser] int, [SortID] int, [SPath] varchar(50), [SID] int)";
        private static string PKG_INFO_SPEC = "CREATE TABLE [PKG_INFO_SPEC] ([ID] int NOT NULL,[ProdID] char(12) NOT NULL,[SkuID] char(4) NOT NULL,[V1] varchar(100), [V2] varchar(100), [V3] varchar(100), [CreateUser] int NOT NULL, [CreateDate] datetime NOT NULL)";
        private static string PKG_PRO_EXPLAIN = "CREATE TABLE[PKG_PRO_EXPLAIN] ([ID] int NOT NULL, [ProdID] char(12) NOT NULL,[ParamKind] char(1) NOT NULL,[ParamName] varchar(50) NOT NULL,[TrueParamName] varchar(50) NOT NULL,[RuleOrderBy] int NOT NULL, [ViewOrderBy] int NOT NULL, [IsMoreValue] char(1) NOT NULL,[IsSpecValue] char(1) NOT NULL)";
        private static string PKG_INFO_CONSTRAINT = "CREATE TABLE[PKG_INFO_CONSTRAINT] ([ID] int NOT NULL, [ProdID] char(12) NOT NULL,[SkuID] char(4) NOT NULL,[V1] varchar(100), [V2] varchar(100),[V3] varchar(100), [V4] varchar(100), [V5] varchar(100), [V6] varchar(100), [V7] varchar(100), [CreateUser] int NOT NULL, [CreateDate] datetime NOT NULL)";
        private static string USER_SETTING = "CREATE TABLE[USER_SETTING] ([COMPNAME]CHAR(50) NOT NULL,[KEY] CHAR(32) NOT NULL)";
        private static string PKG_INFO_PRO_COMPRESS= "CREATE TABLE[pkg_info_pro_compress] ([ID] integer NOT NULL PRIMARY KEY AUTOINCREMENT,[ProdID] varchar(12), [SkuID] varchar(4), [ProName] varchar(254), [ProValue] varchar(254), [ProClass] varchar(254))";

    }
}
