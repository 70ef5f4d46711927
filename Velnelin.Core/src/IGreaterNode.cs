namespace Velnelin.Core
{
	/// <summary>
	/// A binary query filter node for greater than (&gt;).
	/// </summary>
	public interface IGreaterNode : IBinaryNode
	{
	}
}
