namespace Velnelin.Core
{
	/// <summary>
	/// A binary query filter node for LIKE.
	/// </summary>
	public interface ILikeNode : IBinaryNode
	{
	}
}
