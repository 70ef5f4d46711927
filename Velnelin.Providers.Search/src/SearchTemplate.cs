/*
 * The conditions and result fields a search provider offers for one target type. Saved searches
 * keep the ids of the template and of its conditions, so both ids stay fixed.
 */
using System;
using System.Drawing;

using Velnelin.Core;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Search
{
	internal sealed class SearchTemplate : ISearchTemplate
	{
		public SearchTemplate(ISearchProvider provider, Guid id, Type targetType, string targetName, string name, string description)
		{
			Utility.EnsureNotNull(provider, "provider");
			Utility.EnsureNotNull(targetType, "targetType");
			provider_ = provider;
			id_ = id;
			targetType_ = targetType;
			targetName_ = targetName;
			name_ = name;
			description_ = description;
			conditions_ = new SearchConditionCollection();
			resultFields_ = new SearchResultFieldCollection();
		}

		/// <summary>
		/// Adds a condition on the field, offered in the search dialog when visible, and shows the
		/// field among the results under the same name.
		/// </summary>
		public void AddCondition(string id, ISearchField field, string name, bool visible)
		{
			SearchCondition condition = new SearchCondition(new Guid(id), field, name);
			condition.Visible = visible;
			conditions_.Add(condition);
			if (visible)
			{
				resultFields_.Add(new SearchResultField(field, name));
			}
		}

		public ISearchProvider Provider
		{
			get { return provider_; }
		}

		public Guid Id
		{
			get { return id_; }
		}

		public Type SearchTargetType
		{
			get { return targetType_; }
		}

		public Image Image
		{
			get { return null; }
		}

		public string SearchTargetName
		{
			get { return targetName_; }
		}

		public string Name
		{
			get { return name_; }
		}

		public string Description
		{
			get { return description_; }
		}

		public ISearchConditionCollection Conditions
		{
			get { return conditions_; }
		}

		public ISearchResultFieldCollection ResultFields
		{
			get { return resultFields_; }
		}

		private readonly ISearchProvider provider_;
		private readonly Guid id_;
		private readonly Type targetType_;
		private readonly string targetName_;
		private readonly string name_;
		private readonly string description_;
		private readonly SearchConditionCollection conditions_;
		private readonly SearchResultFieldCollection resultFields_;
	}
}
