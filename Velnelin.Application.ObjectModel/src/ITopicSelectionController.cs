using Velnelin.Core;
using Velnelin.Core.Topics;

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// This controller presents a dialog box to the user allowing him to search
	/// for existing topics. When the user close the dialog box, the method
	/// <see cref="IController.Execute"/> returns true if and only if he selected
	/// an existing topic. The recently selected Topic can be retrieved from the 
	/// <see cref="SelectedTopic"/> property.
	/// </summary>
	public interface ITopicSelectionController : IController
	{
		/// <summary>
		/// The topic passed here is preselected; SelectedTopic is only valid when Execute returned
		/// true.
		/// </summary>
		void Initialize(ITopic selectedTopic);
		ITopic SelectedTopic
		{
			get;
		}
	}
}
