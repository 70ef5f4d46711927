/*
 * Holds search conditions in order and keeps a side index from each condition's Id to the
 * condition, so lookup by id needs no scan.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core.Search
{
	public sealed class SearchConditionCollection
		: TypedCollection<ISearchCondition>, ISearchConditionCollection
	{
		private Dictionary<Guid, ISearchCondition> byId_;

		public SearchConditionCollection()
		{
			byId_ = new Dictionary<Guid, ISearchCondition>();
		}

		/// <summary>
		/// Returns null when no condition has the id.
		/// </summary>
		public ISearchCondition GetById(Guid id)
		{
			ISearchCondition item = null;
			byId_.TryGetValue(id, out item);
			return item;
		}

		/// <summary>
		/// Matches by reference first, otherwise by equal field name and type; returns the first
		/// match or null.
		/// </summary>
		public ISearchCondition GetBySearchField(ISearchField field)
		{
			foreach (ISearchCondition sc in this)
				if (sc.Field == field || sc.Field.Name == field.Name && sc.Field.Type == field.Type)
					return sc;
			return null;
		}

		protected override void OnChanged(CollectionChangedAction action, object element)
		{
			base.OnChanged(action, element);
			// The index is filled on add; a second condition whose Id is already present makes
			// Dictionary.Add throw ArgumentException.
			switch (action)
			{
				case CollectionChangedAction.Add:
					ISearchCondition sc = (ISearchCondition)element;
					byId_.Add(sc.Id, sc);
					break;
				case CollectionChangedAction.Remove:
					byId_.Remove(((ISearchCondition)element).Id);
					break;
				default:
					byId_.Clear();
					foreach (ISearchCondition c in this)
						if (!byId_.ContainsKey(c.Id))
							byId_.Add(c.Id, c);
					break;
			}
		}
	}
}
