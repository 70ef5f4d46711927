using System;
using System.Security.Permissions;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents an operation aborted exception
	/// </summary>
	public sealed class OperationAbortedException : Exception
	{
		/// <summary>
		/// Opaque to this class; only the code that raises and catches the exception interprets it.
		/// </summary>
		private readonly object abortState_;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="abortState">Abort state</param>
		public OperationAbortedException( object abortState )
			: this( abortState, null, null )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="abortState">Abort state</param>
		/// <param name="message">Message</param>
		public OperationAbortedException( object abortState, string message )
			: this( abortState, message, null )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="abortState">Abort state</param>
		/// <param name="inner">Inner exception</param>
		public OperationAbortedException( object abortState, Exception inner )
			: this( abortState, null, inner )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="abortState">Abort state</param>
		/// <param name="message">Message</param>
		/// <param name="inner">Inner exception</param>
		public OperationAbortedException( object abortState, string message, Exception inner )
			: base( CreateMessage( message ), inner )
		{
			// The abort state is stored as given; null is accepted and returned unchanged by
			// AbortState.
			this.abortState_ = abortState;
		}

		/// <summary>
		/// Creates a message
		/// </summary>
		/// <param name="message">Message</param>
		/// <returns>Message</returns>
		private static string CreateMessage( string message )
		{
			// A null message yields "Operation aborted at user request"; otherwise the text is
			// appended after a colon, e.g. "Operation aborted at user request: Sync".
			string messageString =
				string.Format( "Operation aborted at user request{0}",
					( message != null ? string.Format( ": {0}", message ) : "" ) );
			return messageString;
		}

		/// <summary>
		/// Gets the abort state
		/// </summary>
		public object AbortState
		{
			get { return this.abortState_; }
		}
	}
}
