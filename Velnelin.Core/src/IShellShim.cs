namespace Velnelin.Core {
	using System;

	// A shim to delegate UI update operations to the application's shell.
	public interface IShellShim {
		void RefreshFolder(IFolder folder);
		void SelectFolder(IFolder folder);
		void RefreshAccounts();
		bool OperationInProgress { set; }
		void Yield();
		void ShowProgressMessage(string text);
		void HideProgressMessage();
		void TrimWorkingSet();

		/// <summary>
		/// Check this before touching UI state from another thread, and route the call through
		/// Invoke when it is true.
		/// </summary>
		bool InvokeRequired { get; }
		void Invoke(Delegate del, params object[] args);
	}
}
