namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// Defines the different kind of change requests the shell can made about
	/// commands.
	/// </summary>
	public enum RequestKind
	{
		/// <summary>
		/// Values are explicit, so they can be persisted or compared as integers without depending
		/// on declaration order.
		/// </summary>
		Add = 0,
		Change = 1,
		Remove = 2
	}

	/// <summary>
	/// Defines the type of action that is required.
	/// </summary>
	public enum RequestAction
	{
		None = 0,	// No action is necessary.
		Enable = 1,	// Enable a command
		Disable = 2,	// Disable a command
		Check = 3,	// Mark a command as being selected.
		Uncheck = 4,	// Mark a command as unselected.
		/// <summary>
		/// Show and Hide change visibility, whereas Enable and Disable keep the command visible.
		/// </summary>
		Show = 5,
		Hide = 6
	}

	/// <summary>
	/// Explicit values, so reordering members does not change their numbers.
	/// </summary>
	public enum ViewState
	{
		Minimized = 0,
		Maximized = 1,
		Standard = 2
	}

	public enum ViewShowMode
	{
		/// <summary>
		/// Picks the renderer used for an item's content.
		/// </summary>
		Message = 0,
		Web = 1,
		Note = 2,
		Html = 3
	}
}
