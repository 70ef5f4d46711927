/*
 * Serves localized strings grouped by key, loading each group on first request from an XML file
 * next to the entry assembly and caching it per culture. Callers reach a single Impl through
 * Instance. Group finds or creates the culture's cache under a lock on the outer dictionary, then
 * loads and stores the group under a lock on that culture's dictionary. The indexer and
 * CommonUiGroup are shortcuts to fixed group keys.
 */
using System;
using System.Collections.Generic;

using System.Reflection;
using System.IO;
using System.Xml;
using static Velnelin.Core.BugTracker;


namespace Velnelin.Core
{
	/// <summary>
	/// Localization manager. Should be thread-safe.
	/// </summary>
	public sealed class LocalizationManager
	{
		private LocalizationManager()
		{
		}//ctor

		// Public singleton entry point
		public static ILocalizationManager Instance
		{
			get
			{
				return ThreadSafeSingletonImpl<Impl>.Instance;
			}
		}//Instance

		private sealed class Impl : ILocalizationManager
		{
			//-------------------------------------------------------------------
			// Construction
			public Impl()
			{
				resources_ = new Dictionary<string, Dictionary<string, IResourceGroup>>();
			}//ctor

			//-------------------------------------------------------------------
			private const string GlobalGroupKey = "__global";
			private const string CommonUiGroupKey = "CommonUserInterfaceResources";

			//-------------------------------------------------------------------
			// ILocalizationManagerBase implementation

			/// <see cref="Velnelin.Core.ILocalizationManagerBase"/>
			public string this[string globalResourceKey]
			{
				get
				{
					Utility.EnsureNotNull(globalResourceKey, "globalResourceKey");

					return Group(GlobalGroupKey)[globalResourceKey];
				}
			}//this[]

			//-------------------------------------------------------------------
			// ILocalizationManager implementation

			/// <see cref="Velnelin.Core.ILocalizationManager"/>
			public IResourceGroup Group(string groupResourceKey)
			{
				Utility.EnsureNotNull(groupResourceKey, "groupResourceKey");

				string culture = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
				// Only en-US resources are provided.
				culture = "en-US";

				Dictionary<string, IResourceGroup> cultureResources = null;
				lock (resources_)
				{
					if (!resources_.TryGetValue(culture, out cultureResources))
					{	// Create the cache for this culture.
						cultureResources = new Dictionary<string, IResourceGroup>();
						resources_.Add(culture, cultureResources);
					}
				}

				IResourceGroup result = null;
				lock (cultureResources)
				{
					// Because loading happens inside this lock, each group is read from disk once
					// per culture; a group that came back empty is cached as well and is not
					// retried.
					if (!cultureResources.TryGetValue(groupResourceKey, out result))
					{	// cultureResources is the local cache storing loaded resource groups per culture
						result = LoadGroup(culture, groupResourceKey);
						cultureResources.Add(groupResourceKey, result);
					}
				}

				return result;
			}//Group

			/// <see cref="Velnelin.Core.ILocalizationManager"/>
			public IResourceGroup Group(Type groupType)
			{
				Utility.EnsureNotNull(groupType, "groupType");

				// Groups looked up by type use the full type name as key, for example
				// Velnelin.Core.LikeNode.
				return Group(groupType.FullName);
			}//Group

			/// <see cref="Velnelin.Core.ILocalizationManager"/>
			public IResourceGroup CommonUiGroup
			{
				get
				{
					return Group(CommonUiGroupKey);
				}
			}//CommonUiGroup

			//-------------------------------------------------------------------
			// Helpers
			private IResourceGroup LoadGroup(string culture, string groupResourceKey)
			{
				return LoadGroupImpl(culture, groupResourceKey);
			}//LoadGroup

			private IResourceGroup LoadGroupImpl(string culture, string groupResourceKey)
			{
				ResourceGroup result = new ResourceGroup(culture);

				string assemblyPath = Path.GetDirectoryName(
					Assembly.GetEntryAssembly().Location);

				string resourceFile = Path.Combine(assemblyPath, string.Format("resources.{0}.xml", culture));
				if (!File.Exists(resourceFile))
				{
					return result; // empty group
				}

				XmlDocument document = new XmlDocument();
				// With no resolver, external entities and DTDs referenced by the file are not
				// fetched.
				document.XmlResolver = null;
				try
				{
					document.Load(resourceFile);
				}
				catch (Exception ex)
				{
					Logger.ErrorFormat("Exception caught: {0}", ex.ToString());

					return result; // empty group
				}

				// Matches a group element directly under the root whose key attribute equals the
				// requested key.
				string selectMask = string.Format("group[@key='{0}']", groupResourceKey);
				XmlNode groupNode = document.DocumentElement.SelectSingleNode(selectMask);

				if (groupNode == null)
				{
					return result; // empty group
				}

				foreach (XmlNode p in groupNode.SelectNodes("item"))
				{
					// Each item's key attribute and inner text become one entry; a repeated key
					// keeps the last value, because ResourceGroup.Add overwrites.
					string key = p.Attributes["key"].InnerText;
					string value = p.InnerText;

					result.Add(key, value);
				}
				return result;
			}//LoadGroupImpl

			private Dictionary<string, // Culture name
				Dictionary<string, // Group resource key name
				IResourceGroup>> resources_;
		}//class Impl
	}//class LocalizationManager
}//namespace Velnelin.Core
