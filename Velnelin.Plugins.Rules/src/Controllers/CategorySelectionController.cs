/*
 * Lets the user pick a category in a "Select channel" dialog and create new ones from inside it.
 * Execute builds the selection view, passes it this controller so it can read InitialCategory, and
 * listens for its create request. That handler runs a creation controller from the controller
 * repository and appends any category it made to the open view. Only an OK result stores the
 * view's choice in SelectedCategory and returns true. Any other result returns false and leaves
 * SelectedCategory as it was, which is null if it was never set.
 */
using System.Windows.Forms;

using Velnelin.Application.ObjectModel;
using Velnelin.Core;

using Velnelin.Plugins.Rules.Views;

namespace Velnelin.Plugins.Rules.Controllers {
	internal class CategorySelectionController :
		ControllerBase,
		ICategorySelectionController {
		
		private ICategory initial_;
		private ICategory selected_;
		
		public virtual void Initialize( ICategory selectedCategory ) {
			initial_ = selectedCategory;
			return;
		} // Initialize
		
		#region ICategorySelectionController Members

		public virtual ICategory InitialCategory {
			get { return initial_; }
		} // InitialCategory
		
		public virtual ICategory SelectedCategory {
			get { return selected_; }
		} // SelectedCategory

		#endregion // ICategorySelectionController Members

		public override bool Execute() {
			IViewRepository vr                   = Shell.ConfigurationManager.PluginContext.GetPlugin<IViewRepository>();
			ICategorySelectionView selectionView = vr.CreateView<ICategorySelectionView>();
			selectionView.Initialize( this );
			// The handler is attached to the view just created, so each Execute call subscribes
			// once, on its own view.
			selectionView.CreateCategoryRequested += new CreateCategoryRequestedEventHandler( OnCreateCategoryRequested );
			
			using( Form dlg = Utility.CreateDialog( selectionView.UserInterface, "Select channel", WindowFlags.None ) ) {
				if( DialogResult.OK == dlg.ShowDialog() ) {
	 				selected_ = selectionView.SelectedCategory;
					return true;
				}
			}
			return false;
		} // Execute
		
		private void OnCreateCategoryRequested( object sender ) {
			ICategorySelectionView view = (ICategorySelectionView) sender;
			
			IPluginContext context              = Shell.ConfigurationManager.PluginContext;
			IControllerRepository controllerRep = context.GetPlugin<IControllerRepository>();
			ICategoryCreationController entryCtl   = controllerRep.CreateController<ICategoryCreationController>();
			// The creation controller gets this controller's shell before it runs; the one in
			// CategoryEditingController reads the shell for its view, owner window and content
			// bus.
			entryCtl.Shell = this.Shell;
			entryCtl.Initialize( null, null );
			// A cancelled dialog or a null CreatedCategory leaves the list unchanged.
			if( !entryCtl.Execute() || null == entryCtl.CreatedCategory )
				return;
			
			view.AppendCategory( entryCtl.CreatedCategory );
		} // OnCreateCategoryRequested
	} // CategorySelectionController
	
}
