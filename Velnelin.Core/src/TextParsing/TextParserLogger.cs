/*
 * Simple parser logger that writes formatted messages to the debug output. Log needs Enabled and
 * Trace needs both Enabled and TracingEnabled. Both flags start false, so nothing is written until
 * a caller enables them.
 */
namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides an implementation of the <see cref="ITextParserLogger"/>.
	/// </summary>
	public sealed class TextParserLogger : ITextParserLogger
	{
		#region Constructors

		/// <summary>
		/// Constructs a <see cref="TextParserLogger"/>.
		/// </summary>
		public TextParserLogger()
		{
		}

		#endregion
		
		#region Public Properties

		/// <summary>
		/// Gets and sets whether the <see cref="ITextParser"/> will log messages.
		/// </summary>
		public bool Enabled
		{
			get { return this.enabled_; }
			set { this.enabled_ = value; }
		}

		/// <summary>
		/// Gets and sets whether the <see cref="ITextParser"/> will trace messages.
		/// </summary>
		public bool TracingEnabled
		{
			get { return this.tracingEnabled_; }
			set { this.tracingEnabled_ = value; }
		}

		/// <summary>
		/// Adds a logger entry of the specified format with the supplied arguments.
		/// </summary>
		public void Log(string format, params object[] args)
		{
			// The check comes before string.Format, so a disabled logger skips formatting
			// entirely.
			if (enabled_ == false)
				return;

			string message = string.Format(format, args);
			// Debug.WriteLine is only compiled in when DEBUG is defined, so even enabled logging
			// produces no output in a build without it.
			System.Diagnostics.Debug.WriteLine(message);
		}

		/// <summary>
		/// Adds a trace entry of the specified format with the supplied arguments.
		/// </summary>
		public void Trace(string format, params object[] args)
		{
			// Tracing needs both flags: turning on TracingEnabled alone writes nothing while
			// Enabled is false.
			if (enabled_ == false || tracingEnabled_ == false)
				return;

			string message = string.Format(format, args);
			System.Diagnostics.Debug.WriteLine(message);
		}

		#endregion

		#region Private Data Members

		private bool	enabled_;
		private bool	tracingEnabled_;

		#endregion
	}
}
