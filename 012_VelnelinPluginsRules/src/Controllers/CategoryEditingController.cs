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
		
		public virtual void Initialize( ICategory category ) {
			Utility.EnsureNotNull( category, "category" );
			
			// The cast requires the concrete Category type; any other ICategory implementation
			// throws InvalidCastException here.
			category_ = (Category) category;
			return;
		} // Initialize
		
		#region ICategoryCreationController Members

		/// <summary>
		/// Name and description are ignored, so CreatedCategory stays whatever the other Initialize
		/// set, or null if it was never called.
		/// </summary>
		void ICategoryCreationController.Initialize( string name, string description ) {
			return;
		} // Initialize

		ICategory ICategoryCreationController.CreatedCategory {
			get { return category_; }
		} // CreatedCategory
		
		string ICategoryCreationController.PreferedName {
			get { return category_.Name; }
		} // PreferedName

		string ICategoryCreationController.PreferedDescription {
			get { return category_.Description; }
		} // PreferedDescription

		Image ICategoryCreationController.PreferedImage {
			get { return category_.Image; }
		} // PreferedImage

		#endregion // ICategoryCreationController Members
	} // CategoryEditingController
	
}
