using System;
using System.Collections.Generic;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// Any mind needs to provide an implementation of this interface.
	/// The mind then signs up for being called by a Velnelin-View bridge
	/// that will inflict it's own view instances onto the mind this
	/// interface is implemented by.
	/// </summary>
	public interface IViewFactory
	{
		/// <summary>
		/// Lists the view interface types this factory can build.
		/// </summary>
		IEnumerable<Type> SupportedViewTypes { get; }
		/// <summary>
		/// The viewType passed should be one of SupportedViewTypes.
		/// </summary>
		IView CreateView( Type viewType );

	}
}
