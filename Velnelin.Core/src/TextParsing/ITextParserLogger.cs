namespace Velnelin.Core.TextParsing
{
	/// <summary>
	/// Provides an interface of the text logger.
	/// </summary>
	public interface ITextParserLogger
	{
		/// <summary>
		/// Gets or sets a value indicating whether this logger is enabled or not.
		/// </summary>
		bool Enabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether tracing is enabled or not.
		/// </summary>
		bool TracingEnabled { get; set; }

		/// <summary>
		/// Writes a message into the log.
		/// </summary>
		/// <param name="format">Message format, see <see cref="string.Format(string, object[])"/>.</param>
		/// <param name="args">Message formatting arguments.</param>
		void Log(string format, params object[] args);

		/// <summary>
		/// Writes a trace message into the log.
		/// </summary>
		/// <param name="format">Message format, see <see cref="string.Format(string, object[])"/>.</param>
		/// <param name="args">Message formatting arguments.</param>
		void Trace(string format, params object[] args);
	}
}
