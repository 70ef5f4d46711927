namespace Velnelin.Core.Plugins
{
	/// <summary>
	/// Provides an interface for the import progress indicator.
	/// </summary>
	public interface IImportProgress
	{
		/// <summary>
		/// Gets or sts a value indicating if the operation is in progress.
		/// </summary>
		bool OperationInProgress { set; }

		/// <summary>
		/// Shows the progress message.
		/// </summary>
		/// <param name="text">Note text.</param>
		void ShowProgressMessage(string text);

		/// <summary>
		/// Hides the progress message.
		/// </summary>
		void HideProgressMessage();

		/// <summary>
		/// Gets/sets the progress bar's minimum value.
		/// </summary>
		int ProgressMinimum { get; set; }

		/// <summary>
		/// Gets/Sets the progress bar's maximum value.
		/// </summary>
		int ProgressMaximum { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the progress
		/// indicator is visible to the user or hidden.
		/// </summary>
		bool ProgressVisible { get; set; }

		/// <summary>
		/// Gets or sets the progress indicator position.
		/// </summary>
		int ProgressPosition { get; set; }

		/// <summary>
		/// Gets or sets a value indicated whether the progress
		/// indicator should be disabled or not.
		/// </summary>
		bool ProgressEnabled { get; set; }

		/// <summary>
		/// Gets or sets the progress indicator description message.
		/// </summary>
		string ProgressMessage { get; set; }

		/// <summary>
		/// Gets a value indicating if the import operation was canceled.
		/// </summary>
		bool ImportCanceled { get; }

		/// <summary>
		/// Yields control to the process to allow it do various operations,
		/// such as update progress indicator.
		/// </summary>
		void Yield();
	}
}
