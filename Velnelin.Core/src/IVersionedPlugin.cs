namespace Velnelin.Core {
	using System;

	public interface IVersionedPlugin : IPlugin {
		/// <summary>
		/// Plugin's version
		/// </summary>
		Version Version {
			// Lets the host tell plugin versions apart.
			get;
		}
	} // IVersionedPlugin
}
