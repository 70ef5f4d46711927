/*
 * User control whose whole layout and starting state come from InitializeComponent.
 */
using System.Windows.Forms;

namespace Velnelin.Plugins.Rules.Views
{
	public partial class ImageSelectionControl : UserControl
	{
		public ImageSelectionControl()
		{
			// Creates every child control; their fields stay null until this runs.
			InitializeComponent();
		}
	}
}
