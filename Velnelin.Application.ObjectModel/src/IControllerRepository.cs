/*
 * Plugin contract creating controllers by generic type, optionally for a given view type.
 */
using System;

using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	public interface IControllerRepository : IPlugin
	{
		T CreateController<T>() where T : IController;
		T CreateController<T>(Type viewType) where T : IController;
	}
}
