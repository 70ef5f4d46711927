using System;

namespace Velnelin.Core.Search
{
    /// <summary>
    /// A search field that tracks a date/time .
    /// </summary>
    public class DateSearchField : SearchFieldBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DateSearchField"/> class.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        public DateSearchField(string name) : base(name, SearchFieldType.DateTime)
		{
		}
    }
}
