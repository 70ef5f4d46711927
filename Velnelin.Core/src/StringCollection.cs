/*
 * A typed string collection; the second constructor copies each string of the given sequence, in
 * order, through Add, and a null sequence throws.
 */
using System.Collections;
using System.Collections.Generic;

namespace Velnelin.Core
{
    public sealed class StringCollection : TypedCollection<string>, IStringCollection
    {
        public StringCollection()
            : base()
        {
        }

        public StringCollection(IEnumerable<string> coll)
            : base()
        {
            foreach (string s in coll)
            {
                this.Add(s);
            }
        }
    }
}
