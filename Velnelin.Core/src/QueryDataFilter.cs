/*
 * Adds a boolean expression tree to the base filter. Text expressions go through the Parser, and
 * the resulting token tree is mapped node by node onto the matching expression-node types. The
 * AddFolder overloads each build a one-term equality expression (parsed from text, or built directly
 * for a folder name) and OR it onto the existing expression. Because they return this, calls can be
 * chained to select several
 * folders.
 */
using System;

using Velnelin.Core.ExpressionEvaluation;


namespace Velnelin.Core
{
	public class QueryDataFilter : DataFilter, IQueryDataFilter
	{
		public QueryDataFilter()
		{
		}


		public QueryDataFilter(params string[] properties) : base(properties)
		{
		}


		public QueryDataFilter(IPropertyDescriptorCollection properties, bool presentableOnly) : base(properties, presentableOnly)
		{
		}


		public QueryDataFilter(IPropertyDescriptorCollection properties, bool presentableOnly, IExpressionNode expression) : this(properties, presentableOnly)
		{
			Expression = expression;
		}


		public QueryDataFilter(IPropertyDescriptorCollection properties, bool presentableOnly, string expression) : this(properties, presentableOnly)
		{
			Expression = Parse(expression);
		}


		public QueryDataFilter(IExpressionNode expression)
		{
			Expression = expression;
		}


		public QueryDataFilter(IExpressionNode expression, params string[] properties) : base(properties)
		{
			Expression = expression;
		}


		/// <summary>
		/// The text is parsed right away, so a syntax error surfaces from this constructor.
		/// </summary>
		public QueryDataFilter(string expression, params string[] properties) : base(properties)
		{
			ExpressionString = expression;
		}


		public IExpressionNode Expression
		{
			get { return expression_; }
			set
			{
				expression_ = Utility.NotNull(value, "expression");
			}
		}


		public string ExpressionString
		{
			set { Expression = Parse(Utility.NotNull(value, "expression")); }
		}


		/// <summary>
		/// Matches by the folder's name as a string value against the FolderName property.
		/// </summary>
		public QueryDataFilter AddFolder(string folderName)
		{
			Utility.EnsureNotNull(folderName, "folderName");

			IExpressionNode term = new EqualNode(new PropertyNode("FolderName"), new ValueNode(folderName));
			if(expression_ == null)
			{
				expression_ = term;
			}
			else
			{
				// Each new term becomes the right side of an OR with everything added so far.
				// AddFolder("A") followed by AddFolder("B") gives Or(FolderName == 'A', FolderName
				// == 'B').
				expression_ = new OrNode(expression_, term);
			}
			return this;
		}


		public QueryDataFilter AddFolder(Guid folderDataId)
		{
			IExpressionNode term = Parse(string.Format("{0} == '{1}'", "FolderId", Utility.IdToString(folderDataId)));
			if(expression_ == null)
			{
				expression_ = term;
			}
			else
			{
				expression_ = new OrNode(expression_, term);
			}
			return this;
		}


		public QueryDataFilter AddFolder(FolderKind folderKind)
		{
			// UserDefined is rejected because it names no single folder. Other kinds are written as
			// their integer value without quotes, so the parser reads them as a numeric constant
			// rather than a literal.
			if(folderKind == FolderKind.UserDefined)
			{
				throw new InvalidOperationException();
			}
			IExpressionNode term = Parse(string.Format("{0} == {1}", "FolderKind", (int) folderKind));
			if(expression_ == null)
			{
				expression_ = term;
			}
			else
			{
				expression_ = new OrNode(expression_, term);
			}
			return this;
		}


		/// <summary>
		/// Matches by the folder's id, not its name, through the Guid overload.
		/// </summary>
		public QueryDataFilter AddFolder(IFolder folder)
		{
			Utility.EnsureNotNull(folder, "folder");
			return AddFolder(folder.DataId);
		}


		private IExpressionNode Parse(string expression)
		{
			Parser parser = new Parser(expression);
			Parser.Node tree = parser.Parse();
			return ToExpression(tree);
		}


		/// <summary>
		/// Walks the parse tree recursively. Operators become the node type of the same name, built
		/// from their converted children, while constants and literals become value nodes and
		/// identifiers become property lookups. A null child converts to null, and any operator or
		/// token type not listed here throws.
		/// </summary>
		private IExpressionNode ToExpression(Parser.Node node)
		{
			if(node == null)
			{
				return null;
			}

			Token token = node.Data;
			switch(token.Type)
			{
			case TokenType.Operator:
				switch(token.AsOperator.OpCode)
				{
				case OpCodes.LogAnd:
					return new AndNode(ToExpression(node.Left), ToExpression(node.Right));
				case OpCodes.Equal:
					return new EqualNode(ToExpression(node.Left), ToExpression(node.Right));
				case OpCodes.NotEqual:
					return new NotEqualNode(ToExpression(node.Left), ToExpression(node.Right));
				case OpCodes.Greater:
					return new GreaterNode(ToExpression(node.Left), ToExpression(node.Right));
				case OpCodes.GreaterOrEqu:
					return new GreaterOrEqualNode(ToExpression(node.Left), ToExpression(node.Right));
				case OpCodes.Less:
					return new LessNode(ToExpression(node.Left), ToExpression(node.Right));
				case OpCodes.LessOrEqu:
					return new LessOrEqualNode(ToExpression(node.Left), ToExpression(node.Right));
				// Not is unary, so only the left child is used.
				case OpCodes.LogNot:
					return new NotNode(ToExpression(node.Left));
				case OpCodes.LogOr:
					return new OrNode(ToExpression(node.Left), ToExpression(node.Right));
				case OpCodes.Like:
					return new LikeNode(ToExpression(node.Left), ToExpression(node.Right));
				default:
					throw new InvalidOperationException();
				}
			case TokenType.Constant:
				return new ValueNode(token.AsConstant.Value);
			case TokenType.Literal:
				return new ValueNode(token.AsLiteral.Value);
			case TokenType.Identifier:
				return new PropertyNode(token.AsIdentifier.Name);
			default:
				throw new InvalidOperationException();
			}
		}


		// IQueryDataFilterExpressionNodeAcceptor implementation
		public void Accept(IQueryDataFilterExpressionNodeVisitor visitor)
		{
			Utility.EnsureNotNull(visitor, "visitor");
		}


		// Data
		private IExpressionNode expression_;
    }
}
