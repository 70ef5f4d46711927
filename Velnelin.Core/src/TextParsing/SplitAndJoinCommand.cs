/*
 * A text parser command that pops a join string, a separator and a text (top first), splits the
 * text and pushes the pieces rejoined.
 */
using System;

namespace Velnelin.Core.TextParsing
{
	public sealed class SplitAndJoinCommand : TextParserCommandBase
	{
		public SplitAndJoinCommand()
			: base("split_join")
		{
		}

		// TextParserCommand
		public override ITextParserCommand CreatePrototype()
		{
			return new SplitAndJoinCommand();
		}

		protected override bool OnExecute(TextParserContext context)
		{
			string join = context.Stack.Pop();
			string splitter = context.Stack.Pop();
			string text = context.Stack.Pop();

			// Empty pieces are dropped: text "a,,b", splitter "," and join ";" give "a;b".
			string[] parts = text.Split(new string[] {splitter}, StringSplitOptions.RemoveEmptyEntries);
			string result = string.Join(join, parts);

			context.Stack.Push(result);
			
			Trace("Pushed splitted & joined value {0}", result);
			return true;
		}
	}
}
