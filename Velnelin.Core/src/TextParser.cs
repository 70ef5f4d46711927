using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Diagnostics;

using Velnelin.Core.TextParsing;

namespace Velnelin.Core
{
  #region TextParser Class
  /// <summary>
  /// Parses text against a set of commands.
  /// </summary>
  public sealed class TextParser
  {
    #region Constuctor
    /// <summary>
    ///   <i>Constructor</i> (Initializes a new instance of the TextParser class.)
    /// </summary>
    public TextParser()
    {
      logger_ = new TextParserLogger();
    }
    #endregion

    #region Logger
    /// <summary>
    /// Set the logger used to log errors.
    /// </summary>
    public ITextParserLogger Logger
    {
      set
      {
        Utility.EnsureNotNull(value, "logger");
        logger_ = value;
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Parses text content agains a set of commands.
    /// </summary>
    /// <param name="text">Input text content</param>
    /// <param name="commands">Parsing commands</param>
    /// <returns>Parser results</returns>
    public ITextParseResults Parse(string text, string commands)
    {
      Utility.EnsureNotNull(text, "text");
      Utility.EnsureNotNull(commands, "commands");
      // reset results
      results_ = new TextParseResults();
      commandScanner_ = new TextScanner(commands);
      parseContext_ = new TextParserContext(new TextScanner(text), new TextStack(), logger_, results_);

      ITextParserCommandFactory factory = TextParserCommandFactory.Instance;
      List<TokenBase> tokens = new List<TokenBase>();
      Stack<Tupple<TokenType, IScannerPosition>> brackets = new Stack<Tupple<TokenType, IScannerPosition>>();

      /*
       *  PARSING PHASE
       */
      while (commandScanner_.AtEnd == false)
      {
        commandScanner_.SkipWhite();
        char c = commandScanner_.Peek();

        // Each opening bracket pushes its type and position so closers can be matched and
        // leftovers reported.
        Tupple<TokenType, IScannerPosition> bracket = null;
        switch (c)
        {
          // A null char marks the end of the stream; continue lets the loop condition end
          // tokenizing.
          case '\0': // end of stream
            continue;
          case '\'':
          case '"':
          {
            IScannerPosition strPos = commandScanner_.Position;
            // parse unescaped string as is
            string str = ParseQuotedString();
            if (str == null)
            {
              parseContext_.Logger.Log("Unterminated string @ {0}", strPos);
              return results_;
            }
            else
              tokens.Add(new TextToken(str));
          }
          break;
          case '#':
          {
            IScannerPosition commPos = commandScanner_.Position;
            // parse comment until EOL             
            string comm = ParseComment();            
            if (comm == null)
            {
              parseContext_.Logger.Log("Unterminated comment @ {0}", commPos);
              return results_;
            }
            else
              tokens.Add(new CommentToken(comm));
          }
          break;

          // '<' opens a comment that runs until the next '>' and may span lines.
          case '<':
          {
            IScannerPosition commPos = commandScanner_.Position;
            // parse comment until *>
            string comm = ParseMultiLineComment();
            if (comm == null)
            {
              parseContext_.Logger.Log("Unterminated multi-line comment @ {0}", commPos);
              return results_;
            }
            else
              tokens.Add(new CommentToken(comm));
          }
          break;

          case '{':
            // loop begin
            tokens.Add(new LoopStartToken());
            brackets.Push(new Tupple<TokenType, IScannerPosition>(TokenType.LoopStart, commandScanner_.Position));
            commandScanner_.Skip();
            break;

          case '}':
            // validate loop end
            bracket = brackets.Count > 0 ? brackets.Peek() : new Tupple<TokenType, IScannerPosition>(TokenType.LoopEnd, commandScanner_.Position);
            if (bracket != null && bracket.First != TokenType.LoopStart)
            {
              parseContext_.Logger.Log("Mismatched curly brackets @ {0}, expecting closing curly bracket", bracket.Second);
              return results_;
            }
            brackets.Pop();
            // add token
            tokens.Add(new LoopEndToken());
            commandScanner_.Skip();
            break;

          case '[':
            // optional sequence begin
            tokens.Add(new OptionalSequenceBeginToken());
            brackets.Push(new Tupple<TokenType, IScannerPosition>(TokenType.OptionalSequenceBegin, commandScanner_.Position));
            commandScanner_.Skip();
            break;

          case ']':
            // validate loop end
            bracket = brackets.Count > 0 ? brackets.Peek() : new Tupple<TokenType, IScannerPosition>(TokenType.OptionalSequenceEnd, commandScanner_.Position);
            if (bracket != null && bracket.First != TokenType.OptionalSequenceBegin)
            {
              parseContext_.Logger.Log("Mismatched square brackets @ {0}, expecting closing square bracket", bracket.Second);
              return results_;
            }
            brackets.Pop();
            // add token
            tokens.Add(new OptionalSequenceEndToken());
            commandScanner_.Skip();
            break;

          case '(':
            // loop begin
            tokens.Add(new ExhaustiveLoopStartToken());
            brackets.Push(new Tupple<TokenType, IScannerPosition>(TokenType.ExhaustiveLoopStart, commandScanner_.Position));
            commandScanner_.Skip();
            break;

          case ')':
            // validate loop end
            bracket = brackets.Count > 0 ? brackets.Peek() : new Tupple<TokenType, IScannerPosition>(TokenType.ExhaustiveLoopEnd, commandScanner_.Position);
            if (bracket != null && bracket.First != TokenType.ExhaustiveLoopStart)
            {
              parseContext_.Logger.Log("Mismatched braces @ {0}, expecting closing brace", bracket.Second);
              return results_;
            }
            brackets.Pop();
            // add token
            tokens.Add(new ExhaustiveLoopEndToken());
            commandScanner_.Skip();
            break;

          case '|':
            // padded block begin or end
            tokens.Add(new PaddedBlockToken());
            commandScanner_.Skip();
            break;

          default:
          {
            // Unknown characters are logged and skipped; tokenizing carries on.
            if (char.IsLetter(c) == false)
            {
              parseContext_.Logger.Log("Unrecognized char @ {0}", commandScanner_.Position);
              commandScanner_.Skip(); // skip char
              continue;
            }

            // retrieve command
            IScannerPosition cmdPosition = commandScanner_.Position;
            string commandName = ParseCommand();
            // Command names run over letters, digits and '_' and are resolved through the shared
            // factory.
            ITextParserCommand command = factory.CreateCommand(commandName);
            tokens.Add(new CommandToken(command));
          }
          break;
        }
      }

      // check for unbalanced brackets
      if (brackets.Count > 0)
      {
        // Each unclosed bracket is listed innermost first, since the stack pops in reverse order.
        StringBuilder str = new StringBuilder("Unbalanced brackets at positions:\r\n");
        while (brackets.Count > 0)
        {
          Tupple<TokenType, IScannerPosition> bracket = brackets.Pop();
          str.AppendFormat("\t{0} @ {1}\r\n",
            bracket.First == TokenType.LoopStart ? "curly bracket" :
            bracket.First == TokenType.OptionalSequenceBegin ? "square bracket" : "brace",
            bracket.Second);
        }
        parseContext_.Logger.Log(str.ToString());
      }
      else // no unbalanced commands ... execute tokens
      {
        /*
         * EXECUTION PHASE
         */

        // keep track of last if-command value
        Stack<int> loops = new Stack<int>(); // pushes program counter
        // Where each open loop's current round began in the text; a round that read nothing ends it.
        Stack<IScannerPosition> rounds = new Stack<IScannerPosition>();
        // Each loop or optional-sequence context stores the index of its matching closer, used as
        // the jump target when a command fails.
        Stack<Tupple<TokenType, int>> ifs = new Stack<Tupple<TokenType, int>>(); // pushes ifdone
        bool lastIf = false;
        // The open padded block, as the indexes of its opening and closing '|'; -1 when none.
        int paddedStart = -1, paddedEnd = -1;

        // iterate all tokens
        for (int pc = 0; pc < tokens.Count; )
        {
          bool jumped = false;
          bool looped = false;
          TokenBase token = tokens[pc];
          int ifdone = -1; // in case we push an if-context

          switch (token.Type)
          {
            case TokenType.Text: // push value on stack
              parseContext_.Stack.Push(((TextToken)token).Text);
              break;

            // Scanner position is taken before execution so a failed command can restore it.
            case TokenType.Command: // execute command
              IScannerPosition pos = parseContext_.Scanner.Position;
              CommandToken pc_token = (CommandToken)token;
              // A failing command outside any loop or optional sequence ends execution at once.
              if (pc_token.Command.Execute(parseContext_) == false)
              {
                lastIf = false;

                // last command failed, if we're in an if-context
                // we can safely unwind to last end-if in which case we
                // close the if-context                
                Tupple<TokenType, int> end_if = ifs.Count > 0 ? ifs.Peek() : null;
                if (end_if == null)
                {                  
                    return results_; // exit with error note self.parseContext_.results_ has error messages logged
                }

                // rewind
                pc = end_if.Second;
                parseContext_.Scanner.Position = pos; // rewind position to re-isue command?
                jumped = true;
                // A jump past the block's closing '|' leaves the block unfinished and unpadded.
                if (paddedStart >= 0 && pc > paddedEnd)
                  paddedStart = paddedEnd = -1;
              }
              else
                lastIf = true;
              break;

            // Scans forward, counting nested loop starts, to find the matching end; nesting depth
            // 2 needs two extra ends to be skipped.
            case TokenType.LoopStart:
              {
                // we know the closing loop
                int matches = 0;
                parseContext_.Logger.Trace("Entering loop");
                for (ifdone = pc + 1; ifdone < tokens.Count; ifdone++)
                {
                  if (tokens[ifdone].Type == TokenType.LoopStart)
                    matches++;
                  else if (tokens[ifdone].Type == TokenType.LoopEnd)
                  {
                    if (matches == 0)
                      break;
                    matches--;
                  }
                }

                // handle last if true/false semantics for the loop
                loops.Push(pc);
                rounds.Push(parseContext_.Scanner.Position);
                ifs.Push(new Tupple<TokenType, int>(token.Type, ifdone));
              }
              break;

            case TokenType.LoopEnd:
              {
                // The loop repeats while the last command succeeded and the round read text; every
                // re-entry goes back to the token after the loop's start, whose index stays on the
                // loops stack.
                IScannerPosition round = rounds.Pop(), now = parseContext_.Scanner.Position;
                if (lastIf == true && (now.Line != round.Line || now.Column != round.Column))
                {
                  rounds.Push(now);
                  // we're at end of loop with lastIf set true
                  // check stack and re-loop
                  // we're at the end of the loop
                  pc = loops.Peek() + 1;
                  parseContext_.Logger.Trace("Re-entering loop");
                  looped = true;
                }
                else
                {
                  // we exited the loop
                  // clear lastIf and discard contexts
                  parseContext_.Logger.Trace("Exiting loop");
                  // Both stacks are popped together because each loop pushed one entry onto each.
                  ifs.Pop();
                  loops.Pop(); // discard          

                  // exit outer loop.
                }
              }
              break;

            case TokenType.OptionalSequenceBegin:
              {
                // we know the closing square bracket
                int matches = 0;
                parseContext_.Logger.Trace("Entering optional sequence");
                // Same nesting count as loops; only the ifs stack gets an entry, since an optional
                // sequence never repeats.
                for (ifdone = pc + 1; ifdone < tokens.Count; ifdone++)
                {
                  if (tokens[ifdone].Type == TokenType.OptionalSequenceBegin)
                    matches++;
                  else if (tokens[ifdone].Type == TokenType.OptionalSequenceEnd)
                  {
                    if (matches == 0)
                      break;
                    matches--;
                  }
                }
                // push context
                ifs.Push(new Tupple<TokenType, int>(token.Type, ifdone));
              }
              break;

            case TokenType.OptionalSequenceEnd:
              parseContext_.Logger.Trace("Exiting optional sequence");
              // A failure inside the sequence jumps here, so the remaining commands are skipped
              // without ending the parse; the sequence as a whole succeeds, so a loop it ends repeats.
              ifs.Pop(); // don't pop loop
              lastIf = true;
              break;

            case TokenType.Comment:
              break;

            case TokenType.PaddedBlock:
              if (paddedStart < 0)
              {
                paddedStart = pc;
                for (paddedEnd = pc + 1; paddedEnd < tokens.Count; paddedEnd++)
                {
                  if (tokens[paddedEnd].Type == TokenType.PaddedBlock)
                    break;
                }
              }
              else
              {
                PadBlockVariables(tokens, paddedStart, pc);
                paddedStart = paddedEnd = -1;
              }
              break;

            default:
              {
                parseContext_.Logger.Log("Unsupported token type {0}", token.Type);
              }
              break;
          }

          // re-position by one after execution if not jumped
          // or looping back to original command
          if (jumped == false && looped == false)
            pc++;
        }
      }

      return results_;
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Gives every variable that an assign or append command of the block (tokens between start
    /// and end) names an empty value for each value it lacks, up to the number of values the
    /// event-count variable has; so values of one event keep the same index in every variable.
    /// </summary>
    private void PadBlockVariables(List<TokenBase> tokens, int start, int end)
    {
      string countName = results_.EventInfo.EventCountVariableName;
      IList<string> countValues = null;
      if (countName == null || !results_.VariableValues.TryGetValue(countName, out countValues))
        return;
      for (int i = start + 2; i < end; i++)
      {
        CommandToken command = tokens[i] as CommandToken;
        TextToken name = tokens[i - 1] as TextToken;
        if (command == null || name == null)
          continue;
        if (command.Command.CommandName != "assign" && command.Command.CommandName != "append")
          continue;
        IList<string> values = null;
        if (!results_.VariableValues.TryGetValue(name.Text, out values))
        {
          values = new List<string>();
          results_.VariableValues.Add(name.Text, values);
        }
        while (values.Count < countValues.Count)
          values.Add(string.Empty);
      }
    }

    /// <summary>
    /// Only a backslash before the active quote char is unescaped; any other backslash is kept as
    /// is. Returns null if the input ends first.
    /// </summary>
    private string ParseQuotedString()
    {
      // opening quote
      char quote_char = commandScanner_.Read();

      StringBuilder str = new StringBuilder();
      char c = '\0';
      while ((c = commandScanner_.Peek()) != quote_char && c != '\0')
      {
        if (c == '\\')
        {
          // move to next character
          commandScanner_.Skip();
          c = commandScanner_.Peek();

          if (c == quote_char) // unescape escaped quotes
          {
            str.Append(c);
            commandScanner_.Skip();
          }
          else
          {
            // keep escape symbol and let next loop iteration append
            // the non-quote char
            str.Append('\\');
          }
        }
        else // regular char
        {
          str.Append(c);
          commandScanner_.Skip();
        }
      }

      // we must have a quote char now ...
      if (c != quote_char)
        return null;

      commandScanner_.Skip(); // skip closing quote
      return str.ToString();
    }

    /// <summary>
    /// Ends at a newline or a second '#'; a trailing CR is removed so CRLF and LF give the same
    /// text. Returns null if input ends first.
    /// </summary>
    private string ParseComment() 
    {
      // DON'T append the # starter
      StringBuilder str = new StringBuilder();
      char c = '\0';

      commandScanner_.Skip(); // skip starter # comment char

      // comment until end of line
      while ((c = commandScanner_.Peek()) != '#' && c != '\n' && c != '\0')
      {
        str.Append(c);
        commandScanner_.Skip();
      }

      // out not have a newline
      if (c == 0)
        return null;

      // strip trailing \r 
      if (str.Length > 0 && (str[str.Length - 1] == '\r'))
        --str.Length;

      // read # or \n
      commandScanner_.Skip();
      return str.ToString();
    }

    /// <summary>
    /// Reads up to the first '&gt;' with no nesting; the opening '&lt;' is skipped and left out of
    /// the text.
    /// </summary>
    private string ParseMultiLineComment() 
    {
      // DON'T append the # starter
      StringBuilder str = new StringBuilder();
      char c = '\0';

      commandScanner_.Skip(); // skip starter # comment char

      // comment until end of line
      while ((c = commandScanner_.Peek()) != '>' && c != '\0')
      {
        str.Append(c);
        commandScanner_.Skip();
      }

      // out not have a closing >
      if (c == 0)
        return null;

      // read >
      commandScanner_.Skip();
      return str.ToString();
    }

    /// <summary>
    /// Stops at the first char that is not a letter, digit or '_'; returns an empty string if none
    /// match.
    /// </summary>
    private string ParseCommand()
    {
      StringBuilder str = new StringBuilder();
      char c = '\0';
      while (char.IsLetterOrDigit(c = commandScanner_.Peek()) || c == '_')
      {
        str.Append(c);
        commandScanner_.Skip();
      }
      return str.ToString();
    }
    #endregion

    #region Private Data Members
    private ITextParserLogger logger_;
    private TextScanner commandScanner_;
    private ITextParserContext parseContext_;
    private ITextParseResults results_;
    #endregion
  }
  #endregion
}
