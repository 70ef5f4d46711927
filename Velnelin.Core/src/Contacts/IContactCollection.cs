/*
 * Contacts as both a typed and a data item collection; its members are redeclared with new, so
 * calls through this interface resolve without ambiguity.
 */
using System.Collections.Generic;

namespace Velnelin.Core.Contacts
{
	public interface IContactCollection : ITypedCollection<IContact>, IDataItemCollection
	{
		new int Count { get; }

		new bool Empty { get; }

		new IContact this[int index] { get; set; }

		new void Clear();

		new IEnumerator<IContact> GetEnumerator();
	}
}
