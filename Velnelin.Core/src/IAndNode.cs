namespace Velnelin.Core
{
	/// <summary>
	/// A binary query filter node for AND.
	/// </summary>
	public interface IAndNode : IBinaryNode
	{
	}
}
