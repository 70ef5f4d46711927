/*
 * Base filter that names the properties a query should return and carries an optional bag of extra
 * attributes. The property list can come straight from names or from descriptors. Subclasses add
 * their own selection logic on top.
 */
using System.Diagnostics;
using System.Collections.Generic;

namespace Velnelin.Core
{
	public class DataFilter : IDataFilter
	{
		public DataFilter()
		{
			properties_ = new StringCollection();
		}


		public DataFilter(params string[] properties) : this()
		{
			// This is the params version. If the user uses it, it
			// must mean they already know the properties to use
			properties_.AddRange(properties);
		}


		/// <summary>
		/// When presentableOnly is true, only descriptors with the Presentable flag contribute
		/// their names; otherwise every descriptor does.
		/// </summary>
		public DataFilter(IPropertyDescriptorCollection properties, bool presentableOnly) : this()
		{
			Utility.EnsureNotNull(properties, "properties");
			foreach(IPropertyDescriptor property in properties)
			{
				if(!presentableOnly || (property.Flags & PropertyDescriptorFlags.Presentable) != 0)
				{
					properties_.Add(property.Name);
				}
			}
		}


		public IStringCollection Properties
		{
			get { return properties_; }
		}

		/// <summary>
		/// The dictionary is created on first access, with room for one entry, so filters that
		/// never use attributes never allocate it.
		/// </summary>
		public IDictionary<string, object> Attributes
		{
			get
			{
				if(attributes_ == null)
				{
					attributes_ = new Dictionary<string, object>(1);
				}
				return attributes_;
			}
		}


		/// <summary>
		/// Calls to these are removed from non-DEBUG builds, and their bodies are empty in any
		/// case.
		/// </summary>
		[Conditional("DEBUG")]
		protected void Print(string format, params object[] args)
		{
		}


		[Conditional("DEBUG")]
		protected void PrintLine(string format, params object[] args)
		{
		}


		// Data
		private StringCollection properties_;
		private Dictionary<string, object> attributes_;
	}
}
