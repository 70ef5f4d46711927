namespace Velnelin.Core
{
	/// <summary>
	/// A leaf node naming a property of the filtered items.
	/// </summary>
	public sealed class PropertyNode : ExpressionNode, IPropertyNode
	{
		private string property_;

		public PropertyNode(string property)
		{
			property_ = Utility.NotNull<string>(property, "property");
		}

		public override void Accept(IQueryDataFilterExpressionNodeVisitor visitor)
		{
			Utility.EnsureNotNull(visitor, "visitor");
			visitor.Visit(this);
		}

		public string Property
		{
			get
			{
				return property_;
			}
		}
	}
}
