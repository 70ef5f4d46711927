namespace Velnelin.Core
{
	/// <summary>
	/// A binary query filter node for OR.
	/// </summary>
	public interface IOrNode : IBinaryNode
	{
	}
}
