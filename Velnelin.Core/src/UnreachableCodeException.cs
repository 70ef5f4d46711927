using System;

namespace Velnelin.Core {
	/// <summary>
	/// Represents a condition of tying to execute blocks of code that are not reachable. 
	/// Usually this exception is used with switch-case statements with an else (default:)
	/// section that is defined just as a precaution.
	/// </summary>
	public sealed class UnreachableCodeException : InvalidOperationException {
		/// <summary>
		/// Constructs an instance of this class.
		/// </summary>
		public UnreachableCodeException() :
			base( "Code is not reachable" ) {			
		}
	}
}
