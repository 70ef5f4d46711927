using System;
using System.Windows.Forms;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// Views <see cref="IController"/> == MVC, TAPESTRY.
	/// 
	/// Implementors are view components which are displayed within the main
	/// shell.
	/// </summary>
	public interface IView : IDisposable
	{
		/// <summary>
		/// Called first, giving the view its only access to the application through the shell.
		/// </summary>
		void Initialize( IShell shell );
		Control UserInterface{ get; }
		event EventHandler<CommandRequestEventArgs> CommandRequested;
		/// <summary>
		/// PrepareView precedes ShowView; HideView and FocusView act on an already shown view.
		/// </summary>
		void PrepareView();
		void ShowView();
		void HideView();
		void FocusView();
		void ReactToFocus( bool flag );
		/// <summary>
		/// Raised when the view needs the user's attention.
		/// </summary>
		event EventHandler<EventArgs> SignalAttention;
	}
}
