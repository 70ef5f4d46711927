/*
 * Describes one searchable target of a provider, with its identity, display data, conditions and
 * result fields.
 */
using System;
using System.Drawing;

namespace Velnelin.Core.Search
{
	public interface ISearchTemplate
	{
		ISearchProvider Provider { get; }

		Guid Id { get; }

		Type SearchTargetType { get; }

		Image Image { get; }

		string SearchTargetName { get; }


		string Name { get; }

		string Description { get; }


		/// <summary>
		/// Can be looked up by condition id or by search field.
		/// </summary>
		ISearchConditionCollection Conditions { get; }


		ISearchResultFieldCollection ResultFields { get; }
	}
}
