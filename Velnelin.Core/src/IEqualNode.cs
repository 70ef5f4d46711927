namespace Velnelin.Core
{
	/// <summary>
	/// A binary query filter node for equal to (==).
	/// </summary>
	public interface IEqualNode : IBinaryNode
	{
	}
}
