namespace Velnelin.Core {
	/// <summary>
	/// Generic interface suitable for configuring an object.
	/// </summary>
	public interface IConfigurable {
		/// <summary>
		/// Configures an object.
		/// </summary>
		void Configure( object configuration );
	}
}
