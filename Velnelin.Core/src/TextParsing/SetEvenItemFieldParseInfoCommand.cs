namespace Velnelin.Core.TextParsing
{
/// <summary>
/// Parser command "field" that records a field name together with its parse format in the current
/// results.
/// </summary>
public class SetEvenItemFieldParseInfoCommand : TextParserCommandBase
{
	public SetEvenItemFieldParseInfoCommand()
		: base("field")
	{
	}

	// TextParserCommand
	public override ITextParserCommand CreatePrototype()
	{
		return new SetEvenItemFieldParseInfoCommand();
	}

	/// <summary>
	/// Pops two strings ({Format, FieldName}) and adds (FieldName, Format) to the
	/// 'EventItemParseInfo' item inside the context's results.
	/// </summary>
	protected override bool OnExecute(TextParserContext context)
	{
		// The stack holds the format below the field name, so field is popped first; swapping the
		// pops would store them reversed.
		ITextStack stack = context.Stack;
		
		// {format, field}
		string field = stack.Pop();
		string format = stack.Pop();

		// get topic event item parse info
		TopicEventItemParseInfo parseInfo = (context.Results as TextParseResults).ItemInfo;

		// add event item field parse-info
		parseInfo.FieldFormats.Add(new TopicEventItemFieldParseInfo(field, format));
		
		Trace("Event item field '{0}' parsing format ('{1}') set", field, format);
		return true;
	}
}

} // Velnelin.Core.TextParsing
