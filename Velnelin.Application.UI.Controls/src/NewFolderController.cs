using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Core.Configuration;

namespace Velnelin.Application.UI.Controls
{
	/// <summary>
	/// The new folder controller.
	/// </summary>
	public class NewFolderController
	{
		private IFolderManager folderManager_;

		private IFolder selectedFolder_;
		private IFolder parentFolder_;
		private IFolder newFolder_;

		private System.Windows.Forms.IWin32Window parentWindow_;

		/// <summary>
		/// Create a <see cref="NewFolderController"/>.
		/// </summary>
		/// <param name="selectedFolder">Selected folder.</param>
		/// <param name="parentWindow">Parent window.</param>
		public NewFolderController(IFolder selectedFolder, System.Windows.Forms.IWin32Window parentWindow)
		{
			this.folderManager_ = FolderManager.Instance;
			this.selectedFolder_ = selectedFolder;
			this.parentWindow_ = parentWindow;
		}

		/// <summary>
		/// Execute.
		/// </summary>
		/// <returns>True if successful.</returns>
		public bool Execute()
		{
			// Shows the folder dialog and, on OK with a parent chosen, moves a new folder under
			// that parent and refreshes the shell. Returns false on cancel or when no parent was
			// chosen, leaving ParentFolder and NewFolder unchanged.
			UINewFolder dlg = new UINewFolder();
			// With no selection the dialog keeps its own default.
			if (this.selectedFolder_ != null)
			{
				dlg.SelectFolder(this.selectedFolder_);
			}

			if (dlg.ShowDialog(this.parentWindow_) == DialogResult.OK)
			{
				this.parentFolder_ = dlg.ParentFolder;
				if (this.parentFolder_ != null)
				{
					Folder folder = new Folder(dlg.NewFolder);
					// The folder is built from the dialog's NewFolder value and only then moved
					// under the parent, so the move must run before the shell refresh.
					this.folderManager_.Provider.Move(folder, this.parentFolder_);

					this.newFolder_ = folder;

					IConfigurationManager configurationManager = ConfigurationManager.Instance;
					// The parent, not the new folder, is refreshed so the shell lists the added
					// child.
					configurationManager.PluginContext.Shell.RefreshFolder(this.parentFolder_);
	
					dlg.Dispose();
					return true;
				}
			}

			dlg.Dispose();
			return false;
		}

		/// <summary>
		/// Gets the parent folder.
		/// </summary>
		public IFolder ParentFolder
		{
			get
			{
				return this.parentFolder_;
			}
		}

		/// <summary>
		/// Gets the new folder.
		/// </summary>
		public IFolder NewFolder
		{
			get
			{
				return this.newFolder_;
			}
		}
	}
}
