using System.Drawing;
using System.Windows.Forms;

using Velnelin.Application.ObjectModel;
using Velnelin.Core;

using Velnelin.Plugins.Rules.Views;

namespace Velnelin.Plugins.Rules.Controllers {
	/// <summary>
	/// Serves both as an editing and a creation controller; the creation members read back the
	/// category passed to Initialize, so that call must come first.
	/// </summary>
	internal class CategoryEditingController :
		ControllerBase,
		ICategoryEditingController,
		ICategoryCreationController {
		
		private Category category_;
		private string preferedName_;
		private string preferedDescription_;
		
		public virtual void Initialize( ICategory category ) {
			Utility.EnsureNotNull( category, "category" );
			
			// The cast requires the concrete Category type; any other ICategory implementation
			// throws InvalidCastException here.
			category_ = (Category) category;
			return;
		} // Initialize
		
		#region ICategoryCreationController Members

		/// <summary>
		/// Name and description preset the creation dialog; CreatedCategory stays null until
		/// Execute creates the category.
		/// </summary>
		void ICategoryCreationController.Initialize( string name, string description ) {
			preferedName_ = name;
			preferedDescription_ = description;
			return;
		} // Initialize

		ICategory ICategoryCreationController.CreatedCategory {
			get { return category_; }
		} // CreatedCategory
		
		string ICategoryCreationController.PreferedName {
			get { return category_ != null ? category_.Name : preferedName_; }
		} // PreferedName

		string ICategoryCreationController.PreferedDescription {
			get { return category_ != null ? category_.Description : preferedDescription_; }
		} // PreferedDescription

		Image ICategoryCreationController.PreferedImage {
			get { return category_ != null ? category_.Image : null; }
		} // PreferedImage

		#endregion // ICategoryCreationController Members

		/// <summary>
		/// Shows the channel dialog: for a category given to Initialize it edits that category,
		/// otherwise it creates a new one. On OK the category goes through the content bus, which
		/// stores it and announces it to the shell.
		/// </summary>
		public override bool Execute() {
			IViewRepository vr = Shell.ConfigurationManager.PluginContext.GetPlugin<IViewRepository>();
			ICategoryCreationView view = vr.CreateView<ICategoryCreationView>();
			bool creating = category_ == null;
			view.Initialize( this );
			view.Mode = creating ? CategoryViewMode.New : CategoryViewMode.Edit;
			view.SystemCategory = !creating && ( category_.CategoryFlags & CategoryFlags.System ) != CategoryFlags.None;
			view.CategoryName = creating ? preferedName_ : category_.Name;
			view.CategoryDescription = creating ? preferedDescription_ : category_.Description;
			view.Image = creating ? null : category_.Image;

			using( Form dlg = Utility.CreateDialog( view.UserInterface, creating ? "New channel" : "Edit channel" ) ) {
				if( DialogResult.OK != dlg.ShowDialog( Shell.MainWindow ) )
					return false;

				if( creating )
					category_ = new Category( view.CategoryName, view.CategoryDescription );
				else {
					category_.Name = view.CategoryName;
					category_.Description = view.CategoryDescription;
				}
				category_.Image = view.Image;
			}
			Shell.Bus.ProcessInboundContent( category_, Shell.Bus.CreateContext( ContentDirection.Inbound ) );
			return true;
		} // Execute
	} // CategoryEditingController
	
}
