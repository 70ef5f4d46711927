/*
 * Pops the description format, then the name format, so the name must be pushed first. Both are
 * stored in the results' ItemInfo, whose name and description formats are later expanded into each
 * topic event item's name and description.
 */
using System.Collections.Generic;

namespace Velnelin.Core.TextParsing
{
   public class SetEvenItemParseInfoCommand : TextParserCommandBase
   {
      public SetEvenItemParseInfoCommand()
         : base("item_info")
      {
      }

      public override ITextParserCommand CreatePrototype()
      {
         return new SetEvenItemParseInfoCommand();
      }

      protected override bool OnExecute(TextParserContext context)
      {
         ITextStack stack = context.Stack;
         string iDesc = stack.Pop();
         string iName = stack.Pop();
         TopicEventItemParseInfo item = (context.Results as TextParseResults).ItemInfo;
         item.NameFormat = iName;
         item.DescriptionFormat = iDesc;
         Trace("Event item name ('{0}') and description '{1}' formats set", iName, iDesc);
         return true;
      }
   }
}
