/*
 * A plugin that maps controller types to the factory plugins that build them. Initialize takes
 * every IControllerFactory from the plugin context and registers each type that factory supports.
 * Before that the map is empty, and every CreateController call throws. A lookup matches only the
 * exact registered type, so a type not listed by some factory is not found, even if it is related
 * to one that is.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;


namespace Velnelin.Application.ObjectModel
{
	public sealed class ControllerRepository : PluginBase, IControllerRepository
	{
		/// <summary>
		/// Keyed by controller Type, with exactly one factory for each type.
		/// </summary>
		private Dictionary<Type, IControllerFactory> factories;

		public ControllerRepository()
			:
			base(new Guid("FD9CEC7C-AEA6-4F13-8480-9B5116ACF5D3"), "ControllerRepository", "User interface controller repository")
		{
			factories = new Dictionary<Type, IControllerFactory>();
		}

		protected override void Initialize()
		{
			foreach (IControllerFactory factory in Context.AllPlugins<IControllerFactory>())
			{
				Register(factory);
			}
		}

		/// <summary>
		/// Each listed type must be non-null, implement IController and not already be claimed.
		/// Types added earlier in the loop stay registered if a later one fails.
		/// </summary>
		private void Register(IControllerFactory factory)
		{
			Utility.EnsureNotNull(factory, "factory");

			foreach (Type type in factory.SupportedControllerTypes)
			{
				if (type == null)
				{
					string rs = String.Format("Attempted to register a controller factory ({0}) which contains a null controller type", factory.GetType().FullName);
					throw new ArgumentException(rs, "factory");
				}

				bool ok = typeof(IController).IsAssignableFrom(type);
				if (!ok)
				{
					string rs = String.Format("Attempted to register a controller factory ({0}) which contains an invalid controller type ({1})", factory.GetType().FullName, type.FullName);
					throw new ArgumentException(rs, "factory");
				}

				IControllerFactory registered = null;
				// A second factory that claims the same type is refused, and the first factory's
				// entry is kept.
				ok = !factories.TryGetValue(type, out registered);
				if (!ok)
				{
					string rs = String.Format("There is already a factory registered ({0}), which creates controllers of type {1}", registered.GetType().FullName, type.FullName);
					throw new ArgumentException(rs, "factory");
				}

				factories.Add(type, factory);
			}
		}

		/// <summary>
		/// Object instance factory method. Creates a ccontroller of specified type.
		/// </summary>
		/// <typeparam name="T">Type of controller object to create.</typeparam>
		/// <returns>Newly instantiated controller object.</returns>
		public T CreateController<T>()
			where T : IController
		{
			// Passes typeof(T), so T itself must be a type some factory registered.
			return CreateController<T>(typeof(T));
		}
		/// <summary>
		/// Object instance factory method. Creates a controller of specified type.
		/// </summary>
		/// <param name="controllerType">Type of controller object to create.</param>
		/// <returns>Newly instantiated controller object.</returns>
		public T CreateController<T>(Type controllerType)
			where T : IController
		{
			Utility.EnsureNotNull(controllerType, "controllerType");
			Utility.EnsureConvertibleType<T>(controllerType, "controllerType");

			IControllerFactory factory = null;
			// A type with no registered factory raises NotImplementedException rather than
			// ArgumentException.
			if (!factories.TryGetValue(controllerType, out factory))
			{
				string rs = String.Format("There isn't a registed controller factory for type {0}", controllerType.FullName);
				throw new NotImplementedException(rs);
			}
			return (T)factory.CreateController(controllerType);
		}
	}
}
