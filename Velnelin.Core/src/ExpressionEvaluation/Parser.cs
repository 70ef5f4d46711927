/*
 * Turns an infix expression string into a binary expression tree in three passes. ParseToTokens
 * scans characters into operator, constant, identifier and literal tokens. ConvertToPostFix
 * reorders them into postfix with an operator stack ranked by Precedence. Parse folds the postfix
 * list into Node objects. Malformed input in any pass surfaces as ExpressionEvaluationException.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Velnelin.Core.ExpressionEvaluation {
  /// <summary>
  /// Expression Parser. This class is used to 
  /// parse mathematical expressions. In the simplest case, you pass an 
  /// expression such as "5 + 4 * 9 / 3" to it and it returns to you the 
  /// expression tree. It can handle operator precedence and
  /// parentheses.
  /// 
  ///  List of Operators
  ///  
  ///  Precedence: From highest to lowest
  ///  
  ///    Function    List		
  ///    
  ///    ()          Parentheses
  ///    - ! ~       Unary operators
  ///    * / %       Binary operators
  ///    + -         Binary operators
  ///    > < >= <=   Binary operators
  ///    == !=       Binary operators
  ///    &           Binary operators
  ///    ^           Binary operators
  ///    |           Binary operators
  ///    &&          Binary operators
  ///    ||          Binary operators
  /// </summary>
  public sealed class Parser {
    /// <summary>
    /// Opcode bounds used to classify operators: Parse treats opcodes 4 through 22 as binary and 23
    /// through 28 as unary, and ConvertToPostFix never unstacks an operator whose opcode exceeds
    /// 28.
    /// </summary>
    private const int ArithmeticOperators = 28;
    private const int BinaryOperatorsTop = 4;
    private const int BinaryOperatorsBottom = 22;
    private const int UnaryOperatorsTop = 23;
    private const int UnaryOperatorsBottom = 28;
    /// <summary>
    /// Character source for the scan: Get consumes a character, Peek looks ahead, Skip drops the
    /// looked-at one, and '\0' ends the scan.
    /// </summary>
    private Scanner scanner_;

    /// <summary>
    /// Initializes a new instance of the Parser class.
    /// </summary>
    /// <param name="expression">The expression to parse. Can't be null.</param>
    /// <exception cref="ArgumentNullException"><paramref name="expression"/> is null.</exception>
    public Parser(string expression) {
      if (expression == null) {
        throw new ArgumentNullException("expression");
      }
      // The added parentheses put an '(' at the bottom of the operator stack so Peek never meets
      // an empty stack, and the closing ')' flushes every pending operator; "5 + 4 * 9 / 3"
      // becomes "(5 + 4 * 9 / 3)", and a blank expression becomes "()", which Parse later rejects
      // for having no elements.
      scanner_ = new Scanner(string.Format("({0})", expression.Trim()));
    }

    /// <summary>
    /// Parses the expression.
    /// </summary>
    /// <returns>The root node of the expression tree.</returns>
    public Node Parse() {
      // Example: the postfix list 5 4 9 * 3 / + folds so that * takes 4 and 9, / takes that node
      // and 3, and + takes 5 and the result, giving 5 + ((4 * 9) / 3).
      IList postfixList = ConvertToPostFix();
      Stack stack = new Stack(postfixList.Count);
      foreach (Token t in postfixList) {
        if (t.Type == TokenType.Operator) {
          int opCode = (int) t.AsOperator.OpCode;
          // Unary operators take one operand, stored as the Left child with Right null.
          if (opCode >= UnaryOperatorsTop && opCode <= ArithmeticOperators) {
            if (stack.Count < 1) {
              throw new ExpressionEvaluationException(
                "Expression's evaluation stack contains less elements than expected");
            }
            stack.Push(new Node(t, stack.Pop() as Node, null));
          }
          else if (opCode >= BinaryOperatorsTop && opCode <= BinaryOperatorsBottom) {
            if (stack.Count < 2) {
              throw new ExpressionEvaluationException(
                "Expression's evaluation stack contains less elements than expected");
            }
            // The right operand comes off first because it was pushed last.
            Node arg2 = stack.Pop() as Node;
            Node arg1 = stack.Pop() as Node;
            stack.Push(new Node(t, arg1, arg2));
          }
          else {
            // Any operator outside both ranges lands here, and the message names unbalanced
            // parentheses as its cause.
            throw new ExpressionEvaluationException(
              "Expression contains unbalanced parens");
          }
        }
        else {
          stack.Push(new Node(t, null, null));
        }
      }
      // No tokens, as from "()", leaves the stack empty; two operands with nothing joining them,
      // as in "5 3", leave two nodes.
      if (stack.Count < 1) {
        throw new ExpressionEvaluationException(
          "Expression's evaluation stack contains less elements than expected");
      }
      if (stack.Count > 1) {
        throw new ExpressionEvaluationException(
          "Expression's evaluation stack contains more elements than expected");
      }
      return stack.Pop() as Node;
    }

    /// <summary>
    /// Shunting-yard conversion: operands go straight to the output, '(' is stacked, ')' unstacks
    /// operators down to its matching '(', and any other operator first unstacks those that must
    /// apply before it.
    /// </summary>
    private IList ConvertToPostFix() {
      IList inFixList = ParseToTokens();
      ArrayList postList = new ArrayList(inFixList.Count);
      Stack stack = new Stack(inFixList.Count);
      Token token = null;
      foreach (Token t in inFixList) {
        if (t.Type == TokenType.Operator) {
          OpCodes code = t.AsOperator.OpCode;
          switch (code) {
          case OpCodes.LeftParen:
            stack.Push(t);
            break;
          case OpCodes.RightParen:
            for (; ; ) {
              // A ')' with no '(' left, as in "5)" wrapped to "(5))", empties the stack before a
              // match is found.
              if (stack.Count == 0) {
                throw new ExpressionEvaluationException(
                  "Expression contains unbalanced parens");
              }
              token = stack.Pop() as Token;
              if (token.Type == TokenType.Operator
                  && token.AsOperator.OpCode == OpCodes.LeftParen) {
                break;
              }
              postList.Add(token);
            }
            break;
          default:
            // The outer "(" keeps the stack non-empty here. Stacked operators of higher precedence,
            // or of equal precedence for binary operators, are moved before pushing.
            token = stack.Peek() as Token;
            if (token.Type == TokenType.Operator) {
              // The opcode bound is tested before Precedence, which throws for any opcode its
              // switch does not list, parentheses included. Unary operators of equal rank stay
              // stacked, so "!~x" yields x ~ ! and ~ applies first; binary ones leave, so "8 - 3 -
              // 2" yields 8 3 - 2 - and groups to the left.
              while ((int) (token.AsOperator.OpCode) <= ArithmeticOperators
                  && (Precedence(token.AsOperator.OpCode) > Precedence(code)
                      || ((int) code < UnaryOperatorsTop
                          && Precedence(token.AsOperator.OpCode) == Precedence(code)))) {
                postList.Add(stack.Pop());
                token = stack.Peek() as Token;
              }
              stack.Push(t);
            }
            break;
          }
        }
        else {
          postList.Add(t);
        }
      }
      // Operators still stacked after the scan, including any '(' left by an unmatched
      // parenthesis, are appended in stack order.
      while (stack.Count > 0) {
        postList.Add(stack.Pop());
      }
      return postList;
    }

    /// <summary>
    /// Reads until the scanner returns '\0', peeking after operator characters and skipping the
    /// next one when it completes a two-character operator; whitespace between tokens is dropped.
    /// </summary>
    private IList ParseToTokens() {
      ArrayList tokenList = new ArrayList();
      char c = '\0';
      char peek = '\0';
      while ((c = scanner_.Get()) != '\0') {
        switch (c) {
        case '(':
          tokenList.Add(new Operator(OpCodes.LeftParen));
          break;
        case ')':
          tokenList.Add(new Operator(OpCodes.RightParen));
          break;
        // A '+' or '-' followed by '@' is the unary form; a plain '-' is always read as Subtract,
        // even at the start, so a negation is written "-@5".
        case '+':
          peek = scanner_.Peek();
          if (peek == '+') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.PrefixInc));
          }
          else if (peek == '@') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.UnaryPlus));
          }
          else {
            tokenList.Add(new Operator(OpCodes.Add));
          }
          break;
        case '-':
          peek = scanner_.Peek();
          if (peek =='-') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.PrefixDec));								
          }
          else if (peek == '@') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.UnaryMinus));
          }
          else {
            tokenList.Add(new Operator(OpCodes.Subtract));
          }
          break;
        case '!':
          if (scanner_.Peek() == '=') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.NotEqual));
          }
          else {
            tokenList.Add(new Operator(OpCodes.LogNot));
          }
          break;
        case '*':
          tokenList.Add(new Operator(OpCodes.Multiply));
          break;
        case '/':
          tokenList.Add(new Operator(OpCodes.Divide));
          break;
        case '%':
          if (scanner_.Peek() == '%') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.Like));
          }
          else {
            tokenList.Add(new Operator(OpCodes.Modulus));
          }
          break;
        case '<':
          peek = scanner_.Peek();
          if (peek == '<') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.LeftShift));
          }
          else if (peek == '=') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.LessOrEqu));
          }
          else {
            tokenList.Add(new Operator(OpCodes.Less));
          }
          break;
        case '>':
          peek = scanner_.Peek();
          if (peek == '>') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.RightShift));
          }
          else if (peek == '=') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.GreaterOrEqu));
          }
          else {
            tokenList.Add(new Operator(OpCodes.Greater));
          }
          break;
        case '=':
          // Only "==" is accepted; the second '=' is skipped after it is checked.
          if (scanner_.Peek() != '=')
            throw new ExpressionEvaluationException(
              "Expression contains a unexpected character");
          scanner_.Skip();
          tokenList.Add(new Operator(OpCodes.Equal));
          break;
        case '&':
          if (scanner_.Peek() == '&') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.LogAnd));
          }
          else {
            tokenList.Add(new Operator(OpCodes.BitAnd));
          }
          break;
        case '^':
          tokenList.Add(new Operator(OpCodes.BitXor));
          break;
        case '|':
          if (scanner_.Peek() == '|') {
            scanner_.Skip();
            tokenList.Add(new Operator(OpCodes.LogOr));
          }
          else {
            tokenList.Add(new Operator(OpCodes.BitOr));
          }
          break;
        case '~':
          tokenList.Add(new Operator(OpCodes.OnesCompl));
          break;
        default:
          // Any other non-whitespace character that cannot start a number, name or quoted literal,
          // such as '.' or '@' standing alone, is rejected.
          if (!Char.IsWhiteSpace(c)) {
            if (Char.IsDigit(c)){
              tokenList.Add(ParseConstant(c));
            }
            else if (Char.IsLetter(c) || c == '_') {
              tokenList.Add(ParseIdentifier(c));
            }
            else if (c == '\'') {
              tokenList.Add(ParseLiteral());
            }
            else {
              throw new ExpressionEvaluationException(
                "Expression contains a unexpected character");
            }
          }
          break;
        }
      }
      return tokenList;
    }

    /// <summary>
    /// Collects digits with at most one '.', then parses with the invariant culture so '.' is the
    /// separator regardless of the current culture. In "1.2.3" reading stops before the second '.',
    /// which ParseToTokens then rejects; no sign or exponent is read.
    /// </summary>
    private Constant ParseConstant(char firstChar) {
      bool containsDot = false;
      char c = firstChar;
      StringBuilder sb = new StringBuilder();
      for (; ; ) {
        sb.Append(c);
        // Peek first and Get only when the character belongs to the number, so the character that
        // ends it is left for ParseToTokens.
        c = scanner_.Peek();
        if (!Char.IsDigit(c)) {
          if (containsDot || c != '.') {
            break;
          }
          else {
            if (c == '.') {
              c = scanner_.Get();
              containsDot = true;
            }
          }
        }
        else {
          c = scanner_.Get();
        }
      }
      return new Constant(
        Double.Parse(
        sb.ToString(), CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The opening quote is already consumed; characters are gathered up to the closing quote,
    /// which is skipped. A quote cannot be escaped inside the text, and an unterminated literal
    /// runs to the end, taking the ')' the constructor appended.
    /// </summary>
    private Literal ParseLiteral() {
      StringBuilder sb = new StringBuilder();
      char c = '\0';
      while ((c = scanner_.Peek()) != '\'' && c != '\0') {
        sb.Append(scanner_.Get());
      }
      if (c == '\'') {
        scanner_.Skip();
      }
      return new Literal(sb.ToString());
    }

    /// <summary>
    /// Continues over letters, digits and '_' after the first character, so "user_2" becomes one
    /// identifier.
    /// </summary>
    private Identifier ParseIdentifier(char firstChar) {
      char c = firstChar;
      StringBuilder sb = new StringBuilder();
      for (; ; ) {
        sb.Append(c);
        c = scanner_.Peek();
        if (!Char.IsLetterOrDigit(c) && c != '_') {
          break;
        }
        c = scanner_.Get();
      }
      return new Identifier(sb.ToString());
    }

    /// <summary>
    /// Higher numbers bind tighter, 11 for unary down to 1 for "||"; an opcode not listed throws
    /// "Internal error".
    /// </summary>
    private static int Precedence(OpCodes op) {
      switch (op) {
      // unary
      case OpCodes.UnaryPlus:
      case OpCodes.UnaryMinus:
      case OpCodes.OnesCompl:
      case OpCodes.PrefixDec:
      case OpCodes.PrefixInc:
      case OpCodes.LogNot:
        return 11;
      // multiplicative
      case OpCodes.Modulus:
      case OpCodes.Divide:
      case OpCodes.Multiply:
        return 10;
      // arithmetic (additive)
      case OpCodes.Subtract:
      case OpCodes.Add:
        return 9;
      // shift
      case OpCodes.LeftShift:
      case OpCodes.RightShift:
        return 8;
      // relational
      case OpCodes.Less:
      case OpCodes.Greater:
      case OpCodes.LessOrEqu:
      case OpCodes.GreaterOrEqu:
        return 7;
      // equivalence
      case OpCodes.Equal:
      case OpCodes.NotEqual:
      case OpCodes.Like:
        return 6;
      // bitwise 
      case OpCodes.BitAnd:
        return 5;
      case OpCodes.BitXor:
        return 4;
      case OpCodes.BitOr:
        return 3;
      // logical
      case OpCodes.LogAnd:
        return 2;
      case OpCodes.LogOr:
        return 1;
      }
      throw new ExpressionEvaluationException("Internal error");
    }

    /// <summary>
    /// Represents a tree node that is used by the expression evaluator to 
    /// keep track of reflected user-input. Once the engine computed solutions
    /// all values obey to their relative computation level to find an 
    /// appropriate way to access them.
    /// </summary>
    public sealed class Node {
      /// <summary>
      /// The token data.
      /// </summary>
      public readonly Token Data;

      /// <summary>
      /// The left child node.
      /// </summary>
      public Node Left;

      /// <summary>
      /// The right child node.
      /// </summary>
      public Node Right;

      /// <summary>
      /// Initializes a new instance of the Node class.
      /// </summary>
      /// <param name="data">The token data.</param>
      /// <param name="left">The left child.</param>
      /// <param name="right">The right child.</param>
      public Node(Token data, Node left, Node right) {
        // Leaves keep both children null; unary operators keep their operand in Left only.
        Data = data;
        Left = left;
        Right = right;
      }
    }
  }
}
