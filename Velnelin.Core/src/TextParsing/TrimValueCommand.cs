/*
 * Parser command named "trim" that pops the top stack value, strips leading and trailing
 * whitespace and pushes the result back, always reporting success.
 */
using System;

namespace Velnelin.Core.TextParsing
{
	public sealed class TrimValueCommand : TextParserCommandBase
	{
		public TrimValueCommand()
			: base("trim")
		{}

		public override ITextParserCommand CreatePrototype()
		{
			return new TrimValueCommand();
		}

		protected override bool OnExecute(TextParserContext context)
		{
			string s = context.Stack.Pop();
			string t = s.Trim();
			context.Stack.Push(t);
			Trace("Pushed {0}", t);
			return true;
		}
	}
}
