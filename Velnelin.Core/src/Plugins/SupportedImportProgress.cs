namespace Velnelin.Core.Plugins
{
	/// <summary>
	/// Supported progress indication capabilities while the plugin
	/// is doing it's import phase.
	/// </summary>
	public enum SupportedImportProgress
	{
		/// <summary>
		/// Fixed progress indicator.
		/// </summary>
		Fixed	= 0,

		/// <summary>
		/// Indeterminate "system call" progress indicator.
		/// </summary>
		Marqueue = 1,
	}
}
