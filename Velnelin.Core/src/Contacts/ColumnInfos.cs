/*
 * Maps column names to their display state and saves the whole map as a property collection. There
 * is one property per column, named by the key, whose first value is that column's own serialized
 * collection.
 */
using System.Collections.Generic;

namespace Velnelin.Core.Contacts {
    /// <summary>
    /// The display state of a grid's columns, by column name.
    /// </summary>
    public sealed class ColumnInfos : Dictionary<string, ColumnInfo>, IPropertySerializable {
        public void Deserialize(IPropertyCollection collection) {
            // Clearing first stops columns missing from the saved state from surviving from
            // before.
            Clear();
            foreach (IProperty property in collection.Values) {
                ColumnInfo info = new ColumnInfo();
                info.Deserialize((IPropertyCollection)property.Values[0]);
                // The indexer assignment means a repeated name keeps the last info instead of
                // throwing.
                this[property.Name] = info;
            }
        }

        public IPropertyCollection Serialize() {
            PropertyCollection collection = new PropertyCollection();
            foreach (KeyValuePair<string, ColumnInfo> pair in this)
                collection.Add(new Property(pair.Key, pair.Value.Serialize()));
            return collection;
        }
    }
}
