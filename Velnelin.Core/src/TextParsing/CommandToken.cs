/*
 * A parser token of kind Command that carries its ITextParserCommand, which passes through
 * Utility.NotNull at construction.
 */
namespace Velnelin.Core.TextParsing
{
   public sealed class CommandToken 
   : TokenBase
   {
      public CommandToken(ITextParserCommand command)
         : base(TokenType.Command)
      {
         Command = Utility.NotNull<ITextParserCommand>(command, "command");
      }

      public readonly ITextParserCommand Command;
   }
}
