using System.Collections.Generic;
using System.Linq;
using Galrarix.Data;

namespace MdImportDB.DAL
{
    /// <summary>
    /// 用户设置表 USER_SETTING：一条记录，公司名称与密钥
    /// </summary>
    public class UserSettingDAL : BaseDAL
    {
        public UserSettingDAL() : base("USER_SETTING")
        {
        }

        /// <summary>
        /// Writes the columns that are not keys to the rows that the key columns select; with no
        /// key column, to every row.
        /// </summary>
        public int Update(Col[] cols)
        {
            List<Col> sets = cols.Where(c => !c.IsKey).ToList();
            return Update(sets.Select(c => c.Name).ToList(), sets.Select(c => c.Value).ToList(),
                cols.Where(c => c.IsKey).Select(c => new SearchParameter(c.Name, c.Value)));
        }

        public int Add(Col[] cols)
        {
            return Insert(cols.Select(c => c.Name).ToList(), cols.Select(c => c.Value).ToList());
        }
    }
}
