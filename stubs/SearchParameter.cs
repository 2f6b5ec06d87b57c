// Stand-in for the maker's shared framework (Galrarix.Data): a search condition as MdImportDB builds it.
namespace Galrarix.Data
{
    /// <summary>
    /// Comparison of a search condition; Equal and EQ are one comparison under two names.
    /// </summary>
    public enum OperateChar
    {
        Equal,
        EQ = Equal
    }

    /// <summary>
    /// How a search condition joins the one before it.
    /// </summary>
    public enum LogicChar
    {
        And,
        Or
    }

    /// <summary>
    /// One condition of a where clause: column, value, comparison and the logic that joins it to
    /// the condition before it.
    /// </summary>
    public class SearchParameter
    {
        public SearchParameter(string name, object value, OperateChar operate = OperateChar.Equal, LogicChar logic = LogicChar.And)
        {
            Name = name;
            Value = value;
            Operate = operate;
            Logic = logic;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }

        public OperateChar Operate { get; private set; }

        public LogicChar Logic { get; private set; }
    }
}
