/*
 * Base for text parser commands. Execute records the context, traces the scanner position, runs
 * the derived OnExecute and turns any exception into a logged failure. Log and Trace prefix each
 * message with the command name and write through the context's logger, so they only produce
 * output once Execute has stored a context. CreatePrototype returns a fresh instance of the same
 * command.
 */
using System;


namespace Velnelin.Core.TextParsing
{
	/// <summary>Represents a base for a text parser command(s).</summary>
	public abstract class TextParserCommandBase : ITextParserCommand
	{
		public TextParserCommandBase(string commandName)
		{
			Utility.EnsureNotNull(commandName, "commandName");
			commandName_ = commandName;
		}


		/// <summary>Creates a new instance of this command.</summary>
		public abstract ITextParserCommand CreatePrototype();


		/// <summary>Executes the command.</summary>
		/// <param name="context">An <see cref="ITextParserContext"/> that is used when performing the operation.</param>
		/// <returns>True if the command succeeded, false if not.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="context"/> is <see langword="null"/>.</exception>
		public bool Execute(ITextParserContext context)
		{
			Utility.EnsureNotNull(context, "context");

			// The context is kept after Execute returns, so Location, Log and Trace keep using it
			// until the next call to Execute.
			context_ = context;

			Trace("@ {0}", context.Scanner.Position);

			bool success = false;

			try
			{
				// The cast needs the concrete TextParserContext; any other implementation throws
				// InvalidCastException inside the try and ends as a logged failure that returns
				// false.
				success = OnExecute((TextParserContext)context_);
			}
			catch (Exception exc)
			{
				// Exceptions never leave Execute: they are logged, success stays false, and
				// "failed" is traced.
				Log("Error occured - {0}", exc.ToString());
			}

			if (!success)
				Trace("failed");

			return success;
		}


		protected abstract bool OnExecute(TextParserContext context);


		/// <summary>Gets the position that the command is currently executing at in the parser.</summary>
		protected string Location
		{
			get { return (context_ == null) ? "<unknown location>" : context_.Scanner.Position.ToString(); }
		}
		/// <summary>Logs a message to the logger of the current context.</summary>
		/// <param name="format">Format of the log message.</param>
		/// <param name="args">Arguments for <paramref name="format"/>.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="format"/> is <see langword="null"/>.</exception>
		protected void Log(string format, params object[] args)
		{
			// Before any call to Execute there is no logger, so nothing is written.
			if (context_ == null)
			{
				string large = string.Format("{0}: {1}", commandName_, string.Format(format, args));
				return;
			}
			ITextParserLogger logger = context_.Logger;
			if (logger.Enabled)
			{
				string large = string.Format("{0}: {1}", commandName_, string.Format(format, args));
				context_.Logger.Log(large);
			}
		}
		/// <summary>Logs a tracing message to the logger of the current context.</summary>
		/// <param name="format">Format of the message to log.</param>
		/// <param name="args">Arguments for <paramref name="format"/>.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="format"/> is <see langword="null"/>.</exception>
		protected void Trace(string format, params object[] args)
		{
			if (context_ == null)
			{
				string large = string.Format("{0}: {1}", commandName_, string.Format(format, args));
				return;
			}
			ITextParserLogger ll = context_.Logger;
			// Trace messages need both the logger and its tracing switch turned on; for the
			// command "break" at a position that prints as 12, the text is "break: @ 12".
			if (ll.Enabled && ll.TracingEnabled)
			{
                string large = string.Format("{0}: {1}", commandName_, string.Format(format, args));
				context_.Logger.Trace(large);
			}
		}


        /// <summary>Provides the name of the command.</summary>
        public string CommandName
        {
            get { return commandName_; }
        }


		ITextParserContext context_;
		string commandName_;
	}
}
