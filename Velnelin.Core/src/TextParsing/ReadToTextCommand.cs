/*
 * Pops a search text from the parser stack and finds its offset with the scanner. It then reads
 * that many characters and pushes them back onto the stack as one string. If OffsetOf returns -1,
 * nothing is read or pushed, and the command returns false.
 */
using System.Collections.Generic;
using System.Text;

namespace Velnelin.Core.TextParsing
{
   public sealed class ReadToTextCommand : TextParserCommandBase
   {
      public ReadToTextCommand()
         : base("read_to")
      {
      }

      public override ITextParserCommand CreatePrototype()
      {
         return new ReadToTextCommand();
      }

      protected override bool OnExecute(TextParserContext context)
      {
         string text = context.Stack.Pop();
         StringBuilder sb = new StringBuilder();
         ITextScanner scanner = context.Scanner;
         int offset = scanner.OffsetOf(text);
         if (offset == -1)
         {
            return false;
         }

         for (int i = 0; i < offset; i++)
         {
            sb.Append(scanner.Read());
         }

         string temp = sb.ToString();
         context.Stack.Push(temp);
         Trace("Pushed {0}", temp);

         return true;
      }
   }
}
