using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velnelin.Core {
	/// <summary>
	/// Encapsulates information pertaining to a command.
	/// </summary>
	public interface ICommandInfo {
		/// <summary>
		/// Gets the command's unique ID. The ID is case insensitive.
		/// </summary>
		string Id { get; }

		/// <summary>
		/// Gets the command that uniquely identifies an instance.
		/// </summary>
		ICommand Identity { get; }

		/// <summary>
		/// Gets or sets the command's name.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets or sets the command's long name.
		/// </summary>
		string Description { get; set; }

		/// <summary>
		/// Gets the command's flags.
		/// </summary>
		CommandFlags Flags { get; }

		/// <summary>
		/// Gets or sets the command's accelerator key.
		/// </summary>
		Keys AcceleratorKey { get; set; }

		/// <summary>
		/// Gets or sets the command's UI flags.
		/// </summary>
		CommandUIFlags UIFlags { get; set; }

		/// <summary>
		/// Gets or sets the preferred parent command of an instance.
		/// </summary>
		ICommand PreferredParent { get; set; }

		/// <summary>
		/// Gets or sets the group key.
		/// </summary>
		string GroupKey { get; set; }

		/// <summary>
		/// Gets or sets the command's large enabled image (used in toolbar).
		/// </summary>
		System.Drawing.Image LargeEnabledImage { get; set; }

		/// <summary>
		/// Gets or sets the command's small enabled image (used in menus).
		/// </summary>
		System.Drawing.Image SmallEnabledImage { get; set; }

		/// <summary>
		/// Gets or sets the command's location hint.
		/// </summary>
		CommandLocation Location { get; set; }

		/// <summary>
		/// Gets or sets the command's preferred toolbar name that will host the command (if the Location property
		/// has been set to CommandLocation.ToolBar).
		/// </summary>
		string ToolbarName { get; set; }

		/// <summary>
		/// Gets or sets the command's position hint.
		/// </summary>
		int PositionHint { get; set; }
	}
}
