// Stand-in for the maker's shared framework (Galrarix.Data): a column and its value for a write.
namespace Galrarix.Data
{
    /// <summary>
    /// A column and the value to write to it; a key column selects the rows instead of being
    /// written.
    /// </summary>
    public class Col
    {
        public Col(string name, object value, bool isKey)
        {
            Name = name;
            Value = value;
            IsKey = isKey;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }

        public bool IsKey { get; private set; }
    }
}
