/*
 * Maps parser command names to prototype commands and hands out fresh copies by name. The
 * constructor registers the built-in commands, each under its own CommandName, and Register can
 * add more or replace one. One shared factory is reachable through Instance.
 */
using System.Collections.Generic;

namespace Velnelin.Core.TextParsing
{
	public sealed class TextParserCommandFactory : ITextParserCommandFactory
	{
		/// <summary>
		/// Keyed by CommandName with the default, case-sensitive comparer; registering a second
		/// prototype under the same name replaces the first.
		/// </summary>
		private Dictionary<string, ITextParserCommand> prototypes_;
		public TextParserCommandFactory()
		{
			prototypes_ = new Dictionary<string, ITextParserCommand>();
			Register(new AssignValueCommand());
			Register(new CommentCommand());
			Register(new DebugBreakCommand());
			Register(new DisableLoggerCommand());
			Register(new EnableLoggerCommand());
			Register(new ReadToEmptyLineCommand());
			Register(new ReadToEndOfLineCommand());
			Register(new ReadToTextCommand());
			Register(new ReadToWhiteSpaceCommand());
			Register(new SkipTextCommand());
			Register(new SkipWhiteSpaceCommand());
			Register(new TraceCommand());
			Register(new TrimValueCommand());
			Register(new EnableTracingCommand());
			Register(new DisableTracingCommand());
			Register(new DeclareRequiredVariableCommand());
			Register(new SkipRequiredWhiteSpaceCommand());
			Register(new AppendValueCommand());
			Register(new SetEventParseInfoCommand());
			Register(new SetEvenItemParseInfoCommand());
			Register(new SetEvenItemFieldParseInfoCommand());
			Register(new GetTopValueCommand());
			Register(new SplitAndJoinCommand());
			Register(new JoinCommand());
			Register(new ReadWordCommand());
		}

		public void Register(ITextParserCommand prototype)
		{
			Utility.EnsureNotNull(prototype, "prototype");
			prototypes_[prototype.CommandName] = prototype;
		}

		/// <summary>
		/// Returns prototype.CreatePrototype(), so each caller gets its own command object rather
		/// than the shared prototype. An unknown name does not throw: it yields a NullCommand that
		/// records the requested name.
		/// </summary>
		public ITextParserCommand CreateCommand(string commandName)
		{
			Utility.EnsureNotNull(commandName, "commandName");
			ITextParserCommand prototype = null;
			if (prototypes_.TryGetValue(commandName, out prototype))
				return prototype.CreatePrototype();
			// return a null command if the prototype was not found
			return new NullCommand() { MissingCommandName = commandName };
		}

		/// <summary>
		/// A single shared factory from ThreadSafeSingletonImpl, so prototypes registered on it are
		/// seen by every user of Instance.
		/// </summary>
		public static ITextParserCommandFactory Instance
		{
			get { return ThreadSafeSingletonImpl<TextParserCommandFactory>.Instance; }
		}
	}
}
