/*
 * Base for plugins that accept an untyped configuration object, stored by Configure and read by
 * subclasses through Configuration. The three-argument constructor permits null, and the
 * four-argument constructor can forbid it.
 */
using System;

namespace Velnelin.Core
{
	public abstract class ConfigurablePluginBase : PluginBase, IConfigurable
	{
		private object configuration;
		private bool allowNullConfiguration;

		protected ConfigurablePluginBase(Guid id, string name, string description) : this(id, name, description, true)
		{
		}

		protected ConfigurablePluginBase(Guid id, string name, string description, bool allowNullConfiguration) : base(id, name, description)
		{
			this.allowNullConfiguration = allowNullConfiguration;
		}

		#region IConfigurable Members

		public void Configure(object configuration)
		{
			// Null is rejected only when the constructor disallowed it; otherwise it overwrites
			// any earlier configuration.
			if (!allowNullConfiguration && configuration == null )
				throw new ArgumentNullException("configuration");

			this.configuration = configuration;
		}

		protected object Configuration
		{
			get { return configuration; }
		}

		#endregion
	}
}
