using System;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// A view repository is a plugin that contains view components that
	/// exchangeable within the actual application. It also contains a 
	/// factory that knows how to create instances of those view components.
	/// </summary>
	/// <remarks>
	/// <para>
	/// CAUTION: The view repository, <c>always</c> has to be added it's own
	/// assembly so that all view component implementors get the IL injection
	/// that will weave in immediate visibility into the surrounding application
	/// context.
	/// </para>
	/// <para>
	/// The reason that view repositories are treated as plugins is that the IL injection
	/// rids the shell of the need to load the plugin assembly as necessary.
	/// </para>
	/// </remarks>
	public interface IViewRepository : IPlugin
	{
		/// <summary>
		/// The generic overload infers the view type from T.
		/// </summary>
		T CreateView<T>() where T: IView;
		/// <summary>
		/// This overload builds the given viewType and returns it as T, so viewType must implement
		/// T.
		/// </summary>
		T CreateView<T>( Type viewType ) where T: IView;
	}
}
