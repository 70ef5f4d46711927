namespace Velnelin.Core
{
	/// <summary>
	/// A binary query filter node for less or equal (&lt;=).
	/// </summary>
	public interface ILessOrEqualNode : IBinaryNode
	{
	}
}
