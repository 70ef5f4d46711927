/*
 * Base class for search result renderers: subclasses register the result types they handle through
 * AddSupportedType and implement Render to build a control for a single result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Velnelin.Core.Search
{
    public abstract class SearchResultRendererBase : PluginBase, ISearchResultRenderer
    {
        private List<Type> types_;

        protected SearchResultRendererBase(Guid id, string name) : this(id, name, string.Empty)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SearchResultRendererBase"/> class.
		/// </summary>
        protected SearchResultRendererBase(Guid id, string name, string description) : base(id, name, description) 
		{
			types_ = new List<Type>();
		}

		#region ISearchResultRenderer Members

		public abstract Control Render(ISearchResult result);

		public virtual Type[] SupportedTypes
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Returns a new array each time, so callers can't change the list; duplicate
				// registrations remain as added.
				return types_.ToArray();
			}
		}
		#endregion

		protected void AddSupportedType(Type type)
		{
            // A null type is rejected.
            Utility.EnsureNotNull(type, "type");
			types_.Add(type);
		}
    }
}
