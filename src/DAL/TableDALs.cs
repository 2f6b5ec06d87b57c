namespace MdImportDB.DAL
{
    /// <summary>
    /// 公司信息表 CO_INFO
    /// </summary>
    public class CompanyDAL : BaseDAL
    {
        public CompanyDAL() : base("CO_INFO")
        {
        }
    }

    /// <summary>
    /// 包装类别表 PKG_CLASS
    /// </summary>
    public class PkgClassDAL : BaseDAL
    {
        public PkgClassDAL() : base("PKG_CLASS")
        {
        }
    }

    /// <summary>
    /// 包装类别扩展表 PKG_CLASS_EXT
    /// </summary>
    public class PkgClassExtDAL : BaseDAL
    {
        public PkgClassExtDAL() : base("PKG_CLASS_EXT")
        {
        }
    }

    /// <summary>
    /// 产品基本信息表 PKG_INFO，按 ProdID 更新
    /// </summary>
    public class ProductDAL : BaseDAL
    {
        public ProductDAL() : base("PKG_INFO", "ProdID")
        {
        }
    }

    /// <summary>
    /// 产品属性表 PKG_INFO_PRO
    /// </summary>
    public class ProductProDAL : BaseDAL
    {
        public ProductProDAL() : base("PKG_INFO_PRO")
        {
        }
    }

    /// <summary>
    /// 产品SKU表 PKG_INFO_SKU，按 SkuID 与 ProdID 更新
    /// </summary>
    public class ProductSkuDAL : BaseDAL
    {
        public ProductSkuDAL() : base("PKG_INFO_SKU", "SkuID", "ProdID")
        {
        }
    }

    /// <summary>
    /// 包材规格表 PKG_INFO_SPEC
    /// </summary>
    public class PkgInfoSpecDAL : BaseDAL
    {
        public PkgInfoSpecDAL() : base("PKG_INFO_SPEC")
        {
        }
    }

    /// <summary>
    /// 包材约束条件表 PKG_INFO_CONSTRAINT
    /// </summary>
    public class PkgInfoConstraintDAL : BaseDAL
    {
        public PkgInfoConstraintDAL() : base("PKG_INFO_CONSTRAINT")
        {
        }
    }

    /// <summary>
    /// 包装说明表 PKG_PRO_EXPLAIN
    /// </summary>
    public class PkgProExplaninDAL : BaseDAL
    {
        public PkgProExplaninDAL() : base("PKG_PRO_EXPLAIN")
        {
        }
    }

    /// <summary>
    /// 产品图片表 PKG_INFO_PICTURE
    /// </summary>
    public class ProductPictureDAL : BaseDAL
    {
        public ProductPictureDAL() : base("PKG_INFO_PICTURE")
        {
        }
    }

    /// <summary>
    /// 原包图片表 pkg_info_yb
    /// </summary>
    public class ProdYBDAL : BaseDAL
    {
        public ProdYBDAL() : base("pkg_info_yb")
        {
        }
    }

    /// <summary>
    /// 包装压缩系数表 pkg_info_pro_compress
    /// </summary>
    public class PkgInfoProCompressDAL : BaseDAL
    {
        public PkgInfoProCompressDAL() : base("pkg_info_pro_compress")
        {
        }
    }

    /// <summary>
    /// SQLite 系统表 sqlite_master
    /// </summary>
    public class SqliteMasterDAL : BaseDAL
    {
        public SqliteMasterDAL() : base("sqlite_master")
        {
        }
    }

    /// <summary>
    /// SQLite 系统表 sqlite_master，列出库中的表
    /// </summary>
    public class SystemTableDAL : BaseDAL
    {
        public SystemTableDAL() : base("sqlite_master")
        {
        }
    }
}
