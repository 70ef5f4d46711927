namespace Velnelin.Core
{
	/// <summary>
	/// A binary query filter node for less than (&lt;).
	/// </summary>
	public interface ILessNode : IBinaryNode
	{
	}
}
