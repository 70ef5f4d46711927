/*
 * A plugin that maps view types to the factory plugins that build them. Initialize registers every
 * IViewFactory from the plugin context, and before that every CreateView call throws. A lookup
 * uses the exact requested type, so a view type that no factory lists is not found, even if a
 * related type is.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;


namespace Velnelin.Application.ObjectModel
{
	public sealed class ViewRepository : PluginBase, IViewRepository
	{
		private Dictionary<Type, IViewFactory> factories;

		public ViewRepository()
			:
			base(new Guid("D38A350D-0278-4E56-8553-1C8D06D028B2"), "ViewRepository", "User interface view repository")
		{
			factories = new Dictionary<Type, IViewFactory>();
		}

		protected override void Initialize()
		{
			foreach (IViewFactory factory in Context.AllPlugins<IViewFactory>())
			{
				Register(factory);
			}
		}

		/// <summary>
		/// Each listed type must be non-null, implement IView and not already be claimed. Types
		/// added earlier in the loop stay registered if a later one fails.
		/// </summary>
		private void Register(IViewFactory factory)
		{
			Utility.EnsureNotNull(factory, "factory");

			foreach (Type type in factory.SupportedViewTypes)
			{
				if (type == null)
				{
					string rs = String.Format("Attempted to register a view factory ({0}) which contains a null view type", factory.GetType().FullName);
					throw new ArgumentException(rs, "factory");
				}

				bool ok = typeof(IView).IsAssignableFrom(type);
				if (!ok)
				{
					string rs = String.Format("Attempted to register a view factory ({0}) which contains an invalid view type ({1})", factory.GetType().FullName, type.FullName);
					throw new ArgumentException(rs, "factory");
				}

				IViewFactory registered = null;
				// A duplicate claim is refused, and the first factory's entry is kept.
				ok = !factories.TryGetValue(type, out registered);
				if (!ok)
				{
					string rs = String.Format("There is already a factory registered ({0}), which creates views of type {1}", registered.GetType().FullName, type.FullName);
					throw new ArgumentException(rs, "factory");
				}

				factories.Add(type, factory);
			}
		}

		/// <summary>
		/// Object instance factory method. Creates a view of specified type.
		/// </summary>
		/// <typeparam name="T">Type of view object to create.</typeparam>
		/// <returns>Newly instantiated view object.</returns>
		public T CreateView<T>()
			where T : IView
		{
			// Uses typeof(T) as the key, so T must itself be a registered view type.
			return CreateView<T>(typeof(T));
		}
		/// <summary>
		/// Object instance factory method. Creates a view of specified type.
		/// </summary>
		/// <param name="viewType">Type of view object to create.</param>
		/// <returns>Newly instantiated view object.</returns>
		public T CreateView<T>(Type viewType)
			where T : IView
		{
			Utility.EnsureNotNull(viewType, "viewType");
			Utility.EnsureConvertibleType<T>(viewType, "viewType");

			IViewFactory factory = null;
			// A type with no registered factory raises NotImplementedException.
			if (!factories.TryGetValue(viewType, out factory))
			{
				string rs = String.Format("There isn't a registed view factory for type {0}", viewType.FullName);
				throw new NotImplementedException(rs);
			}
			return (T)factory.CreateView(viewType);
		}
	}
}
