/*
 * Plugin factory for search controllers: SupportedControllerTypes offers ISearchController as its
 * one type, and CreateController returns a new SearchController for that type.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Providers.Search
{
	public sealed class ControllerFactory : PluginBase, IControllerFactory
	{
		public ControllerFactory()
			: base(new Guid("{c6f18b27-4e9a-4d35-8b0c-7e3a5d2f9b14}"), "SearchControllerFactory", "Search controller factory")
		{
		}

		public IEnumerable<Type> SupportedControllerTypes
		{
			get { return new Type[] { typeof(ISearchController) }; }
		}

		public IController CreateController(Type controllerType)
		{
			Utility.EnsureNotNull(controllerType, "controllerType");
			// The match is by exact type identity, so any other type ends in the ArgumentException
			// below, which names the type's full name.
			if (controllerType == typeof(ISearchController))
			{
				return new SearchController();
			}
			string err = string.Format("Unsupported controller type - {0}", controllerType.FullName);
			throw new ArgumentException(err, "controllerType");
		}
	}
}
