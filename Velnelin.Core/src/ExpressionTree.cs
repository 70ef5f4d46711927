/*
 * Nodes of a query filter expression tree that a visitor walks to build the filter. Binary nodes
 * are visited in order: the left operand, then the node itself, then the right operand. An operand
 * that is itself an operator is wrapped in begin-group and end-group calls. AndNode is the binary
 * node for AND and passes itself to the visitor's AND overload.
 */
namespace Velnelin.Core
{
    public abstract class ExpressionNode : IExpressionNode
    {
        public abstract void Accept(IQueryDataFilterExpressionNodeVisitor visitor);
        protected ExpressionNode()
        {
        }

        /// <summary>
        /// These helpers are marked Conditional("DEBUG"), so calls to them are dropped unless DEBUG
        /// is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        protected void Indent(int level)
        {
        }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void Print(string format, params object[] args)
        {
        }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void PrintLine(string format, params object[] args)
        {
        }
    }

    public abstract class OperatorNode : ExpressionNode, IOperatorNode
    {
        private OperatorCode opCode_;
        protected OperatorNode(OperatorCode opCode)
        {
            opCode_ = opCode;
        }

        public OperatorCode OpCode
        {
            get
            {
                return opCode_;
            }
        }
    }

    public abstract class BinaryNode : OperatorNode, IBinaryNode
    {
        private string name_;
        protected IExpressionNode left_;
        protected IExpressionNode right_;
        /// <summary>
        /// The name and both operands are required, so Left and Right are never null after
        /// construction.
        /// </summary>
        protected BinaryNode(OperatorCode opCode, string name, IExpressionNode left, IExpressionNode right)
            : base(opCode)
        {
            name_ = Utility.NotNull<string>(name, "name");
            left_ = Utility.NotNull<IExpressionNode>(left, "left");
            right_ = Utility.NotNull<IExpressionNode>(right, "right");
        }

        /// <summary>
        /// For AndNode(AndNode(a, b), c) the visitor receives BeginGroup, a, the inner AND, b,
        /// EndGroup, the outer AND, then c. Leaf operands are visited without a group.
        /// </summary>
        public override void Accept(IQueryDataFilterExpressionNodeVisitor visitor)
        {
            Utility.EnsureNotNull(visitor, "visitor");
            if (Left != null)
            {
                bool grouped = Left is IOperatorNode;
                if (grouped)
                {
                    visitor.BeginGroup();
                }
                Left.Accept(visitor);
                if (grouped)
                {
                    visitor.EndGroup();
                }
            }
            VisitThis(visitor);
            if (Right != null)
            {
                bool grouped = Right is IOperatorNode;
                if (grouped)
                {
                    visitor.BeginGroup();
                }
                Right.Accept(visitor);
                if (grouped)
                {
                    visitor.EndGroup();
                }
            }
        }

        protected abstract void VisitThis(IQueryDataFilterExpressionNodeVisitor visitor);

        public IExpressionNode Left
        {
            get
            {
                return left_;
            }
        }

        public IExpressionNode Right
        {
            get
            {
                return right_;
            }
        }
    }

    public sealed class AndNode : BinaryNode, IAndNode
    {
        public AndNode(IExpressionNode left, IExpressionNode right) : base(OperatorCode.And, "AND", left, right)
        {
        }

        protected override void VisitThis(IQueryDataFilterExpressionNodeVisitor visitor)
        {
            visitor.Visit((IAndNode)this);
        }
    }
}
