using System.Collections.Generic;

namespace Velnelin.Core
{
	/// <summary>
	/// Encapsulates a resource group (the one which contains the actually loaded resource
	/// items).
	/// </summary>
	internal sealed class ResourceGroup : IResourceGroup
	{
		//-------------------------------------------------------------------
		public ResourceGroup(string culture)
		{
			resources_ = new Dictionary<string, string>();
			culture_ = culture;
		}//ctor

		/// <summary>
		/// Add new item to this resource group.
		/// </summary>
		/// <param name="key">Must be fully qualified resource key name.</param>
		/// <param name="value">The value of the resource.</param>
		/// <remarks>
		/// N.B. If resource by given key already exists in the group, it's overriden
		/// with the <paramref name="value"/>.
		/// </remarks>
		public void Add(string key, string value)
		{
			resources_[key] = value;
		}//Add

		//-------------------------------------------------------------------
		// IResourceGroup implementation

		/// <see cref="Velnelin.Core.IResourceGroup"/>
		public string this[string resourceKey]
		{
			get
			{
				string result = null;

				if (!resources_.TryGetValue(resourceKey, out result))
				{
					// A missing key gives a visible placeholder and never null: culture en-US and
					// key Ok give "<<en-US:Ok>>".
					result = string.Format("<<{0}:{1}>>", culture_, resourceKey);
				}

				return result;
			}
		}//this[]

		/// <see cref="Velnelin.Core.IResourceGroup"/>
		public string Caption(string partialResourceKey)
		{
			return GetPartialResource(partialResourceKey, "caption");
		}//Caption

		/// <see cref="Velnelin.Core.IResourceGroup"/>
		public string ToolTip(string partialResourceKey)
		{
			return GetPartialResource(partialResourceKey, "tooltip");
		}//ToolTip

		/// <see cref="Velnelin.Core.IResourceGroup"/>
		public string CommandCaption(string partialResourceKey)
		{
			// The key "Save" looks up "Save.command.caption".
			return Caption(partialResourceKey + ".command");
		}//CommandCaption

		/// <see cref="Velnelin.Core.IResourceGroup"/>
		public string CommandToolTip(string partialResourceKey)
		{
			return ToolTip(partialResourceKey + ".command");
		}//CommandToolTip

		//-------------------------------------------------------------------
		// Helpers

		private string GetPartialResource(string partialResourceKey, string resourceTypeSuffix)
		{
			// Construct full resource key name
			string fullResKey = string.Format("{0}.{1}",
				partialResourceKey, resourceTypeSuffix);

			// The full key is partial key, dot, suffix: "Ok" and "tooltip" give "Ok.tooltip".
			return this[fullResKey];
		}//GetPartialResource

		// Attributes
		private Dictionary<string, string> resources_;
		private string culture_;
	}//class ResourceGroup
}//namespace Velnelin.Core
