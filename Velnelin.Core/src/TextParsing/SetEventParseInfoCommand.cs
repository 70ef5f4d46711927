/*
 * Text-parser command that takes seven format strings off the context stack and stores them as the
 * event-parsing settings of the current results. The results must be TextParseResults, because the
 * settings are written into their EventInfo.
 */
using System;


namespace Velnelin.Core.TextParsing
{
	public class SetEventParseInfoCommand : TextParserCommandBase
	{
		public SetEventParseInfoCommand() : base("event_info")
		{
		}


		public override ITextParserCommand CreatePrototype()
		{
			return new SetEventParseInfoCommand();
		}


		protected override bool OnExecute(TextParserContext context)
		{
			// Values come off in reverse order of pushing, so the script must push the count
			// variable name first and the date formats last.
			ITextStack stack = context.Stack;
			string dateParseFormats = stack.Pop();
			string endTimeFormat = stack.Pop();
			string startTimeFormat = stack.Pop();
			string groupKeyFormat = stack.Pop();
			string descriptionFormat = stack.Pop();
			string nameFormat = stack.Pop();
			string countVariableName = stack.Pop();

			// Several date formats arrive as one string separated by '|', and empty pieces are
			// dropped: "a||b" gives two formats, "a" and "b".
			string[] formats = dateParseFormats.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
			TopicEventParseInfo info = (context.Results as TextParseResults).EventInfo;
			info.EventCountVariableName = countVariableName;
			info.NameFormat = nameFormat;
			info.DescriptionFormat = descriptionFormat;
			info.GroupKeyFormat = groupKeyFormat;
			info.StartFormat = startTimeFormat;
			info.EndFormat = endTimeFormat;
			info.DateParseFormats = formats;

			Trace("Event parsing information set");

			return true;
		}
	}
}
