/*
 * A binary less-than expression node, opcode Less and label LESS, whose VisitThis calls the
 * visitor's ILessNode overload.
 */
namespace Velnelin.Core
{
  #region LessNode Class
  public sealed class LessNode : BinaryNode, ILessNode
  {
    public LessNode(IExpressionNode left, IExpressionNode right) :
      base(OperatorCode.Less, "LESS", left, right)
    {
    }

    
    protected override void VisitThis(IQueryDataFilterExpressionNodeVisitor visitor)
    {
      visitor.Visit((ILessNode)this);
    }
  }
  #endregion
}
