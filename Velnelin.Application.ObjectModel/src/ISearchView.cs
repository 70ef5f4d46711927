/*
 * Disposable view contract for editing a search, with criteria and simple-view switches and
 * ApplyChanges.
 */
using System;

using Velnelin.Core.Search;

namespace Velnelin.Application.ObjectModel
{
	public interface ISearchView : IView, IDisposable
	{
        bool ShowAllCriteria { get; set; }
        ISearch Search { get; set; }

        void ApplyChanges();

        bool SimpleView { set; }
	}
}
