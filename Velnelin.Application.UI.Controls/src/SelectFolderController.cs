/*
 * Shows a modal folder-picker dialog owned by the given window, starting at an initial folder, and
 * keeps the user's choice. Call Execute first; SelectedFolder then holds the new folder after OK,
 * or the initial one otherwise.
 */
using System.Windows.Forms;
using Velnelin.Core;

namespace Velnelin.Application.UI.Controls
{
	/// <summary>
	/// Summary description for SelectFolderCtrl.
	/// </summary>
	public class SelectFolderController
	{
		private IWin32Window parentWindow_;
		private IFolder selectedFolder_;

		public SelectFolderController(IWin32Window parentWindow, IFolder selectedFolder)
		{
			parentWindow_ = parentWindow;
			selectedFolder_ = selectedFolder;
		}

		/// <summary>
		/// Returns true only when the dialog closes with OK; the using statement disposes the
		/// dialog on every path.
		/// </summary>
		public bool Execute()
		{
			using(UISelectFolder selectFolder = new UISelectFolder(selectedFolder_))
			if(selectFolder.ShowDialog(parentWindow_) == DialogResult.OK)
			{
				selectedFolder_ = selectFolder.SelectedFolder;
				return true;
			}
			return false;
		}

		public IFolder SelectedFolder	{ get { return selectedFolder_; } }
	}
}
