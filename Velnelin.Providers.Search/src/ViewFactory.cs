/*
 * Plugin factory for the search dialog's view: SupportedViewTypes offers ISearchView as its one
 * type, and CreateView returns a new SearchView for it.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Providers.Search
{
	public sealed class ViewFactory : PluginBase, IViewFactory
	{
		public ViewFactory()
			: base(new Guid("{2a9d6e41-c83b-4f07-b5e2-8d1f4a7c3e90}"), "SearchViewFactory", "Search user interface view factory")
		{
		}

		public IEnumerable<Type> SupportedViewTypes
		{
			get { return new Type[] { typeof(ISearchView) }; }
		}

		public IView CreateView(Type viewType)
		{
			Utility.EnsureConvertibleType<IView>(viewType, "viewType");
			// Only ISearchView itself matches; any other type gets an ArgumentException naming its
			// full name.
			if (viewType == typeof(ISearchView))
			{
				return new SearchView();
			}
			string err = string.Format("Unsupported view type - {0}", viewType.FullName);
			throw new ArgumentException(err, "viewType");
		}
	}
}
