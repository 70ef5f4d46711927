namespace Velnelin.Core.Plugins
{
	/// <summary>
	/// Provides an interface of a special user interface that
	/// allows some custom information to be entered about particular
	/// node in the hierarchy.
	/// </summary>
	public interface ICustomNodeEditor
	{
		/// <summary>
		/// Gets a caption associated with the tool.
		/// </summary>
		string Caption { get; }
	}
}
