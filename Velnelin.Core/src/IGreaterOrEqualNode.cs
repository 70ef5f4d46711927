namespace Velnelin.Core
{
	/// <summary>
	/// A binary query filter node for greater or equal (&gt;=).
	/// </summary>
	public interface IGreaterOrEqualNode : IBinaryNode
	{
	}
}
