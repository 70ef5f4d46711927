/*
 * Base for plugins that turn a search-result item into a Windows Forms control. Subclasses
 * implement Render and register the item types they handle through AddSupportedType, and
 * SupportedTypes reports those types.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;


namespace Velnelin.Core.Search
{
	public abstract class SearchResultItemRendererBase : PluginBase, ISearchResultItemRenderer
	{
		#region Construction
		public abstract Control Render(IDataItem item);


		protected SearchResultItemRendererBase(Guid id, string name) : this(id, name, string.Empty)
		{
		}


		protected SearchResultItemRendererBase(Guid id, string name, string description) : base(id, name, description)
		{
			types_ = new List<Type>();
		}
		#endregion


		#region Protected methods
		protected void AddSupportedType(Type type)
		{
			Utility.EnsureNotNull(type, "type");
			// Duplicates are not filtered, so registering a type twice lists it twice.
			types_.Add(type);
		}
		#endregion


		#region ISearchResultItemRenderer implementation
		public virtual Type[] SupportedTypes
		{
			// Returns a new array on each call, so callers cannot change the registered list
			// through it.
			get { return types_.ToArray(); }
		}
		#endregion


		#region Data
		private List<Type> types_;
		#endregion
	}
}
