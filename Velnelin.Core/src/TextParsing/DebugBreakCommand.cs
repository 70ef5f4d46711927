/*
 * Parser command named "break" that stops in the debugger when one is attached and otherwise does
 * nothing; either way it reports success.
 */
namespace Velnelin.Core.TextParsing
{
	/// <summary>Represents a command that forces a break in the debugger.</summary>
	public sealed class DebugBreakCommand : TextParserCommandBase
	{
		/// <summary>Initializes a new instance of this class.</summary>
		public DebugBreakCommand()
			: base("break")
		{
		}

		public override ITextParserCommand CreatePrototype()
		{
			return new DebugBreakCommand();
		}

		protected override bool OnExecute(TextParserContext context)
		{
			if (System.Diagnostics.Debugger.IsAttached)
				System.Diagnostics.Debugger.Break();
			return true;
		}
	}
}
