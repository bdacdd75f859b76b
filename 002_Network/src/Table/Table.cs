/*
 * Builds column metadata from a reflected property: an upper-cased name, taken from an alias
 * attribute when one is present and otherwise from the property name, plus a flag for the
 * hexadecimal attribute; also provides an IData whose index is zero.
 */
using System.Linq;
using System.Reflection;

namespace Table{
    public class ColumnInfo{
        public ColumnInfo(PropertyInfo info){
            _info = info;
            Name = info.Name.ToUpper();
            // Upper-casing both sources means "id" and "Id" yield the same column name.
            var alias = GetAttribute<AliasAttribute>(_info);
            if (alias != null)
                Name = alias.Id.ToUpper();
            var hexadecimal = GetAttribute<HexadecimalAttribute>(_info);
            if (hexadecimal != null)
                Hexadecimal = true;
        }
        public PropertyInfo Property => _info;
        public System.Type Type => _info.PropertyType;
        public string Name { get; private set; }
        public bool Hexadecimal { get; private set; }

        private static TAttribute GetAttribute<TAttribute>(PropertyInfo info) where TAttribute : System.Attribute{
            // Looks through inherited attributes too and yields null when none exists; if several
            // match, only the first counts.
            return (info.GetCustomAttributes(typeof(TAttribute), true).FirstOrDefault() as TAttribute);
        }
        private readonly PropertyInfo _info;
    }
    public class NullIData:IData{
        public NullIData(){}
        public int Index => 0;
    }
}
